using System.Collections.Generic;
using System.Text;
using Assets.Scripts.com.game.consts;
using com.game.vo;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The stats tab of the pet info: the pet's stats, one a line, and its description.
    /// </summary>
    public class TrumpPropertyView
    {
        private GameObject gameObject;
        private TweenPlay tweenPlay;

        public void initView(GameObject go)
        {
            gameObject = go;
            tweenPlay = go.AddMissingComponent<TweenPlay>();
            go.SetActive(false);
        }

        public void PlayForward()
        {
            gameObject.SetActive(true);
            tweenPlay.PlayForward();
        }

        public void PlayReverse()
        {
            tweenPlay.PlayReverse();
            gameObject.SetActive(false);
        }

        public void SetPetProperty(TrumpVo vo)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<PropertyConst, int> property in vo.propertyDic)
            {
                text.Append(VoUtils.GetRoleAttr((int)property.Key)).Append(": ").Append(property.Value).Append('\n');
            }
            NGUITools.FindInChild<UILabel>(gameObject, "label").text = text.ToString().TrimEnd('\n');
            NGUITools.FindInChild<UILabel>(gameObject, "desc").text = vo.SysTrump.desc;
        }

        public void clear()
        {
            NGUITools.FindInChild<UILabel>(gameObject, "label").text = string.Empty;
        }
    }
}
