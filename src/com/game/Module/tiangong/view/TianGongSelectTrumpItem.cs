/*
 * Binds one trump container to its TrumpVo and forwards clicks on it to the given callback with
 * this wrapper.
 */
namespace com.game.module.tiangong.view
{
    using com.game.vo;
    using System;
    using UnityEngine;

    public class TianGongSelectTrumpItem
    {
        public TrumpContainer view;
        public TrumpVo vo;

        public TianGongSelectTrumpItem(TrumpContainer view, TrumpVo vo = null, Action<TianGongSelectTrumpItem> onClick = null)
        {
            this.view = view;
            this.vo = vo;
            view.setTrumpVO(vo, true);
            view.onClick = go => onClick(this);
        }
    }
}
