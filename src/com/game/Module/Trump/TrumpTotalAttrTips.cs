using System.Collections.Generic;
using System.Text;
using Assets.Scripts.com.game.consts;
using com.game.module.test;
using com.game.vo;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The tip of a line-up's stats: what its pets give together, one stat a line. A tap on it
    /// hides it.
    /// </summary>
    public class TrumpTotalAttrTips
    {
        private GameObject gameObject;

        public TrumpTotalAttrTips(GameObject go)
        {
            gameObject = go;
            go.AddMissingComponent<UIWidgetContainer>().onClick = delegate { SetAcitve(false); };
        }

        public void SetAcitve(bool value)
        {
            gameObject.SetActive(value);
        }

        /// <summary>Shows the sum of the stats of the pets with those unique ids.</summary>
        public void show(List<uint> ids)
        {
            SortedDictionary<PropertyConst, int> total = new SortedDictionary<PropertyConst, int>();
            foreach (uint id in ids)
            {
                TrumpVo vo = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id);
                foreach (KeyValuePair<PropertyConst, int> property in vo.propertyDic)
                {
                    int value;
                    total.TryGetValue(property.Key, out value);
                    total[property.Key] = value + property.Value;
                }
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<PropertyConst, int> property in total)
            {
                text.Append(VoUtils.GetRoleAttr((int)property.Key)).Append(": ").Append(property.Value).Append('\n');
            }
            NGUITools.FindInChild<UILabel>(gameObject, "label").text = text.ToString().TrimEnd('\n');
            SetAcitve(true);
        }

        public void destroy()
        {
            gameObject = null;
        }
    }
}
