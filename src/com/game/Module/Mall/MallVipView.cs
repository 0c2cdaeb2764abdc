/*
 * Shows the VIP-limited goods stored under key 3 of MallMode.limit as a scrolling grid of cards.
 * Opening the view shows the waiting indicator, requests that data with ApplyLimitInfo(3), and
 * draws whatever is already cached. updateView runs again whenever MallMode reports
 * UPDATE_LIMIT_INFO, reusing existing grid children and cloning the hidden template for any extra
 * goods. initGridItem fills each card's text, prices, icon effect and buy button at once and
 * queues the card in items. Update then fills the up to four reward slots of the queued cards,
 * three cards per frame, until the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Proto;
using com.game.module.test;
using com.game.utils;
using com.game.Public.Message;
using com.game.manager;
using com.game.consts;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Waiting;
using com.game.module.effect;
using com.game.data;
using com.game.manager;

namespace com.game.module.Mall
{
    class MallVipView : BaseView<MallVipView>
    {
        
        /// <summary>
        /// 界面ScrollView
        /// </summary>
        public UIScrollView scrollView;
        /// <summary>
        /// 界面Grid
        /// </summary>
        public UIGrid grid;
        /// <summary>
        /// 基础格子模型
        /// </summary>
        public GameObject baseGridItem;

        /// <summary>
        /// Cards waiting for their reward slots to be filled by Update, in grid order; cleared when
        /// updateView restarts and when Update finishes.
        /// </summary>
        private List<MallVipItem> items;
        /// <summary>
        /// False while Update still has queued cards to process; updateView sets it back to false
        /// to restart that work.
        /// </summary>
        private bool initItem = false;
        /// <summary>
        /// Position in items of the next card Update will fill.
        /// </summary>
        private int iIndex = 0;

        /// <summary>
        /// Pairs a grid card with the goods record it shows, so Update can fill the card's slots
        /// later.
        /// </summary>
        private struct MallVipItem
        {
            public GameObject item;
            public PCustomDataType.PLimitGoods plGoods;
        }

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        protected override void Init()
        {
            scrollView = NGUITools.FindInChild<UIScrollView>(gameObject, "scrollView");
            grid = NGUITools.FindInChild<UIGrid>(gameObject, "scrollView/grid");
            baseGridItem = NGUITools.FindChild(gameObject, "scrollView/1");

            //初始化Grid上的物品(领取Tips用)
            for (int i = 0; i < 4; i++)
            {
                ItemContainer container = NGUITools.FindChild(baseGridItem, "items/" + i).AddMissingComponent<ItemContainer>();
                container.initContainer();
            }
            baseGridItem.SetActive(false);
            // Each grid.Reposition (end of updateView) also resets the scroll view to its start.
            grid.onReposition = scrollView.ResetPosition;

            items = new List<MallVipItem>();
        }

        protected override void HandleAfterOpenView()
        {
            // updateView closes this indicator at its start; the answer to ApplyLimitInfo(3) comes
            // back through DataUpdated, which redraws the grid.
            WaitingView.Instance.OpenView(); 

            MallMode.Instance.ApplyLimitInfo(3);
            updateView();
        }

        public override void RegisterUpdateHandler()
        {
            MallMode.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            MallMode.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if(code == MallMode.Instance.UPDATE_LIMIT_INFO)
            {
                // The view's object is reactivated before redrawing, so data arriving while it is
                // inactive still shows it.
                gameObject.SetActive(true);
                updateView();
            }
        }

        public void updateView()
        {
            WaitingView.Instance.CloseView();

            // Without a key-3 entry the grid keeps what it showed before.
            if (!MallMode.Instance.limit.ContainsKey((byte)3)) return;

            initItem = false;
            iIndex = 0;
            items.Clear();

            List<PCustomDataType.PLimitGoods> list = MallMode.Instance.limit[(byte)3];
            int count = list.Count;
            // Runs up to the larger of child count and goods count, e.g. 5 children and 3 goods
            // fill children 0–2 and hide 3–4, while 2 children and 4 goods add two clones.
            for (int i = 0; i < grid.transform.childCount || i < count; i++)
            {
                GameObject go = null;
                if (i < grid.transform.childCount)
                {
                    go = grid.transform.GetChild(i).gameObject;
                }
                else
                {
                    // Extra cards are clones of the hidden template, reset to zero offset and unit
                    // scale under the grid.
                    go = Instantiate(baseGridItem) as GameObject;
                    go.transform.parent = grid.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                }
                if (i < count)
                {
                    initGridItem(go, list[i]);
                }
                else
                {
                    go.SetActive(false);
                }
            }
            grid.Reposition();
        }

		private void initGridItem(GameObject item, PCustomDataType.PLimitGoods plGoods) 
        {
            // Queued even when the card is hidden just below, so Update still sets up its slots.
            items.Add(new MallVipItem() { item = item, plGoods = plGoods});

            //VIP数据
            bool vipCon = MeVo.instance.vip >= plGoods.vipLimit;
            // True only when saleType is not 1, count is 0, sum is non-zero and the player's vip
            // meets vipLimit; e.g. saleType 2, count 0, sum 5, vipLimit 3, vip 4 gives true and
            // the card is hidden. A player below vipLimit keeps the card visible.
            bool disabled = plGoods.saleType != 1 && plGoods.count == 0 && vipCon && plGoods.sum != 0;
            item.SetActive(!disabled);
            if (!item.activeSelf) return;

            //物品数据
			item.name = plGoods.order + ":" + plGoods.id;
            GameObject sq = NGUITools.FindChild(item, "sq");
            sq.SetActive(disabled);
			UISprite iconSp = NGUITools.FindInChild<UISprite>(item, "icon");
            iconSp.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            iconSp.spriteName = "600007";
            iconSp.MakePixelPerfect();
            iconSp.transform.localScale = new Vector3(0.9f, 0.9f);

            // An effect left on a reused card is renamed before Destroy, because Destroy only
            // takes effect at the end of the frame and a later search for "effect" in the same
            // frame must not find it.
            GameObject effect = NGUITools.FindChild(iconSp.gameObject, "effect");
            if (effect != null)
            {
                effect.name = "_effect";
                GameObject.Destroy(effect);
                effect = null;
            }

            //加载效果
            if (plGoods.effect > 0 && !disabled)
            {
                string url = UrlUtils.GetUIEffectUrl(plGoods.effect.ToString());
                // The callback can run after this card has been refilled or the view closed, so it
                // checks IsOpened and removes any "effect" child present at that moment before
                // attaching the new one.
                AssetManager.Instance.LoadAsset<GameObject>(url, delegate(GameObject obj1)
                {
                    //关闭界面中断
                    if (!IsOpened) return;

                    effect = NGUITools.FindChild(iconSp.gameObject, "effect");
                    if (effect != null)
                    {
                        effect.name = "_effect";
                        GameObject.Destroy(effect);
                        effect = null;
                    }
                    if (obj1 != null)
                    {
                        GameObject obj = Instantiate(obj1) as GameObject;
                        CommonEffectControler.DoGameObject(obj, url);
                        // The clone is kept inactive while being parented and placed, and keeps
                        // the prefab's own scale instead of the icon's.
                        obj.SetActive(false);
                        obj.name = "effect";
                        Vector3 sclae = obj.transform.localScale;
                        obj.transform.parent = iconSp.transform;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = sclae;
                        obj.transform.localEulerAngles = Vector3.zero;
                        obj.SetActive(true);
                    }
                });
            }
            else
            {
                effect = NGUITools.FindChild(iconSp.gameObject, "effect");
                if (effect != null)
                {
                    GameObject.Destroy(effect);
                    effect = null;
                }
            }

			UILabel lblName = NGUITools.FindInChild<UILabel>(item, "name");
            UILabel lblOldPrice = NGUITools.FindInChild<UILabel>(item, "price/old_price");
            UILabel lblOldTitle = NGUITools.FindInChild<UILabel>(item, "price/old_price/title");

			UILabel lblCurPrice = NGUITools.FindInChild<UILabel>(item, "price/cur_price");
			UISprite spLine = NGUITools.FindInChild<UISprite>(item, "price/line");
			UILabel lblDesc = NGUITools.FindInChild<UILabel>(item, "desc");
		    UISprite spVOldIcon =  NGUITools.FindInChild<UISprite>(item, "price/old_price/icon");
            UISprite spVCurIcon = NGUITools.FindInChild<UISprite>(item, "price/cur_price/icon");

            lblName.text = plGoods.name;
            spVCurIcon.spriteName = spVOldIcon.spriteName = StoreShopConst.getMoneyIconByMoneyType((StoreShopConst.MoneyType)plGoods.moneyType);

            // With value 0 only one price is shown, under the MallVipView_100 title with the line
            // hidden; otherwise value is shown as the old price and price as the current one, e.g.
            // value 100 and price 80 show 100 with the line and 80.
            if (plGoods.value == 0)
            {
                NGUITools.SetActive(lblCurPrice,false);
                lblOldTitle.text = LanguageManager.GetWord("MallVipView_100");
                lblOldPrice.text = plGoods.price.ToString();

                NGUITools.SetActive(spLine, false);
            }
            else
            {
                NGUITools.SetActive(lblCurPrice, true);
                lblOldTitle.text = LanguageManager.GetWord("MallVipView_200");
                lblOldPrice.text = plGoods.value.ToString();

                lblCurPrice.text = plGoods.price.ToString();

                NGUITools.SetActive(spLine, true);
            }

			lblDesc.text = plGoods.describe;

            Button btnBuy = NGUITools.FindInChild<Button>(item, "btn_buy");
            btnBuy.isEnabled = !disabled;
            // The vip check is repeated at click time against the captured plGoods; a purchase
            // asks shop 3 for one unit of this id.
            btnBuy.onClick = delegate(GameObject obj)
            {
                if (MeVo.instance.vip < plGoods.vipLimit)
                {
                    MessageManager.ShowError(LanguageManager.GetWord("MallVipView_300"));
                    return;
                }
                MallMode.Instance.ApplyBuyGoods(3, plGoods.id, 1);
            };
        }

        /// <summary>
        /// Spreads slot setup over frames: up to three cards per frame, four slots each ("items/0"
        /// to "items/3"); slots past plGoods.items.Count are hidden. E.g. 7 queued cards are filled
        /// 3, 3, 1 over three frames, and the fourth frame marks the work done.
        /// </summary>
        public override void Update()
        {
            if (!initItem)
            {
                if (iIndex < items.Count)
                {
                    for (int h = 0; h < 3; h++)
                    {
                        if (iIndex >= items.Count) break;

                        GameObject item = items[iIndex].item;
                        PCustomDataType.PLimitGoods plGoods = items[iIndex].plGoods;

                        for (int j = 0; j < 4; j++)
                        {
                            ItemContainer container = NGUITools.FindChild(item, "items/" + j).AddMissingComponent<ItemContainer>();
                            container.initContainer();

                            if (j >= plGoods.items.Count)
                            {
                                container.SetActive(false);
                                continue;
                            }

                            container.SetActive(true);
                            PCustomDataType.PKeyValue keyValue = plGoods.items[j];
                            container.setGoods(keyValue.key, 0);
                            container.setItemCount(keyValue.val);
                            container.updateGoodsSprite();
                        }

                        iIndex++;
                    }
                }
                else
                {
                    // Marks the work done and empties the queue, so later frames do nothing until
                    // updateView queues cards again.
                    initItem = true;
                    iIndex = 0;
                    items.Clear();
                }
            }
        }
    }
}
