/*
 * One row of the gift list, bound to a SysGiftVo. The constructor finds the row's desc, btn_get
 * and Ok children and builds the description text from gift.id; only three ids are handled.
 * InitItems fills up to four reward slots from gift.goods. Clicking the button sends the claim
 * request that matches the gift id through ActivityMode and opens the WaitingView, which
 * ActivityControl closes when the reply arrives. OkState switches the row between three display
 * states.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.data;
using com.game.utils;
using Proto;
using com.game.manager;
using com.game.module.test;

namespace Com.Game.Module.Activity
{

    public class ActivityItem
    {

        private GameObject item;
        public SysGiftVo gift;
        private UILabel desc;
        public Button btn_get;
        private UISprite ok;
        /// <summary>
        /// Position passed in by the caller. It is sent as the claim argument for level gifts
        /// instead of gift.type.
        /// </summary>
        private byte index;
        private byte okState;

        public List<ItemContainer> itemContainerList = new List<ItemContainer>();

        public ActivityItem(GameObject obj, SysGiftVo gift, byte index)
        {
            item = obj;
            transform = obj.transform;
            this.gift = gift;
            this.index = index;

            // Example: gift.type 7 gives the object name "10007".
            item.name = (10000 + gift.type).ToString();

            desc = NGUITools.FindInChild<UILabel>(item, "desc");
            // For any other gift id the desc text stays as it was in the prefab.
            if (gift.id == 1000001)
            {
                desc.text = LanguageManager.GetWord("ActivityItem_100") + gift.type + LanguageManager.GetWord("ActivityItem_200");
            }
            else if (gift.id == 1000003)
            {
                desc.text = LanguageManager.GetWord("ActivityItem_300") + gift.type + LanguageManager.GetWord("ActivityItem_400");
            }
            else if (gift.id == 1000004)
            {
                // gift.type is treated as minutes. For 45 the text is "45" plus word 600. For 120
                // (a multiple of 60) it is "2" plus word 700. For 90, TimeUtil.GetTime(5400) is
                // placed into the format string of word 800.
                desc.text = LanguageManager.GetWord("ActivityItem_500") + (gift.type < 60 ? gift.type + LanguageManager.GetWord("ActivityItem_600") : (gift.type % 60 == 0 ? (gift.type / 60) + LanguageManager.GetWord("ActivityItem_700") : string.Format(LanguageManager.GetWord("ActivityItem_800"), TimeUtil.GetTime(gift.type * 60))));
            }

            btn_get = NGUITools.FindInChild<Button>(item, "btn_get");
            // The handler is attached once per constructed row. Building a new row on the same
            // GameObject would add a second handler.
            btn_get.onClick += GetAward;

            ok = NGUITools.FindInChild<UISprite>(item, "Ok");
        }

        public Transform transform { get; private set; }


        public void InitItems()
        {
            // GetValueCost splits goods into entries. Each entry is expected as "id,num", and
            // int.Parse throws if either part is missing or not numeric.
            string[] items = StringUtils.GetValueCost(gift.goods);
            // The prefab has exactly four slots, "items/0" to "items/3". Entries beyond the fourth
            // are ignored, and slots without an entry are hidden.
            for (int i = 0; i < 4; i++)
            {
                GameObject button = NGUITools.FindChild(item, "items/" + i);
                if (i < items.Length)
                {
                    button.SetActive(true);
                    // AddMissingComponent reuses an existing ItemContainer on the slot, so calling
                    // InitItems again refreshes the same components.
                    ItemContainer container = NGUITools.AddMissingComponent<ItemContainer>
                        (button);
                    string[] info = items[i].Split(new char[] { ',' });
                    int id = int.Parse(info[0]);
                    int num = int.Parse(info[1]);
                    container.initContainer();
                    container.setGoods((uint)id, 0);
                    container.setItemCount((uint)num);
                    container.updateGoodsSprite();
                    container.SetActive(true);
                    // The list is only appended to here and is never cleared in this class.
                    itemContainerList.Add(container);
                }
                else
                {
                    button.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Gift id 1000001 sends gift.type as the day, 1000003 sends the row index, and 1000004
        /// sends no argument. Any other id sends nothing and opens no waiting view.
        /// </summary>
        private void GetAward(GameObject obj)
        {
            if (gift.id == 1000001)
            {
                Singleton<ActivityMode>.Instance.ApplyAward((byte)gift.type);
                Singleton<Waiting.WaitingView>.Instance.OpenView();
            }
            else if (gift.id == 1000003)
            {
                Singleton<ActivityMode>.Instance.ApplyGetLevelGift(index);
                Singleton<Waiting.WaitingView>.Instance.OpenView();
            }
            else if (gift.id == 1000004)
            {
                Singleton<ActivityMode>.Instance.ApplyGetOnlineGift();
                Singleton<Waiting.WaitingView>.Instance.OpenView();
            }
        }

        public byte OkState
        {
            get
            {
                return okState;
            }
            set
            {
                // State 0 shows a disabled button with word 900. State 1 shows an enabled button
                // with word 1000. State 2 hides the button and description and shows the Ok
                // sprite.
                if (value == 0)
                {
                    NGUITools.SetActive(ok, false);
                    btn_get.SetActive(true);
                    btn_get.label.text = LanguageManager.GetWord("ActivityItem_900");
                    btn_get.isEnabled = false;
                    NGUITools.SetActive(desc, true);
                }
                else if (value == 1)
                {
                    NGUITools.SetActive(ok, false);
                    btn_get.SetActive(true);
                    btn_get.label.text = LanguageManager.GetWord("ActivityItem_1000");
                    btn_get.isEnabled = true;
                    NGUITools.SetActive(desc, true);
                }
                else if (value == 2)
                {
                    NGUITools.SetActive(ok, true);
                    btn_get.SetActive(false);
                    NGUITools.SetActive(desc, false);
                }

                // The value is stored even when it is not 0, 1 or 2, in which case no visuals
                // change.
                okState = value;
            }
        }

    }
}
