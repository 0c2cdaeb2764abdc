/*
 * Holds the exchange shop state for the two shop types, PVP and tower: each type's point total,
 * slot list and refresh time stamp. Each setter stores data from one server message and raises
 * DataUpdate. A list change is raised with the shop type (1 or 2) as the code, and a point change
 * with 3 or 4, which is how ExchangeView tells the two kinds apart.
 */
using com.game.module.test;
using PCustomDataType;
using Proto;
using System.Collections.Generic;

namespace Com.Game.Module.Exchange
{
    public class ExchangeMode : BaseMode<ExchangeMode>
    {
        public static readonly byte Type_PVP = 1;
        public static readonly byte Type_TOWER = 2;

        /// <summary>
        /// These are kept distinct from Type_PVP and Type_TOWER because list changes are raised
        /// with those type values as codes.
        /// </summary>
        public static readonly int UPDATE_PVP_POINT = 3;
        public static readonly int UPDATE_TOWER_POINT = 4;

        public uint PVPRefreshTime { get; private set; }
        public uint TowerRefreshTime { get; private set; }

        public uint PvpPoint { get; private set; }
        public uint TowerPoint { get; private set; }

        public List<PExchange> pvpExchange = new List<PExchange>();
        public List<PExchange> towerExchange = new List<PExchange>();

        /// <summary>
        /// A type that matches neither shop is dropped without raising an event.
        /// </summary>
        public void SetPoint(RolePointMsg_3_51 point)
        {
            if (point.type == Type_PVP)
            {
                PvpPoint = point.point;
                this.DataUpdate(UPDATE_PVP_POINT);
            }
            else if (point.type == Type_TOWER)
            {
                TowerPoint = Type_TOWER;
                TowerPoint = point.point;
                this.DataUpdate(UPDATE_TOWER_POINT);
            }
        }

        /// <summary>
        /// 设置兑换信息
        /// </summary>
        /// <param name="exchangeInfo"></param>
        public void SetExchangeInfo(ExchangeInfoMsg_16_1 exchangeInfo)
        {
            if (exchangeInfo.type == Type_PVP)
            {
                // The field now refers to the message's own list, which replaces the old one
                // wholesale rather than being merged into it.
                pvpExchange = exchangeInfo.list;
                PVPRefreshTime = exchangeInfo.timeStamp;
            }
            else if (exchangeInfo.type == Type_TOWER)
            {
                towerExchange = exchangeInfo.list;
                TowerRefreshTime = exchangeInfo.timeStamp;
            }
            // Raised for every message, even one whose type matches neither shop, with the raw
            // type as the code.
            this.DataUpdate(exchangeInfo.type);
        }

        /// <summary>
        /// 更新兑换信息
        /// </summary>
        /// <param name="updateinfo"></param>
        public void UpdateExchangeInfo(ExchangeUpdateMsg_16_3 updateinfo)
        {
            List<PExchange> list = null;
            if (updateinfo.type == Type_PVP)
            {
                list = pvpExchange;
            }
            else if (updateinfo.type == Type_TOWER)
            {
                list = towerExchange;
            }

            if (list != null)
            {
                // Replaces the first entry whose pos matches. If none matches, the list is
                // unchanged, but the event below still fires.
                for (int i = 0; i < list.Count; i++)
                {
                    if(updateinfo.info.pos == list[i].pos)
                    {
                        list[i] = updateinfo.info;
                        break;
                    }
                }

                this.DataUpdate(updateinfo.type);
            }
            else
            {

            }
        }

        public PExchange GetPExchangeInPos(byte type, byte pos)
        {
            List<PExchange> list = null;
            if (type == Type_PVP)
            {
                list = pvpExchange;
            }
            else if (type == Type_TOWER)
            {
                list = towerExchange;
            }

            if (list != null)
            {
                // A linear search that returns null for an unknown type or for a pos that is not
                // in the list.
                for (int i = 0; i < list.Count; i++)
                {
                    if(pos == list[i].pos)
                    {
                        return list[i];
                    }
                }
            }

            return null;
        }
    }
}
