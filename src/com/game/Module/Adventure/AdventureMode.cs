using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.display;
using Com.Game.Module.Trump;
using Com.Game.Module.CommonNewItemsAlert;
using PCustomDataType;
using Proto;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// The adventures: the player's list of adventures (40.1), the opponent of the fight going on
    /// (vsPlayerAttr; baseVsPlayerAttr is its stats as the fight began, without buffs), how long a
    /// fight lasts, and the requests of the adventure screens.
    /// </summary>
    public class AdventureMode : BaseMode<AdventureMode>
    {
        public const int UPDATE_INFO = 1;
        public const int UPDATE_VSER = 2;

        /// <summary>The map of the adventure fights (its subtype is 7).</summary>
        public const uint MAP_ID = 17001;

        public PlayerVo baseVsPlayerAttr;

        public PlayerVo vsPlayerAttr { get; private set; }

        public List<PAdventureInfo> adventures = new List<PAdventureInfo>();

        /// <summary>The seconds an adventure fight lasts.</summary>
        public int RemainTime { get; private set; }

        /// <summary>The price of the next reset of the adventures.</summary>
        public uint Price;

        private uint fightingId;

        public void ApplyMyAdventureInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_40.write_40_1(stream);
            AppNet.gameNet.send(stream, 40, 1);
        }

        public void SetMyAdventureInfo(AdventureInfoMsg_40_1 msg)
        {
            adventures = msg.adventures;
            RemainTime = msg.fightTime;
            DataUpdate(UPDATE_INFO);
        }

        /// <summary>Puts the changed adventures in place of those with the same id.</summary>
        public void UpdateMyAdventureInfo(List<PAdventureInfo> list)
        {
            foreach (PAdventureInfo info in list)
            {
                int index = adventures.FindIndex(a => a.adventureId == info.adventureId);
                if (index >= 0)
                {
                    adventures[index] = info;
                }
            }
            DataUpdate(UPDATE_INFO);
        }

        /// <summary>Fights the opponent of the adventure (40.2).</summary>
        public void ApplyAdventureDo(int adventureId)
        {
            fightingId = (uint)adventureId;
            MemoryStream stream = new MemoryStream();
            Module_40.write_40_2(stream, fightingId);
            AppNet.gameNet.send(stream, 40, 2);
        }

        /// <summary>
        /// The fight began: the opponent is the one of the adventure asked for, with the stats,
        /// weapon, costume and wing of the reply.
        /// </summary>
        public void UpdateVserAttr(List<uint> skills, PBaseAttr role, uint weapon, uint fashion, uint wing, byte weaponStar, byte fashionStar, byte wingAwakeLevel, List<PTrump> trumpList)
        {
            PAdventureInfo info = adventures.Find(a => a.adventureId == fightingId);
            vsPlayerAttr = CreateVser(info, role);
            vsPlayerAttr.WeaponId = weapon;
            vsPlayerAttr.WeaponStar = weaponStar;
            vsPlayerAttr.fashionId = fashion;
            vsPlayerAttr.FashionStar = fashionStar;
            vsPlayerAttr.WingId = wing;
            // On the fight's map he stands across from the player under the adventure's id, which
            // the server's hits name, with his companion.
            vsPlayerAttr.Id = fightingId;
            vsPlayerAttr.Type = DisplayType.PLAYER;
            vsPlayerAttr.ClothUrl = "Model/Role/role_" + vsPlayerAttr.job + ".assetbundle";
            vsPlayerAttr.fightCamp = MeVo.instance.fightCamp + 1;
            vsPlayerAttr.X = 9f;
            vsPlayerAttr.Y = 5f;
            vsPlayerAttr.ActiveTrump = TrumpLogic.GeneralActiveTrumpVo(trumpList, 0, false, false);
            baseVsPlayerAttr = CreateVser(info, role);
            DataUpdate(UPDATE_VSER);
        }

        private static PlayerVo CreateVser(PAdventureInfo info, PBaseAttr role)
        {
            PlayerVo vo = new PlayerVo();
            if (info != null)
            {
                vo.Name = info.name;
                vo.job = info.job;
                vo.Level = info.level;
            }
            vo.setAttrByPBaseAttr(role);
            return vo;
        }

        /// <summary>The fight's end (40.3): result 1 won, the seconds left, HP left in ten-thousandths.</summary>
        public void SendAdventureResult(byte result, ushort time, uint hpRate, uint petHpRate)
        {
            MemoryStream stream = new MemoryStream();
            Module_40.write_40_3(stream, result, time, hpRate, petHpRate);
            AppNet.gameNet.send(stream, 40, 3);
        }

        /// <summary>Shows the goods an adventure's reward gave.</summary>
        public void GetReward(AdventureGetRewardMsg_40_5 msg)
        {
            foreach (PKeyValue goods in msg.reward)
            {
                Singleton<CommonNewItemsAlertView>.Instance.addOneGoods(goods.key, goods.val);
            }
            Singleton<CommonNewItemsAlertView>.Instance.addComplete();
        }
    }
}
