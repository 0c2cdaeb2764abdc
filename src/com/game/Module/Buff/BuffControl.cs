/*
 * Connects buffs to the game server. NetListener registers three incoming commands: the player's
 * buff list, buff state updates and buffs added by mounts. It also loads the buff configuration
 * through BuffMode. Each handler decodes its message and passes the data to BuffMode. The other
 * methods encode requests with the Proto module writers and send them through AppNet.gameNet: add
 * or remove a buff, report HP and MP after a buff tick, mount skill buffs and a request for the
 * buff list.
 */
using com.game.data;
using com.game.consts;
using Proto;
using Com.Game.Utils;
using com.net;
using com.net.interfaces;
using com.game;
using com.game.module.test;
using com.game.manager;
using System;
using com.game.vo;
using System.IO;
using com.u3d.bases.display;
using com.game.module.map;
using com.u3d.bases.display.character;
using com.game.module.fight.vo;
using com.u3d.bases.consts;
using com.game.Public;

namespace Com.Game.Module.Buff
{
    public class BuffControl : BaseControl<BuffControl>
    {
        protected override void NetListener()
        {
            // The reply to RequestBuffList (module 3, command 2) is decoded with RoleListMsg_3_2
            // in ReceiveMeBuffInfo.
            AppNet.main.addCMD("770", ReceiveMeBuffInfo);  // 玩家buff列表
            AppNet.main.addCMD("8965", BuffUpdateState);    //更新buff和状态显示
            AppNet.main.addCMD("3342", AddBuffForPet);       //战骑buff

            // The buff configuration is loaded here, together with the listener registration,
            // before any buff message is handled.
            BuffMode.Instance.InitConfig();
        }

        #region 接收消息

        /// <summary>
        /// 接收buff信息
        /// </summary>
        private void ReceiveMeBuffInfo(INetData data)
        {
            // The message is decoded from the stream of the network packet; BuffMode receives only
            // its list.
            Proto.RoleListMsg_3_2 msg = new Proto.RoleListMsg_3_2();
            msg.read(data.GetMemoryStream());
            BuffMode.Instance.SetMeBuff(msg.list);
        }

        /// <summary>
        /// 接收buff更新状态消息
        /// </summary>
        private void BuffUpdateState(INetData data)
        {
            // Passes the type, object id and state from the message to BuffMode.
            Proto.BuffUpdateStateMsg_35_5 msg = new Proto.BuffUpdateStateMsg_35_5();
            msg.read(data.GetMemoryStream());
            BuffMode.Instance.UpdateStateFlag(msg.type, msg.objectId, msg.state);
        }

        /// <summary>
        /// 服务器战骑通知添加buff
        /// </summary>
        public void AddBuffForPet(INetData data) 
        {
            SkillPetBuffMsg_13_14 msg = new SkillPetBuffMsg_13_14();
            msg.read(data.GetMemoryStream());
            // The buff is added only if the mount is on the current map; otherwise the message is
            // dropped.
            PetDisplay pet = AppMap.Instance.GetPet(msg.petId.ToString());
            if (pet != null) 
            {
                BaseDisplay effectDisplay = null;
                // Actor type 3 is a pet, 2 a player and 1 a monster; any other type leaves
                // effectDisplay null.
                switch (msg.actorType)
                {
                    case 3:
                        effectDisplay = AppMap.Instance.GetPet(msg.actorId.ToString());
                        break;
                    case 2:
                        effectDisplay = AppMap.Instance.GetPlayer(msg.actorId.ToString());
                        break;
                    case 1:
                        effectDisplay = AppMap.Instance.GetMonster(msg.actorId.ToString());
                        break;
                }
                // The false argument and the source display are passed unchanged to
                // BuffMode.AddBuff.
                BuffMode.Instance.AddBuff(msg.buffId, (uint)msg.level, pet, false, effectDisplay);
            }
        }
        #endregion

        #region 请求添加/删除buff

        /// <summary>
        /// 插入buff
        /// </summary>
        public void AddBuff(byte obj_type, ulong objId, uint buffid, uint lvl)
        {
            MemoryStream ms = new MemoryStream();
            // The level is cast to ushort, which keeps only its low 16 bits.
            Proto.Module_35.write_35_2(ms, obj_type, objId, buffid, (ushort)lvl);
            AppNet.gameNet.send(ms, 35, 2);
        }

        /// <summary>
        /// 删除buff
        /// </summary>
        public void RemoveBuff(byte obj_type, ulong objId, uint buffid)
        {
            MemoryStream ms = new MemoryStream();
            // Removal identifies the buff by object type, object id and buff id, without a level.
            Proto.Module_35.write_35_4(ms, obj_type, objId, buffid);
            AppNet.gameNet.send(ms, 35, 4);
        }
        #endregion

        #region buff HP MP


        /// <summary>
        /// 玩家当前HP MP信息
        /// </summary>
        public void BuffUpdateHpMp(uint buff_id,  uint hp, uint mp)
        {
            MemoryStream ms = new MemoryStream();
            // Sends the player's current HP and MP along with the buff that changed them.
            Proto.Module_35.write_35_6(ms, buff_id, hp, mp);
            AppNet.gameNet.send(ms, 35, 6);
        }
        #endregion


        /// <summary>
        /// 战骑技能添加buff给玩家骑宠
        /// </summary>
        public void SendPetBuff(uint petId, uint buffId, uint buffLevel, BaseDisplay attDisplay)
        {
            // PLAYER is the fallback for display types that the switch does not list; ENEMY is
            // sent as GENERAL_ROLE.
            byte type = (byte)ActorType.PLAYER;
            switch (attDisplay.Type)
            {
                case GameActorType.TRUMP:
                    type = (byte)ActorType.TRUMP;
                    break;
                case GameActorType.PLAYER:
                    type = (byte)ActorType.PLAYER;
                    break;
                case GameActorType.ENEMY:
                    type = (byte)ActorType.GENERAL_ROLE;
                    break;
            }
            MemoryStream ms = new MemoryStream();
            // The source is identified by the id of its VO.
            Proto.Module_13.write_13_14(ms, petId, buffId, (ushort)buffLevel, type, attDisplay.GetVo().Id);
            AppNet.gameNet.send(ms, 13, 14);
        }


        /// <summary>
        /// 请求buff列表
        /// </summary>
        public void RequestBuffList()
        {
            MemoryStream ms = new MemoryStream();
            // The reply arrives as command "770" and is handled by ReceiveMeBuffInfo.
            Proto.Module_3.write_3_2(ms);
            AppNet.gameNet.send(ms, 3, 2);
        }
    }
}
