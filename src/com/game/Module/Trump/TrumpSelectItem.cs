using com.game.consts;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// One pet in a list of pets to choose from: its icon (its tip while held), name, level and
    /// fight value; in the guild's rent list also when its rent ends. No pet hides the row.
    /// </summary>
    public class TrumpSelectItem
    {
        private GameObject gameObject;

        public void Init(GameObject go)
        {
            gameObject = go;
        }

        public void SetTrumpInfo(TrumpVo vo, SelectFromMode mode)
        {
            gameObject.SetActive(vo != null);
            if (vo == null)
            {
                return;
            }
            GameObject item = NGUITools.FindChild(gameObject, "item");
            Singleton<ItemManager>.Instance.InitItem(item, vo.trumpId, ItemType.Trump);
            NGUITools.FindInChild<UISprite>(item, "pzk").spriteName = TrumpLogic.GetTrumpColorBorder(vo.pTrump.quality);
            Singleton<TipsManager>.Instance.regisetTipsByTrump(vo, item.AddMissingComponent<UIWidgetContainer>());
            NGUITools.FindInChild<UILabel>(gameObject, "name").text = TrumpLogic.GetGradeDes(vo.pTrump.quality, vo.SysTrump.name);
            NGUITools.FindInChild<UILabel>(gameObject, "lv").text = "Lv." + vo.pTrump.level;
            NGUITools.FindInChild<UILabel>(gameObject, "fight").text = vo.fight.ToString();
            UILabel time = NGUITools.FindInChild<UILabel>(gameObject, "time");
            NGUITools.SetActive(time, mode == SelectFromMode.AllRentViewMode);
            time.text = TimeUtil.GetTimeYyyymmdd2(vo.pTrump.rentUnixtime);
        }
    }
}
