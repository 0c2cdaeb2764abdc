using com.game.data;
using com.game.manager;
using com.game.consts;
using com.game.module.test;
using com.game.Public.Message;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using Com.Game.Module.Waiting;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// One equipment slot of a pet (a panel of TrumpView): the item it takes, its state, and the
    /// button that puts it on (or makes it from its pieces).
    /// </summary>
    public class TrumpEquipView : BaseView<TrumpEquipView>
    {
        private uint needEquipId;
        private int position;
        private TrumpVo trump;
        private Button btnWear;

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
            btnWear = FindInChild<Button>("btn_wear");
            btnWear.onClick = OnWearClick;
        }

        /// <summary>Shows slot position (1 to 5) of the player's pet of config id trumpId, which takes needEquipId.</summary>
        public void OpenView(uint needEquipId, int position, uint trumpId)
        {
            this.needEquipId = needEquipId;
            this.position = position;
            trump = Singleton<TrumpMode>.Instance.GetTrumpByTrumpId(trumpId);
            OpenView();
            Singleton<ItemManager>.Instance.InitItem(FindChild("item"), needEquipId, ItemType.BaseGoods);
            SysItemVo item = BaseDataMgr.instance.getGoodsVo(needEquipId);
            FindInChild<UILabel>("name").text = item == null ? string.Empty : item.name;
            FindInChild<UILabel>("state").text = StateWord(TrumpLogic.CheckEquip(trump.pTrump, position));
        }

        /// <summary>The words of an EquipState, those of the pet info's slots (TrumpInfoView_300 to _700).</summary>
        private static string StateWord(int state)
        {
            return LanguageManager.GetWord(state == (int)EquipState.WEARED ? "TrumpEquipView_100" : "TrumpInfoView_" + (state + 3) + "00");
        }

        private void OnWearClick(UnityEngine.GameObject go)
        {
            int state = TrumpLogic.CheckEquip(trump.pTrump, position);
            if (state == (int)EquipState.PICFREEEQUIP)
            {
                Singleton<TrumpControl>.Instance.SendEmbedItem(trump.pTrump.location, trump.pTrump.id, (byte)position);
                Singleton<WaitingView>.Instance.DelayOpenView(btnWear);
            }
            else if (state == (int)EquipState.WEAR_TEMP)
            {
                Singleton<GoodsControl>.Instance.combineGoods(needEquipId);
            }
            else
            {
                MessageManager.Show(StateWord(state));
            }
        }
    }
}
