using Com.Game.Module.Tips;
using com.game.module.test;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Tips
{
    /// <summary>
    /// A tips window: it opens where its PopupRule says, over the other windows.
    /// </summary>
    public class TipsView<T> : BaseView<T> where T : new()
    {
        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        /// <summary>Opens at (x, y) for NORMAL and A_AutoRule, else in the middle of the screen.</summary>
        protected void OpenAt(PopupRule rule, float x, float y)
        {
            OpenView();
            if (rule == PopupRule.NORMAL || rule == PopupRule.A_AutoRule)
            {
                transform.position = new Vector3(x, y, 0f);
            }
            else
            {
                transform.localPosition = Vector3.zero;
            }
        }
    }
}
