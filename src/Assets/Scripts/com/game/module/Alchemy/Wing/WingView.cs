using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.utils;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    /// <summary>
    /// The wing screen: the first owned wing (curSeclectGoodsId) with its name and the wings'
    /// level, the button that wears it (51.5), and its panels: growth and leveling
    /// (WingAdvancedView, child "advanced"), awakening (WingAwakenView, child "awaken") and the
    /// popup of a tenth level (WingUpAlert, child "WingUpAlert"). Opening it asks the wing info
    /// (51.2), which it shows, with its panels, as it comes.
    /// </summary>
    class WingView : BaseView<WingView>
    {
        public override string url
        {
            get { return "UI/Wing/WingView.assetbundle"; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        /// <summary>The wing shown, 0 while the player owns none.</summary>
        public uint curSeclectGoodsId { get; private set; }

        protected override void Init()
        {
            Singleton<WingAdvancedView>.Instance.gameObject = FindChild("advanced");
            Singleton<WingAwakenView>.Instance.gameObject = FindChild("awaken");
            Singleton<WingUpAlert>.Instance.gameObject = FindChild("WingUpAlert");
            Singleton<WingUpAlert>.Instance.gameObject.SetActive(false);
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            FindInChild<Button>("btn_equip").onClick = delegate(GameObject go)
            {
                Singleton<WingControl>.Instance.request5(curSeclectGoodsId);
            };
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<WingAdvancedView>.Instance.OpenView();
            Singleton<WingAwakenView>.Instance.OpenView();
            show();
            Singleton<WingControl>.Instance.request2();
        }

        protected override void HandleBeforeCloseView()
        {
            Singleton<WingAdvancedView>.Instance.CloseView();
            Singleton<WingAwakenView>.Instance.CloseView();
            Singleton<WingUpAlert>.Instance.CloseView();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<WingMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<WingMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == Singleton<WingMode>.Instance.UPDATE_CODE_2)
            {
                show();
            }
        }

        /// <summary>Shows the wing info of WingMode here and on the panels.</summary>
        private void show()
        {
            Proto.WingInfoMsg_51_2 info = Singleton<WingMode>.Instance.wingInfo;
            bool owned = info != null && info.growList.Count > 0;
            curSeclectGoodsId = owned ? info.growList[0].key : 0;
            if (owned)
            {
                SysEquipVo wing = BaseDataMgr.instance.getEquipVo(curSeclectGoodsId);
                FindInChild<UILabel>("info/name").text = ColorUtils.GetEquipColor(wing.color, wing.name);
                FindInChild<UILabel>("info/level").text = string.Format(LanguageManager.GetWord("WingView_200"), info.level);
            }
            else
            {
                FindInChild<UILabel>("info/name").text = LanguageManager.GetWord("WingView_100");
            }
            Singleton<WingAdvancedView>.Instance.show();
            Singleton<WingAwakenView>.Instance.show();
        }
    }
}
