using System.Collections.Generic;
using com.game.data;
using com.game.manager;
using com.game.module.Task;
using com.game.module.test;
using com.game.Public.Message;
using com.game.utils;
using PCustomDataType;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The player's progress on the dungeon map: the stars of each stage entered (a stage never
    /// entered has -1) and the star boxes taken. At each difficulty the stages follow one another
    /// through the chapters; a stage opens once the one before it has a star.
    /// </summary>
    public class CopyPointMode : BaseMode<CopyPointMode>
    {
        public readonly int UPDATE_COPYS_INFO = 1;

        /// <summary>The stage the player chose on the map.</summary>
        public uint selectedCopyPoint;

        private readonly Dictionary<uint, int> stars = new Dictionary<uint, int>();
        private readonly Dictionary<uint, List<uint>> boxesTaken = new Dictionary<uint, List<uint>>();

        /// <summary>The progress from the server (8.1): stage and stars, group and box taken.</summary>
        public void SetCopyInfo(List<PKeyValue> stages, List<PKeyValue> boxes)
        {
            stars.Clear();
            boxesTaken.Clear();
            foreach (PKeyValue stage in stages)
            {
                stars[stage.key] = (int)stage.val;
            }
            foreach (PKeyValue box in boxes)
            {
                SetBoxTaken(box.key, box.val);
            }
            DataUpdate(UPDATE_COPYS_INFO);
        }

        public void SetBoxTaken(uint groupId, uint phase)
        {
            if (!boxesTaken.ContainsKey(groupId))
            {
                boxesTaken[groupId] = new List<uint>();
            }
            boxesTaken[groupId].Add(phase);
        }

        public int GetStarNum(uint mapId)
        {
            int num;
            return stars.TryGetValue(mapId, out num) ? num : -1;
        }

        /// <summary>
        /// Entered before, or the stage before it has a star; the first stage of a difficulty opens
        /// with the difficulty (normal: at once).
        /// </summary>
        public bool IsOpendCopy(uint mapId)
        {
            if (GetStarNum(mapId) >= 0)
            {
                return true;
            }
            CopyType type;
            List<uint> stages = GetStagesOf(mapId, out type);
            int index = stages.IndexOf(mapId);
            if (index > 0)
            {
                return GetStarNum(stages[index - 1]) > 0;
            }
            return index == 0 && (type == CopyType.Common || (type == CopyType.Elite ? CopyEliteIsOpen() : CopyHardIsOpen()));
        }

        /// <summary>The elite stages open once the first chapter's normal stages all have stars.</summary>
        public bool CopyEliteIsOpen()
        {
            return sectionAllCopyClear(FirstSection(), CopyType.Common);
        }

        /// <summary>The hard stages open once the first chapter's elite stages all have stars.</summary>
        public bool CopyHardIsOpen()
        {
            return sectionAllCopyClear(FirstSection(), CopyType.Elite);
        }

        /// <summary>Whether every stage of the chapter at that difficulty has a star (false without one).</summary>
        public bool sectionAllCopyClear(uint sectionId, CopyType type)
        {
            uint groupId = GetGroupId(sectionId, type);
            if (groupId == 0)
            {
                return false;
            }
            foreach (uint stage in GetList(groupId))
            {
                if (GetStarNum(stage) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The chapter of the last stage open at that difficulty (the first chapter when none is).</summary>
        public uint getSectionIdByProgress(CopyType type)
        {
            uint section = FirstSection();
            foreach (uint sectionId in GetList(0))
            {
                uint groupId = GetGroupId(sectionId, type);
                List<uint> stages = GetList(groupId);
                if (groupId != 0 && stages.Count > 0 && IsOpendCopy(stages[0]))
                {
                    section = sectionId;
                }
            }
            return section;
        }

        public int getSectionTotalStars(uint groupId)
        {
            int total = 0;
            foreach (uint stage in GetList(groupId))
            {
                total += System.Math.Max(0, GetStarNum(stage));
            }
            return total;
        }

        /// <summary>Star box index (0 to 2) of the group: the stars it needs (key) and its goods.</summary>
        public StringUtils.SingleKeyAndKeyPairArrayData getStarRewradInfo(uint groupId, int index)
        {
            return StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(groupId).award, '|')[index].GetSingleKeyAndKeyPairArrayString();
        }

        /// <summary>Each star box of the group: taken, enough stars, or not enough.</summary>
        public List<CopyBoxAwardStatus> getStarAwardStatusList(uint groupId)
        {
            List<CopyBoxAwardStatus> list = new List<CopyBoxAwardStatus>();
            int total = getSectionTotalStars(groupId);
            string[] boxes = StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(groupId).award, '|');
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxesTaken.ContainsKey(groupId) && boxesTaken[groupId].Contains((uint)(i + 1)))
                {
                    list.Add(CopyBoxAwardStatus.Get);
                }
                else
                {
                    list.Add(total >= int.Parse(boxes[i].GetSingleKeyAndKeyPairArrayString().key) ? CopyBoxAwardStatus.Enough : CopyBoxAwardStatus.NotEnough);
                }
            }
            return list;
        }

        /// <summary>A stage the main task must lead to opens only while the task leads there.</summary>
        public bool takePreTask(uint mapId)
        {
            return BaseDataMgr.instance.GetSysDungeonTree(mapId).task == 0 || Singleton<TaskModel>.Instance.TaskCopyMapId == mapId;
        }

        /// <summary>Whether the stage before it has a star; if not, says so.</summary>
        public bool preMapFinished(uint mapId)
        {
            CopyType type;
            List<uint> stages = GetStagesOf(mapId, out type);
            int index = stages.IndexOf(mapId);
            if (index > 0 && GetStarNum(stages[index - 1]) <= 0)
            {
                MessageManager.ShowError(LanguageManager.GetWord("CopyPointMode_100"));
                return false;
            }
            return true;
        }

        private uint FirstSection()
        {
            List<uint> sections = GetList(0);
            return sections.Count > 0 ? sections[0] : 0;
        }

        private uint GetGroupId(uint sectionId, CopyType type)
        {
            List<uint> groups = GetList(sectionId);
            return (byte)type < groups.Count ? groups[(byte)type] : 0;
        }

        private List<uint> GetList(uint treeId)
        {
            List<uint> ids = new List<uint>();
            SysDungeonTree row = BaseDataMgr.instance.GetSysDungeonTree(treeId);
            if (row != null)
            {
                foreach (string id in StringUtils.GetValueListFromString(row.list, ','))
                {
                    ids.Add(uint.Parse(id));
                }
            }
            return ids;
        }

        /// <summary>The stages of mapId's difficulty through all chapters, in order, and that difficulty.</summary>
        private List<uint> GetStagesOf(uint mapId, out CopyType type)
        {
            uint groupId = (uint)BaseDataMgr.instance.GetSysDungeonTree(mapId).parentId;
            type = (CopyType)GetList((uint)BaseDataMgr.instance.GetSysDungeonTree(groupId).parentId).IndexOf(groupId);
            List<uint> stages = new List<uint>();
            foreach (uint sectionId in GetList(0))
            {
                uint group = GetGroupId(sectionId, type);
                if (group != 0)
                {
                    stages.AddRange(GetList(group));
                }
            }
            return stages;
        }
    }
}
