using System.Text;
using UnityEngine;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// A tool for laying out the dungeon map: logs the points of a page as a SysCopyPointVo posList.
    /// </summary>
    public class CopyPointTestClass
    {
        public static void OutputPoints(GameObject page)
        {
            StringBuilder posList = new StringBuilder();
            foreach (Transform point in NGUITools.FindChild(page, "pointContianer").transform)
            {
                if (posList.Length > 0)
                {
                    posList.Append(',');
                }
                posList.Append((int)point.localPosition.x).Append(',').Append((int)point.localPosition.y);
            }
            Debug.Log(page.name + " posList=\"" + posList + "\"");
        }
    }
}
