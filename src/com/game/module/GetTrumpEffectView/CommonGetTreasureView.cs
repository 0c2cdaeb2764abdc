/*
 * A popup on the high layer that names one piece of equipment. OpenGodWeapon stores the weapon id,
 * then opens the view. HandleAfterOpenView looks up that id's equipment row and fills the label.
 * The ok button closes it.
 */
using com.game.data;
using com.game.manager;
using com.game.module.Mall;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.GetTrumpEffectView
{
    /// <summary>
    /// The popup that shows a treasure just won. OpenGodWeapon shows the first-purchase weapon
    /// (FirstPayView.weaponId) by its name ("name").
    /// </summary>
    public class CommonGetTreasureView : BaseView<CommonGetTreasureView>
    {
        private uint equipId;

        public override string url
        {
            get { return "UI/Common/CommonGetTreasureView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public void OpenGodWeapon()
        {
            // Set before OpenView so that the lookup after opening reads this id rather than the
            // previous one.
            equipId = FirstPayView.weaponId;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_ok").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            SysEquipVo equip = BaseDataMgr.instance.getEquipVo(equipId);
            // An id with no SysEquipVo row shows an empty label instead of throwing.
            FindInChild<UILabel>("name").text = equip == null ? string.Empty : equip.name;
        }
    }
}
