using System.Collections.Generic;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The player's pets (trumps: the companions that fight beside the player, SysTrump.control, and
    /// the artifacts), as the server's pet list (38.1) gives them, and the pet data the pet screens
    /// share. Its DataUpdate codes are the UPDATE_* constants.
    /// </summary>
    public class TrumpMode : BaseMode<TrumpMode>
    {
        /// <summary>The pet list was replaced (38.1).</summary>
        public const int UPDATE_TRUMP_LIST = 1;
        /// <summary>A pet's properties changed; trumpVoOld holds it as it was.</summary>
        public const int UPDATE_ATTR = 3;
        /// <summary>A pet gained a star; trumpVoOld holds it as it was.</summary>
        public const int UPDATE_STAR = 4;
        /// <summary>A pet rose a quality; trumpVoOld holds it as it was.</summary>
        public const int UPDATE_QUALITY = 5;
        /// <summary>A pet's skills changed.</summary>
        public const int UPDATE_SKILL = 6;
        /// <summary>A pet put on equipment: WearedEquip says where and what.</summary>
        public const int UPDATE_EQUIP = 7;
        /// <summary>The pets' skill points changed.</summary>
        public const int UPDATE_SKILL_POINT = 9;
        /// <summary>A pet screen shows its tip.</summary>
        public const int UPDATE_TIPS = 10;

        /// <summary>Every pet the player owns, in the server's order.</summary>
        public List<TrumpVo> AllTrumps = new List<TrumpVo>();

        /// <summary>A pet as it was before the change that the last UPDATE_ATTR/STAR/QUALITY tells of.</summary>
        public TrumpVo trumpVoOld;

        /// <summary>The equipment a pet just put on: {slot (from 1), item id}.</summary>
        public uint[] WearedEquip;

        /// <summary>The pet another player showed (in chat), for TrumpChatShowView.</summary>
        public PTrump P_Trump;

        /// <summary>Set when the bag's pet items changed, so the pets' red dots are checked again.</summary>
        public bool NeedReCheckTips;

        /// <summary>Replaces the pet list by the server's (38.1).</summary>
        public void SetTrumpList(List<PTrump> list)
        {
            AllTrumps = new List<TrumpVo>();
            foreach (PTrump pTrump in list)
            {
                AllTrumps.Add(TrumpLogic.CreateTrumpVo(pTrump));
            }
            DataUpdate(UPDATE_TRUMP_LIST);
        }

        /// <summary>The pet with that unique id, or null.</summary>
        public TrumpVo GetTrumpById(uint id)
        {
            int index = GetTrumpIndexById(id);
            return index < 0 ? null : AllTrumps[index];
        }

        /// <summary>The player's pet of that config id (SysTrumpVo id), or null.</summary>
        public TrumpVo GetTrumpByTrumpId(uint trumpId)
        {
            return AllTrumps.Find(vo => vo.trumpId == trumpId);
        }

        /// <summary>The place in AllTrumps of the pet with that unique id, or -1.</summary>
        public int GetTrumpIndexById(uint id)
        {
            return AllTrumps.FindIndex(vo => vo.Id == id);
        }

        /// <summary>The pets of that title (element, SysTrumpVo.title).</summary>
        public List<TrumpVo> GetTrumpListByTitle(int title)
        {
            return AllTrumps.FindAll(vo => vo.SysTrump != null && vo.SysTrump.title == title);
        }

        /// <summary>True when the player owns a companion (a pet that fights, SysTrump.control).</summary>
        public bool CheckHasPet()
        {
            return AllTrumps.Exists(vo => vo.SysTrump != null && vo.SysTrump.control);
        }

        /// <summary>How many artifacts (pets that do not fight themselves) the player owns.</summary>
        public int GetPasvTrumpCount()
        {
            return AllTrumps.FindAll(vo => vo.SysTrump != null && !vo.SysTrump.control).Count;
        }

        /// <summary>
        /// Makes pTrump the pet as a reward of a sign-in chest shows it: chest index (1 to 4) gives it
        /// at level magnif and with index stars.
        /// </summary>
        public static void SetPTrumpInfo(PTrump pTrump, int magnif, int index)
        {
            pTrump.level = (ushort)magnif;
            pTrump.star = (byte)index;
        }

        /// <summary>The pets' skill points (38.9), and when they came (Time.time) for the countdown.</summary>
        public Proto.TrumpSkillPointMsg_38_9 skillPointInfo = new Proto.TrumpSkillPointMsg_38_9();
        public float skillPointTime;

        /// <summary>
        /// Puts the server's new data of one pet in place (trumpVoOld keeps it as it was) and tells
        /// the views: code, then UPDATE_ATTR for the screens that redraw the pet.
        /// </summary>
        public void UpdateTrump(PTrump pTrump, int code)
        {
            int index = GetTrumpIndexById(pTrump.id);
            if (index < 0)
            {
                return;
            }
            trumpVoOld = AllTrumps[index];
            AllTrumps[index] = TrumpLogic.CreateTrumpVo(pTrump);
            DataUpdate(code);
            if (code != UPDATE_ATTR)
            {
                DataUpdate(UPDATE_ATTR);
            }
        }
    }
}
