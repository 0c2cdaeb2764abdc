using Assets.Scripts.com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.vo;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    /// <summary>
    /// The wing screen's growth panel (child "advanced" of WingView): the wings' level, the growth
    /// of hp, att and def against this level's caps ("grow/1", "grow/3", "grow/4", by property),
    /// the feed button (51.3, once) and the level-on button (51.4). showLvUp tells of a level
    /// gained.
    /// </summary>
    class WingAdvancedView : BaseView<WingAdvancedView>
    {
        private static readonly PropertyConst[] GROWN = { PropertyConst.hp, PropertyConst.att, PropertyConst.def };

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_feed").onClick = delegate(GameObject go)
            {
                if (Singleton<WingView>.Instance.curSeclectGoodsId != 0)
                {
                    Singleton<WingControl>.Instance.request3(1, Singleton<WingMode>.Instance.autoBuyItem_advanced);
                }
            };
            FindInChild<Button>("btn_up").onClick = delegate(GameObject go)
            {
                if (Singleton<WingView>.Instance.curSeclectGoodsId != 0)
                {
                    Singleton<WingControl>.Instance.request4();
                }
            };
        }

        protected override void HandleAfterOpenView()
        {
            FindInChild<UILabel>("lvUp").text = string.Empty;
        }

        /// <summary>Shows the wing info of WingMode (WingView calls it as the info comes).</summary>
        public void show()
        {
            Proto.WingInfoMsg_51_2 info = Singleton<WingMode>.Instance.wingInfo;
            SysWingGrowVo grow = info == null ? null : BaseDataMgr.instance.GetDataById<SysWingGrowVo>(info.level);
            if (grow == null)
            {
                return;
            }
            uint[] caps = { grow.hp, grow.att, grow.def };
            for (int i = 0; i < GROWN.Length; i++)
            {
                FindInChild<UILabel>("grow/" + (int)GROWN[i]).text = string.Format("{0} {1}/{2}", VoUtils.GetRoleAttr((int)GROWN[i]),
                    i < info.growAdd.Count ? info.growAdd[i] : 0, caps[i]);
            }
        }

        public void showLvUp(int oldLv, int newLv)
        {
            FindInChild<UILabel>("lvUp").text = string.Format(LanguageManager.GetWord("WingAdvancedView_100"), oldLv, newLv);
        }
    }
}
