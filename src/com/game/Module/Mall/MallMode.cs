/*
 * Holds the mall's client state: first-purchase status, paid amounts, month-card days, per-page
 * limited goods and the goods codes used for store products. MallControl passes each server reply
 * into an update method here. That method stores the data and raises DataUpdate with one of the
 * UPDATE_* codes, which views receive through dataUpdated. The Apply* methods send the matching
 * requests. ApplyLimitInfo limits how often each page can be requested.
 */
using System;
using System.Collections.Generic;
using com.game.module.test;
using Proto;
using System.IO;
using PCustomDataType;
using com.game.utils;
using Com.Game.Module.Waiting;
using com.game.manager;
using Com.Game.Module.CommonNewItemsAlert;
using com.game;
using com.game.start;
using Assets.Plugins.Payment;
using com.game.vo;
using com.game.module.GetTrumpEffectView;
using Com.Game.Module.Tips;
using Assets.Scripts.com.game.module.Tips;
using LitJson;
using com.game.module.SystemData;
using UnityEngine;

namespace com.game.module.Mall
{
    class MallMode : BaseMode<MallMode>
    {
        public enum FirstPayStatus 
        { 
            /// <summary>
            /// updateFirstPayInfo casts the server's byte straight into this enum, so the numeric
            /// values must match what the server sends.
            /// </summary>
            CANNOT = 1, CANGET = 2, HASGET = 3, 
        }

        public List<uint> moneyList = null;
        public int mouthCardLeftDay = 0;
        public int payCdEndTimestamp = 0;

        private List<PKeyString> goodsCodeInfo = null;
        public Dictionary<byte, List<PLimitGoods>> limit = new Dictionary<byte, List<PLimitGoods>>();
        public FirstPayStatus firstPayStatus = FirstPayStatus.CANNOT;
        /// <summary>
        /// One cooldown end per limited-goods page, so pages run from 1 to 3 and page p uses index
        /// p-1.
        /// </summary>
        private float[] limitCd = new float[3];

        public bool ClickFirstPay;

        public readonly int UPDATE_PAY_INFO = 1;
        public readonly int UPDATE_LIMIT_INFO = 2;
        public readonly int UPDATE_FIRST_PAY_INFO = 3;
        public readonly int UPDATE_FIRST_PAY_REWARD = 4;
        public readonly int PayCD = 120;

        public override bool ShowTips
        {
            get { return firstPayStatus == FirstPayStatus.CANGET; }
        }

        public bool ShowEffect
        {
            // True while the reward is not yet earned and ClickFirstPay is still false.
            get { return firstPayStatus == FirstPayStatus.CANNOT && ClickFirstPay == false; }
        }

        public void updatePayInfo(PayPayGoodsInfoMsg_45_3 msg)
        {
            moneyList = msg.moneyList;
            mouthCardLeftDay = msg.monthCardDays;

            DataUpdate(UPDATE_PAY_INFO);
        }

        public void updateFirstPayInfo(byte type)
        {
            firstPayStatus = (FirstPayStatus)type;
            DataUpdate(UPDATE_FIRST_PAY_INFO);
        }

        /// <summary>
        /// Sets HASGET before raising the update, so listeners already see the new status.
        /// MallMainView closes itself on this code.
        /// </summary>
        public void FirstPayRewardSucc() 
        {
            firstPayStatus = FirstPayStatus.HASGET;
            CommonGetTreasureView.Instance.OpenGodWeapon();
            DataUpdate(UPDATE_FIRST_PAY_REWARD);
        }

