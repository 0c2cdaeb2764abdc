/*
 * Receives the adventure protocol replies and turns battle deaths into a result that is sent back
 * through AdventureMode. NetListener binds five command ids to handlers. Each handler decodes its
 * message from the data stream. On code 0 it passes the payload to AdventureMode; otherwise it
 * shows the error code. During a fight, OneHeroDeath and OnePetDeath decide when a side is fully
 * down and send the result with the remaining time and HP rates. The pushed battle result then
 * plays a win or loss effect, whose callback either quits the copy or revives back to town.
 */
using System;
using Com.Game.Module.Copy;
using Com.Game.Module.Role;
using com.game.module.SystemData;
using Com.Game.Module.Trump;
using Com.Game.Module.Waiting;
using com.game;
using com.game.manager;
using com.game.module.effect;
using com.game.Public.Message;
using com.game.module.map;
using com.game.module.test;
using com.game.vo;
using com.net;
using com.net.interfaces;
using com.u3d.bases.display.character;
using Proto;
using UnityEngine;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// 奇遇相关协议监听
    /// </summary>
    public class AdventureControl : BaseControl<AdventureControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("10241", Fun_40_1);
            AppNet.main.addCMD("10242", Fun_40_2);
            AppNet.main.addCMD("10243", Fun_40_3);
            AppNet.main.addCMD("10244", Fun_40_4);
            AppNet.main.addCMD("10245", Fun_40_5);
        }


        private void Fun_40_1(INetData data)
        {
            var msg = new AdventureInfoMsg_40_1();
            msg.read(data.GetMemoryStream());
            // The waiting view is closed before the code is checked, so it goes away on success
            // and on error alike.
            Singleton<WaitingView>.Instance.CloseView();

            if (msg.code == 0)  //获取对手成功
            {
                Singleton<AdventureMode>.Instance.SetMyAdventureInfo(msg);
            }
            else
            {
                // On failure every panel listed in CloseAdventureView is shut before the error
                // code is displayed.
                CloseAdventureView();
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_40_2(INetData data)
        {
            var msg = new AdventureDoMsg_40_2();
            msg.read(data.GetMemoryStream());
            if(msg.code == 0)   //开始闯奇遇
            {
                // Only the first entry of msg.role is passed. It goes in together with the skills,
                // weapon, fashion, wing, their star levels, the wing awake level and the trump
                // list.
                Singleton<AdventureMode>.Instance.UpdateVserAttr(msg.skills, msg.role[0], msg.weapon, msg.fashion, msg.wing, msg.weaponStar, msg.fashionStar, msg.wingAwakeLevel, msg.trumpList);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_40_3(INetData data)
        {
            var msg = new AdventureResultMsg_40_3();
            msg.read(data.GetMemoryStream());
            if(msg.code == 0)    //交战结果推送     result 1:胜利 0：失败
            {
                // Adventure info is refreshed only on a win, and before the effect plays. A loss
                // keeps the previous info but still plays the loss effect below.
                if(msg.result == 1)
                {
                    Singleton<AdventureMode>.Instance.UpdateMyAdventureInfo(msg.updateAdventures);
                }
                ReciveChallengeResult(msg.result);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_40_4(INetData data)
        {
            var msg = new AdventureResetMsg_40_4();
            msg.read(data.GetMemoryStream());
            if(msg.code == 0)   //重置选项
            {
                // Only the price from the reply is stored; no view is refreshed here.
                Singleton<AdventureMode>.Instance.Price = msg.price;
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_40_5(INetData data)
        {
            var msg = new AdventureGetRewardMsg_40_5();
            msg.read(data.GetMemoryStream());
            if(msg.code == 0)   //领取奇遇奖励
            {
                Singleton<AdventureMode>.Instance.GetReward(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        /// <summary>
        /// Closes all four adventure panels; Fun_40_1 calls this when fetching the info fails.
        /// </summary>
        public void CloseAdventureView()
        {
            Singleton<AdventureMainView>.Instance.CloseView();
            Singleton<AdventureInfoView>.Instance.CloseView();
            Singleton<AdventureShowChestView>.Instance.CloseView();
            Singleton<AdventureView>.Instance.CloseView();
        }
        /// <summary>
        /// 挑战失败
        /// </summary>
        /// <param name="time">剩余时间</param>
        public void ChallengeFail(ushort time = 0)
        {
            // A failure always reports result 0 and a player HP rate of 0, but still sends the
            // caller's remaining time and the current pet HP rate. AdventureFightView calls this
            // with the default time 0 when its countdown runs out.
            Singleton<AdventureMode>.Instance.SendAdventureResult(0, time, 0, GetPetHpRate());
        }

        /// <summary>
        /// 有一个英雄死亡
        /// </summary>
        public void OneHeroDeath(PlayerDisplay playerDisplay)
        {
            // Time left until MapMode.EndTimestamp, clamped at 0 so an overrun gives 0 instead of
            // a negative value. For example, end 1000 and now 940 give 60.
            ushort costTime = Convert.ToUInt16(Math.Max(MapMode.EndTimestamp - ServerTime.Instance.Timestamp, 0));
            
            // If the dead hero is the local player, the challenge is lost at once, whatever state
            // the pet is in.
            if(MeVo.instance.Id == playerDisplay.GetVo().Id)//主角死亡  
            {
                ChallengeFail(costTime);
            }
            else if(CheckPetDeath(playerDisplay)) 
            {
                // Otherwise the dead hero is the other player, and the win is sent only when that
                // player's pet is dead or absent. The local player's HP rate is scaled to 10000:
                // CurHp 1500 of Hp 2000 gives 7500.
                Singleton<AdventureMode>.Instance.SendAdventureResult(1, costTime, (10000 * MeVo.instance.CurHp / MeVo.instance.Hp), GetPetHpRate());
            }
        }

        private bool CheckPetDeath(PlayerDisplay playerDisplay)
        {
            PetDisplay petDisplay = playerDisplay.PetDisplay;
            // A hero without a pet counts as having a dead pet, so the hero's death alone ends
            // that side.
            if (petDisplay == null) return true;
            if (petDisplay.GetMeVoByType<TrumpVo>().CurHp <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the master through the pet's TrumpVo; returns true when the master's CurHp is 0 or
        /// below.
        /// </summary>
        private bool CheckOwnerDeath(PetDisplay petDisplay)
        {
            PlayerVo playerVo = petDisplay.GetMeVoByType<TrumpVo>().MasterVo;
            if (playerVo.CurHp <= 0)
            {
                return true;
            }
            return false;
        }

        public void OnePetDeath(PetDisplay petDisplay)
        {
            // A pet death matters only once its master is also down; while the master lives
            // nothing is sent. Together with CheckPetDeath, this sends the result when the later
            // of hero and pet dies.
            if(CheckOwnerDeath(petDisplay))
            {
                ushort costTime = Convert.ToUInt16(Math.Max(MapMode.EndTimestamp - ServerTime.Instance.Timestamp, 0));
                // If the dead master is the local player, the challenge is a loss. Any other
                // master means the other side is fully down, so a win is sent with the same HP
                // rate formula as OneHeroDeath.
                if (MeVo.instance.Id == petDisplay.GetMeVoByType<TrumpVo>().MasterVo.Id)
                {
                    ChallengeFail(costTime);
                }
                else

                {
                    Singleton<AdventureMode>.Instance.SendAdventureResult(1, costTime, (10000 * MeVo.instance.CurHp / MeVo.instance.Hp), GetPetHpRate());
                }
            }
        }

        private uint GetPetHpRate()
        {
            // Reads the local player's own pet, whichever side died; with no pet the rate is 0.
            PetDisplay petDisplay = MeVo.instance.MyPetDisplay;
            if (petDisplay == null) return 0;
            TrumpVo petVo = petDisplay.GetMeVoByType<TrumpVo>();
            // A CurHp above Hp is written back to Hp on the pet's TrumpVo itself. This call
            // therefore changes pet state as well as keeping the rate at 10000 or below.
            if(petVo.CurHp > petVo.Hp)
            {
                petVo.CurHp = petVo.Hp;
            }
            // Float division, then truncation: CurHp 333 of Hp 1000 gives 3330.
            float rate = (10000 * (float)petVo.CurHp / (float)petVo.Hp);
            return (uint)rate;
        }

        /// <summary>
        /// 挑战结果接收
        /// </summary>
        /// <param name="result">0:失败 1:成功</param>
        private void ReciveChallengeResult(byte result)
        {
            // Any result other than 1 plays the loss effect. Both effects end in a callback that
            // checks whether the local player is alive.
            if(result == 1) //挑战成功
            {
                EffectMgr.Instance.CreateUIEffect("30002", Vector3.zero, ChallengeSuccessResultAnimCallBack, true);
            }
            else            //挑战失败
            {
                EffectMgr.Instance.CreateUIEffect("30009", Vector3.zero, ChallengeFailResultAnimCallBack, true);
            }
        }

        private void ChallengeSuccessResultAnimCallBack()
        {
            // If the local player is alive, the copy is left normally. If not, CopyFailView's
            // ReviveReturnCity is used instead, and the fight view is closed in both branches.
            if (MeVo.instance.CurHp > 0)
            {
                ChallengeEnd();
            }
            else
            {
                Singleton<CopyFailView>.Instance.ReviveReturnCity();
                Singleton<AdventureFightView>.Instance.CloseView();
            }
        }

        private void ChallengeFailResultAnimCallBack()
        {
            // Same branching as the success callback; the outcome does not change how the copy is
            // left.
            if (MeVo.instance.CurHp > 0)
            {
                ChallengeEnd();
            }
            else
            {
                Singleton<CopyFailView>.Instance.ReviveReturnCity();
                Singleton<AdventureFightView>.Instance.CloseView();
            }
        }

        public void ChallengeEnd()
        {
            // Asks to leave the copy and closes the fight view; closing that view cancels its
            // countdown timers.
            Singleton<CopyMode>.Instance.ApplyQuitCopy();
            Singleton<AdventureFightView>.Instance.CloseView();
        }
    }
}
