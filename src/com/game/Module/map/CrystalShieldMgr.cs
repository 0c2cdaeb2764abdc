/*
 * Tracks one shield per player, each absorbing damage within a radius until its hit points run out
 * or its timed duration ends. CrystalShieldMgr.addShield builds a CrystalShieldItem from the
 * skill's spcArg data and spawns its effect. execute, run twice a second, drops shields whose
 * owner is gone or whose time is up. CheckAbsorb reports whether a hit at a position lands inside
 * the player's shield. Local HP bookkeeping happens only when the map does not need sync;
 * otherwise expiry is forwarded to SkillMode. The static playerList mirrors the owners in
 * shieldList so lookups can skip the list scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.game.vo;
using com.game.module.map;
using com.game.module.effect;
using com.game.manager;
using com.game.data;
using com.game.utils;
using Com.Game.Module.Role;
using com.game.module.test;

namespace com.game.module.map
{

    public class CrystalShieldItem
    {
        public ulong PlayerId = 0;
        public int CurHp = 0;
        public uint MaxHp = 0;
        public float _delay = 0;
        float _startTime = 0;
        public uint skillId = 0;
        float _range = 0;
        public Vector3 pos;

        EffectControler effectController;
        public void SetData(uint skillId, Vector3 pos, ulong roleId)
        {
            this.pos = pos;
            PlayerId = roleId;
            this.skillId = skillId;
            SysSkillBaseVo sysVo = BaseDataMgr.instance.GetDataById<SysSkillBaseVo>(skillId);
            int[] data = StringUtils.GetArrayStringToInt(sysVo.spcArg);
            // spcArg must give four ints: [0] shield HP, [1] duration in ms, [2] radius in
            // thousandths of a unit, [3] effect id. With fewer, _startTime and _delay stay 0, so
            // the next execute removes the shield.
            if (data.Length < 4)
            {
                return;
            }
            MaxHp = (uint)data[0];
            CurHp = data[0];
            // Example: 5000 ms becomes a 5.0 second lifetime measured from _startTime.
            _delay = data[1] / 1000.0f;
            _startTime = Time.time;
            _range = data[2];
            EffectMgr.Instance.CreateMainEffect(data[3] + "", pos, true, null, true, 0, 0, delegate(GameObject obj) {
                effectController = obj.GetComponent<EffectControler>();
                // The effect loads asynchronously; if Clear already zeroed PlayerId before it
                // arrived, the effect is cleared at once so it cannot outlive the shield.
                if (PlayerId == 0)
                {
                    effectController.Clear();
                }
            });
        }

        public bool CheckCanRemove()
        {
            // The local player is never looked up in PlayerMgr; any other owner no longer present
            // is removed right away.
            if (PlayerId != MeVo.instance.Id && PlayerMgr.instance.getPlayer(PlayerId) == null)
            {
                return true;
            }
            if (Time.time - _startTime > _delay)
            {
                if (AppMap.Instance.mapParser.NeedSyn)
                {
                    // Expiry is forwarded here only in synced maps, matching CheckAbsorb, which
                    // skips local HP changes in that mode.
                    SkillMode.Instance.RemoveCrystalShield();
                }
                return true;
            }

            return false;
        }

        public void Clear()
        {
            // Zeroing PlayerId also tells a still-pending effect callback to discard its effect.
            PlayerId = 0;
            if (effectController != null)
            {
                effectController.Clear();
                effectController = null;
            }
        }

        public bool CheckAbsorb(Vector3 playerPos, uint hurt)
        {
            float val = Vector3.Distance(playerPos, pos);
            // Distance is scaled by 1000 to match the range units; with range 2000 a hit 1.5 units
            // away gives 1500 and is absorbed.
            if (val * 1000 > _range)
            {
                return false;
            }
            if (!AppMap.Instance.mapParser.NeedSyn)
            {
                CurHp -= (int)hurt;
                // Example: CurHp 500 taking 600 goes to -100 and the shield is removed through the
                // manager, not just this item.
                if (CurHp <= 0)
                {
                    CrystalShieldMgr.instance.removeShield(PlayerId); 
                }
            }
            return true;
        }
    }

    public class CrystalShieldMgr
    {
        public static CrystalShieldMgr instance = new CrystalShieldMgr();
        readonly List<CrystalShieldItem> shieldList = new List<CrystalShieldItem>();
        /// <summary>
        /// Static and kept in step with shieldList by addShield, RemoveItem and Clear; it is only a
        /// fast membership test.
        /// </summary>
        static HashSet<ulong> playerList = new HashSet<ulong>();

        bool isRuning = false;

        float nextCheckTime = 0;
        internal CrystalShieldItem addShield(ulong playerId, uint skillId, Vector3 pos)
        {
            if (playerId != MeVo.instance.Id && PlayerMgr.instance.getPlayer(playerId) == null)
            {
                return null;
            }

            // Enforces at most one shield per player; a second cast while one is active returns
            // null and changes nothing.
            if (getItem(playerId) != null)
            {
                return null;
            }

            CrystalShieldItem vo = new CrystalShieldItem();
            // The item is added even when SetData bailed out on short data; execute then removes
            // it on the next check.
            vo.SetData(skillId, pos, playerId);
            shieldList.Add(vo);
            playerList.Add(playerId);
            return vo;
        }

        internal void removeShield(ulong playerId)
        {
            // Iterates backward so RemoveAt does not shift unvisited items and skip one.
            for (int i = shieldList.Count - 1; i >= 0; i--)
            {
                CrystalShieldItem vo = shieldList[i];
                if (vo.PlayerId == playerId)
                {
                    RemoveItem(i);
                }
            }
        }

        internal CrystalShieldItem getItem(ulong playerId)
        {
            for (int i = 0; i < shieldList.Count; i++)
            {
                if (shieldList[i].PlayerId == playerId)
                {
                    return shieldList[i];
                }
            }
            return null;
        }

        public void Clear()
        {
            foreach (CrystalShieldItem item in shieldList)
            {
                item.Clear();
            }
            shieldList.Clear();
            playerList.Clear();
        }

        public void execute()
        {
            if (Time.time >= nextCheckTime)
            {
                // Checks run at most every half second, so expiry can lag by up to that long.
                nextCheckTime = Time.time + 0.5f;
                for (int i = shieldList.Count - 1; i >= 0; i--)
                {
                    CrystalShieldItem vo = shieldList[i];
                    if (vo.CheckCanRemove())
                    {
                        RemoveItem(i);
                    }
                }
            }
        }

        private void RemoveItem(int index)
        {
            // The id is read before Clear because Clear sets PlayerId to 0, which would leave a
            // stale entry in playerList.
            playerList.Remove(shieldList[index].PlayerId);
            shieldList[index].Clear();
            shieldList.RemoveAt(index);
        }


        public bool CheckAbsorb(ulong playerId, Vector3 pos, uint hurt)
        {

            // Cheap rejection for players with no shield before the linear getItem scan.
            if (!playerList.Contains(playerId))
            {
                return false;
            }

            CrystalShieldItem vo = getItem(playerId);
            if (vo == null)
            {
                return false;
            }

            if (vo.CheckAbsorb(pos, hurt))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }


}