        /// <summary>
        /// Sorts ascending by order, with ties broken by ascending id. Example: (order 1, id 9)
        /// comes before (order 2, id 3), and (order 2, id 3) comes before (order 2, id 5).
        /// </summary>
        private int CompareGoodsFunc(PLimitGoods left, PLimitGoods right)
        {
            if (left.order < right.order)
            {
                return -1;
            }
            else if (left.order > right.order)
            {
                return 1;
            }
            else
            {
                if (left.id < right.id)
                {
                    return -1;
                }
                else if (left.id > right.id)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        public void updateGoodsCode(List<PKeyString> info)
        {
            goodsCodeInfo = info;

            // Outside test-server mode, the code values are also sent to the SDK as
            // {"goodscodes":[...]}, in list order.
            if(AppStart.RunMode != RunMode.TEST_SERVER)
            {
                JsonData data = new JsonData();
                JsonData goodscodes = new JsonData();

                for(int i = 0 ; i < goodsCodeInfo.Count ; i++)
                {
                    goodscodes.Add(goodsCodeInfo[i].val);
                }

                data["goodscodes"] = goodscodes;
                Main.MySDKManager.SetGoodsCode( JsonMapper.ToJson(data) );
            }           

            // The product request always receives the full list, in test mode too.
            PaymentAPI.PaymentAPI_requestProducts(info);
        }

        public void updateLimitInfo(MallLimitInfoMsg_15_2 msg)
        {
            // A page's list is replaced, not merged, and then re-sorted so views see it in display
            // order.
            if (limit.ContainsKey(msg.page))
            {
                limit[msg.page] = msg.limit;
            }
            else
            {
                limit.Add(msg.page, msg.limit);
            }
            limit[msg.page].Sort(CompareGoodsFunc);
            DataUpdate(UPDATE_LIMIT_INFO);
        }

        /// <summary>
        /// Lowers the remaining stock of a limited entry by the bought amount and removes the entry
        /// once none is left. The granted items, each multiplied by num, are shown in the item
        /// alert. Example: count 3 and num 2 leave 1; num 3 removes the entry.
        /// </summary>
        public void updateBuyGoods(MallBuyGoodsMsg_15_1 msg)
        {
            PLimitGoods info = GetLimitGoods(msg.page,msg.id);

            // Entries with a count of 0 are neither decremented nor removed, and do not raise
            // UPDATE_LIMIT_INFO. The alert is still shown for them.
            if (info.count > 0)
            {
                info.count -= msg.num;
                if (info.count <= 0)
                {
                    RemoveLimitGoods(msg.page,info.id);
                }

                DataUpdate(UPDATE_LIMIT_INFO);
            }
            for (int i=0;i<info.items.Count;i++)
            {
                CommonNewItemsAlertView.Instance.addOneGoods(info.items[i].key, info.items[i].val*msg.num);
            }

            CommonNewItemsAlertView.Instance.setTitle(LanguageManager.GetWord("MallMode_100"));
            CommonNewItemsAlertView.Instance.addComplete();
        }

        public void RemoveLimitGoods(byte page,uint id)
        {
            List<PLimitGoods> itemlist = limit[page];

            for (int i = 0; i < itemlist.Count; i++)
            {
                if (itemlist[i].id == id)
                {
                    itemlist.RemoveAt(i);
                }           
            }
        }
        public PLimitGoods GetLimitGoods(byte page,uint id)
        {
            List<PLimitGoods> itemlist = limit[page];

            for (int i = 0; i < itemlist.Count; i++)
            {
                if (itemlist[i].id == id)
                {
                    return itemlist[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the store code whose key equals the price. If the codes have not arrived or none
        /// matches, it returns an empty string.
        /// </summary>
        public String GetGoodsCode(int price)
        {
            if (goodsCodeInfo != null)
            {
                for (int i = 0; i < goodsCodeInfo.Count; i++)
                {
                    if (goodsCodeInfo[i].key == price)
                    {
                        return goodsCodeInfo[i].val;
                    }
                }
            }
            return "";
        }

        public void ApplyPlayerPayInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_45.write_45_3(stream);
            AppNet.gameNet.send(stream, 45, 3);
        }

        public void ApplyBuyGoods(byte page, uint id, uint num)
        {
            MemoryStream stream = new MemoryStream();
            Module_15.write_15_1(stream, page, id, num);
            AppNet.gameNet.send(stream, 15, 1);
        }

        /// <summary>
        /// Unless force is set, a request made before the page's cooldown ends is ignored. Each
        /// sent request opens the waiting overlay, which MallControl.Fun_15_2 closes.
        /// </summary>
        public void ApplyLimitInfo(byte page,bool force = false)
        {
            if (!force)
            {
                if (ServerTime.Instance.Timestamp < limitCd[page - 1])
                {
                    return;
                }
            }

            // The next cooldown is 300 timestamp units from now. Example: a request at 1000 blocks
            // unforced requests for the page until 1300.
            limitCd[page - 1] = ServerTime.Instance.Timestamp + 300;
            MemoryStream stream = new MemoryStream();
            Module_15.write_15_2(stream, page);
            AppNet.gameNet.send(stream, 15, 2);
            WaitingView.Instance.OpenView();
        }

        public void ApplyGoodsCode()
        {
            MemoryStream stream = new MemoryStream();
            Module_45.write_45_5(stream);
            AppNet.gameNet.send(stream, 45, 5);
        }

        /// <summary>
        /// Returns the first entry on the page whose item list contains goodsid as a key. A goodsid
        /// of 0, an unknown page or no match gives null.
        /// </summary>
        public PLimitGoods GetPLimitgoods(byte pageType, uint goodsid)
        {
            List<PLimitGoods> PlimitGoods;

            if (goodsid == 0)
            {
                return null;
            }

            if (limit.ContainsKey(pageType))
            {
                PlimitGoods = limit[pageType];

                for (int i = 0; i < PlimitGoods.Count; i++)
                {
                    for (int j = 0; j < PlimitGoods[i].items.Count; j++)
                    {
                        if (PlimitGoods[i].items[j].key == goodsid)
                        {
                            return PlimitGoods[i];
                        }
                    }
                }
                return null;
            }      
            return null;
        }
    }
}
