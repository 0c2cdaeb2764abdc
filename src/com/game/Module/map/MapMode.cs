using System.Collections.Generic;
using System.IO;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;
using Proto;

namespace com.game.module.map
{
    /// <summary>
    /// The map side of the player: entering maps and telling the server where the player walks (4.1).
    /// </summary>
    public class MapMode : BaseMode<MapMode>
    {
        /// <summary>While true the player's own input is off, and no-move states do not hold the player.</summary>
        public static bool DisableInput;

        /// <summary>True while the player is being moved to another map.</summary>
        public bool IsChangingScene { get; private set; }

        /// <summary>The monsters' stats without buffs, by monster id (SaveMonsterBaseAttr).</summary>
        private readonly Dictionary<uint, MonsterVo> monsterBaseAttrs = new Dictionary<uint, MonsterVo>();

        public void EnterMap(uint mapId)
        {
            IsChangingScene = true;
            try
            {
                monsterBaseAttrs.Clear();
                AppMap.Instance.EnterMap(mapId);
            }
            finally
            {
                IsChangingScene = false;
            }
        }

        /// <summary>Keeps a copy of the monster's stats as they are now, without buffs.</summary>
        public void SaveMonsterBaseAttr(MonsterVo vo)
        {
            MonsterVo copy = new MonsterVo();
            CopyAttr(vo, copy);
            monsterBaseAttrs[vo.Id] = copy;
        }

        /// <summary>Puts back the monster's kept stats (false, and nothing changes, when none are kept).</summary>
        public bool GetMonsterBaseAttr(MonsterVo vo)
        {
            MonsterVo copy;
            if (vo == null || !monsterBaseAttrs.TryGetValue(vo.Id, out copy))
            {
                return false;
            }
            CopyAttr(copy, vo);
            return true;
        }

        private static void CopyAttr(MonsterVo from, MonsterVo to)
        {
            to.Hp = from.Hp;
            to.Mp = from.Mp;
            to.Att = from.Att;
            to.Def = from.Def;
            to.Hit = from.Hit;
            to.Dodge = from.Dodge;
            to.Crit = from.Crit;
            to.Flex = from.Flex;
            to.HurtRe = from.HurtRe;
            to.DefRe = from.DefRe;
            to.Hurt = from.Hurt;
            to.Speed = from.Speed;
        }

        public void SendRoleMovePath(IList<PPath> paths)
        {
            MemoryStream stream = new MemoryStream();
            PPath.writeLoop(stream, paths);
            AppNet.gameNet.send(stream, 4, 1);
        }

        /// <summary>When the map the player is on ends, in Unix seconds (a timed map: a duel, an adventure).</summary>
        public static int EndTimestamp;
        /// <summary>How long the map lasts, in seconds; 999999: it does not end, and no countdown shows.</summary>
        public static uint expire;

        /// <summary>
        /// Moves the player to map mapId: where he stands now with keepPosition, else at (x, y) in
        /// map units. The windows open on the map left close (a line-up waits for this to go).
        /// </summary>
        public void changeScene(uint mapId, bool keepPosition = true, float x = 0f, float y = 0f)
        {
            ViewManager.CloseAllView();
            if (keepPosition && AppMap.Instance.me != null)
            {
                x = AppMap.Instance.me.GoBase.transform.position.x;
                y = AppMap.Instance.me.GoBase.transform.position.z;
            }
            MeVo.instance.X = x;
            MeVo.instance.Y = y;
            MeVo.instance.mapId = mapId;
            EnterMap(mapId);
        }

        /// <summary>The own pet follows the player and fights where he goes (MyPetOperationMode).</summary>
        public const int PET_OPERATION_MODE_FOLLOW = 0;
        /// <summary>How the own pet is led: PET_OPERATION_MODE_FOLLOW, or another mode where it fights from where it stands.</summary>
        public int MyPetOperationMode = PET_OPERATION_MODE_FOLLOW;
        /// <summary>True while a story plays on the map: the pets wait.</summary>
        public static bool InStory;

        /// <summary>Tells the server where the own pet stands (4.3): x and z in hundredths, and isMoment when it was put there at once.</summary>
        public void SendPetPosition(ushort x, ushort y, bool isMoment)
        {
            MemoryStream stream = new MemoryStream();
            Module_4.write_4_3(stream, x, y, isMoment);
            AppNet.gameNet.send(stream, 4, 3);
        }

        /// <summary>True once the main task sent the player to a dungeon: back in a city, he is led to its next step.</summary>
        public bool NeedGuideMainTask;
    }
}
