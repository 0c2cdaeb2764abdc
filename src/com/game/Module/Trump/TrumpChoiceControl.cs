/*
 * Connects the trump line-up network messages to the player state and TrumpChoiceMode. NetListener
 * registers five handlers. Each handler parses its message from the stream and either shows the
 * error code or updates state. The update can be the active trump on MeVo, the per-kind line-up,
 * the rent list or the follow objects. The send methods write a payload into a fresh MemoryStream
 * and send it with module and sub-command numbers. Several of them read the line-up lists that
 * TrumpChoiceMode holds. OpenTurmpChoiceView decides whether the selection view is shown at all or
 * the caller's callback runs at once.
 */
using com.game.Public.Confirm;
using com.game.Public.Message;
using com.game.module.test;
using com.game.vo;
using com.game.data;
using com.game.manager;
using com.game.sound;
using com.net.interfaces;
using Proto;
using System.IO;
using UnityEngine;
using com.net;
using Com.Game.Module.Role;
using com.game;
using com.game.module.map;

namespace Com.Game.Module.Trump
{
    class TrumpChoiceControl : BaseControl<TrumpChoiceControl>
    {
        protected override void NetListener()
        {
            // Each command string maps to the handler that parses the matching message.
            AppNet.main.addCMD("9741", Fun_38_13);
            AppNet.main.addCMD("9742", Fun_38_14);
            AppNet.main.addCMD("9743", Fun_38_15);
            AppNet.main.addCMD("9744", Fun_38_16);
            AppNet.main.addCMD("9745", Fun_38_17);
        }
        private void Fun_38_13(INetData data)
        {
            TrumpBattleListMsg_38_13 msg = new TrumpBattleListMsg_38_13();
            msg.read(data.GetMemoryStream());

            // In a PVP map, a death flag zeroes the current active trump's HP and runs the
            // pet-death logic on its map object. This happens before the active trump is replaced
            // below.
            if (msg.isDead == 1 && MeVo.instance.ActiveTrump != null && AppMap.Instance.mapParser.IsPVPMap)
            {
                MeVo.instance.ActiveTrump.CurHp = 0;
                Singleton<MapControl>.Instance.DoPetDeath(AppMap.Instance.GetPet(MeVo.instance.ActiveTrump.Id.ToString()));
            }

            // An empty list clears the active trump. Otherwise a new one is built from the list,
            // pet HP, death flag and map id. The list is also stored in the mode, and skill data
            // is refreshed with update id 3.
            MeVo.instance.ActiveTrump = msg.trumpList.Count > 0 ? TrumpLogic.GeneralActiveTrumpVo(msg.trumpList, msg.petHp, true, msg.isDead == 1, msg.mapId) : null;
            Singleton<TrumpChoiceMode>.Instance.trumpList = msg.trumpList;
            Singleton<SkillMode>.Instance.DataUpdate(3);//刷新常用技能数据
        }

        public void SendRequest38_14(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_14(stream, type);
            AppNet.gameNet.send(stream, 38, 14);
        }

        private void Fun_38_14(INetData data)
        {
            TrumpActiveMsg_38_14 msg = new TrumpActiveMsg_38_14();
            msg.read(data.GetMemoryStream());
            // A nonzero code only shows the error and keeps the stored line-up. A zero code
            // replaces the line-up of the kind named in msg.type.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
            else
            {
                Singleton<TrumpChoiceMode>.Instance.setChoiceData(msg);
            }
        }

        private void Fun_38_17(INetData data)
        {
            TrumpPetFollowMsg_38_17 msg = new TrumpPetFollowMsg_38_17();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
            else
            {
                TrumpVo vo = AppMap.Instance.me.GetMeVoByType<PlayerVo>().ActiveTrump;
                // On success, the player's trump objects on the map are rebuilt.
                AppMap.Instance.me.DoTrumpGameObjects();
            }
        }

        //请求跨服宝具租赁列表
        public void SendRequest38_15()
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_15(stream);
            AppNet.gameNet.send(stream, 38, 15);
        }

        private void Fun_38_15(INetData data)
        {
            TrumpRentListMsg_38_15 msg = new TrumpRentListMsg_38_15();
            msg.read(data.GetMemoryStream());
            // The rent list is replaced, and the mode raises its rent-list update event.
            Singleton<TrumpChoiceMode>.Instance.setRentList(msg.rentList);
        }
        //保存防守列表
        public void SendRequest38_16()
        {
            MemoryStream stream = new MemoryStream();
            // This sends the OnDef activeList currently held by the mode, so saveChoiceTrumpList
            // for that kind has to run first for a new order to be sent.
            Module_38.write_38_16(stream, Singleton<TrumpChoiceMode>.Instance.getChoiceData((byte)TrumpChoiceType.OnDef).activeList);
            AppNet.gameNet.send(stream, 38, 16);
        }

        //保存副本列表
        public void SendRequest36_3()
        {
            MemoryStream stream = new MemoryStream();
            // The OnPvpDuel line-up is sent over module 36 rather than 38.
            Module_36.write_36_3(stream, Singleton<TrumpChoiceMode>.Instance.getChoiceData((byte)TrumpChoiceType.OnPvpDuel).activeList);
            AppNet.gameNet.send(stream, 36, 3);
        }

        public void SendRequest38_20(byte type)
        {
            MemoryStream stream = new MemoryStream();
            // The type byte selects the list to send, so it must be one of the kinds seeded in
            // TrumpChoiceMode, or the dictionary lookup throws.
            Module_38.write_38_20(stream, type, Singleton<TrumpChoiceMode>.Instance.getChoiceData(type).activeList);
            AppNet.gameNet.send(stream, 38, 20);
        }

        private void Fun_38_16(INetData data)
        {
            TrumpSetDefendMsg_38_16 msg = new TrumpSetDefendMsg_38_16();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
            else
            {
                // Success only raises the OnDef update. The list itself was already stored locally
                // before sending.
                Singleton<TrumpChoiceMode>.Instance.defTrumpSetSuccesd();
            }
        }

        public void PetFollow(uint petId)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_17(stream, petId);
            AppNet.gameNet.send(stream, 38, 17);
        }

        public void OpenTurmpChoiceView(TrumpChoiceType type, TrumpChoiceView.CallBack callBack, uint copyId = 0)
        {
            // A player without pets never sees the view. The callback runs at once, and the sound
            // plays only when there is a callback.
            if(!Singleton<TrumpMode>.Instance.CheckHasPet())
            {
                if(callBack != null)
                {
                    SoundMgr.Instance.PlayUIAudio("3011", 0f, false);
                    callBack();
                }
                return;
            }

            // An exploration map whose config disallows trumps also skips the view. An unknown map
            // id (null config) falls through to the view. Here the sound plays even without a
            // callback.
            if (type == TrumpChoiceType.OnExploration)
            {
                SysMapVo copy = BaseDataMgr.instance.GetMapVo(copyId);
                if (copy != null && !copy.with_trump)
                {
                    SoundMgr.Instance.PlayUIAudio("3011", 0f, false);
                    if (callBack != null)
                    {
                        callBack();
                    }
                    return;
                }
            }

            Singleton<TrumpChoiceView>.Instance.show(type, callBack);
        }

        /// <summary>Sends the saved line-up of that kind (38.20), as SendRequest38_20(byte).</summary>
        public void SendRequest38_20(TrumpChoiceType type)
        {
            SendRequest38_20((byte)type);
        }
    }
}
