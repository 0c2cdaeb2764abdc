using System.Collections.Generic;
using Com.Game.Module.Buff;
using com.game.module.map;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.u3d.bases.display.vo;

namespace com.game
{
    /// <summary>
    /// The world: the map the player is on and the roles on it, the local player (me) first.
    /// </summary>
    public class AppMap
    {
        public static readonly AppMap Instance = new AppMap();

        public readonly MapParser mapParser = new MapParser();
        public MeDisplay me;
        public readonly List<PlayerDisplay> playerList = new List<PlayerDisplay>();
        public readonly List<PetDisplay> petList = new List<PetDisplay>();
        public readonly List<MonsterDisplay> monsterList = new List<MonsterDisplay>();

        /// <summary>The pet whose vo's id is id (as text), or null.</summary>
        public PetDisplay GetPet(string id)
        {
            foreach (PetDisplay pet in petList)
            {
                if (pet.GetVo() != null && pet.GetVo().Id.ToString() == id)
                {
                    return pet;
                }
            }
            return null;
        }

        /// <summary>
        /// Enters map mapId: takes away the roles, traps and crystal shields of the map left, loads
        /// the new one and puts the local player on it at MeVo's position, with his active pet.
        /// </summary>
        public void EnterMap(uint mapId)
        {
            foreach (PlayerDisplay player in playerList.ToArray())
            {
                player.Dispose();
            }
            playerList.Clear();
            foreach (PetDisplay pet in petList.ToArray())
            {
                pet.Dispose();
            }
            petList.Clear();
            foreach (MonsterDisplay monster in monsterList)
            {
                monster.Dispose();
            }
            monsterList.Clear();
            foreach (TrapDisplay trap in trapList)
            {
                trap.Dispose();
            }
            trapList.Clear();
            foreach (NpcDisplay npc in npcList)
            {
                npc.Dispose();
            }
            npcList.Clear();
            if (MapPointDisplay != null)
            {
                MapPointDisplay.Dispose();
                MapPointDisplay = null;
            }
            CrystalShieldMgr.instance.Clear();
            mapParser.Load(mapId);
            CreateMapPoint();
            me = new MeDisplay();
            me.SetVo(MeVo.instance);
            playerList.Add(me);
            me.DoTrumpGameObjects();
        }

        /// <summary>
        /// Puts a pet on the map at its vo's position, with the player whose active pet it is as its
        /// master, and keeps its stats without buffs (BuffMode).
        /// </summary>
        public PetDisplay CreatePet(TrumpVo vo)
        {
            vo.MasterDisplay = playerList.Find(player => player.GetMeVoByType<PlayerVo>().ActiveTrump == vo);
            vo.MasterVo = vo.MasterDisplay == null ? null : vo.MasterDisplay.GetMeVoByType<PlayerVo>();
            BuffMode.Instance.SaveTrumpBaseAttr(vo);
            PetDisplay pet = new PetDisplay();
            pet.SetVo(vo);
            petList.Add(pet);
            return pet;
        }

        /// <summary>The player with that id on this map, or null.</summary>
        public PlayerDisplay GetPlayer(uint id)
        {
            foreach (PlayerDisplay player in playerList)
            {
                if (player.GetVo().Id == id)
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>The player whose vo's id is id (as text), or null.</summary>
        public PlayerDisplay GetPlayer(string id)
        {
            uint value;
            return uint.TryParse(id, out value) ? GetPlayer(value) : null;
        }

        /// <summary>The monster whose vo's id is id (as text), or null.</summary>
        public MonsterDisplay GetMonster(string id)
        {
            foreach (MonsterDisplay monster in monsterList)
            {
                if (monster.GetVo() != null && monster.GetVo().Id.ToString() == id)
                {
                    return monster;
                }
            }
            return null;
        }

        public readonly List<TrapDisplay> trapList = new List<TrapDisplay>();

        /// <summary>Puts another player on the map at its vo's position, with his active pet.</summary>
        public PlayerDisplay CreatePlayer(PlayerVo vo)
        {
            PlayerDisplay player = new PlayerDisplay();
            player.SetVo(vo);
            playerList.Add(player);
            player.DoTrumpGameObjects();
            return player;
        }

        /// <summary>Puts a monster on the map at its vo's position.</summary>
        public MonsterDisplay CreateMonster(MonsterVo vo)
        {
            MonsterDisplay monster = new MonsterDisplay();
            monster.SetVo(vo);
            monsterList.Add(monster);
            return monster;
        }

        /// <summary>Puts a trap on the map at its vo's position.</summary>
        public TrapDisplay CreateTrap(TrapVo vo)
        {
            TrapDisplay trap = new TrapDisplay();
            trap.SetVo(vo);
            trapList.Add(trap);
            return trap;
        }

        public readonly List<NpcDisplay> npcList = new List<NpcDisplay>();

        /// <summary>The exit of the map the player is on (SysMapVo.exit), null on a map without one.</summary>
        public BaseDisplay MapPointDisplay;

        /// <summary>Puts an NPC on the map at its vo's position.</summary>
        public NpcDisplay CreateNpc(DisplayVo vo)
        {
            NpcDisplay npc = new NpcDisplay();
            npc.SetVo(vo);
            npcList.Add(npc);
            return npc;
        }

        /// <summary>The NPC with that id on this map, or null.</summary>
        public NpcDisplay GetNpcDisplay(uint id)
        {
            return npcList.Find(npc => npc.GetVo().Id == id);
        }

        private void CreateMapPoint()
        {
            int[] exit = mapParser.MapVo == null ? new int[0] : StringUtils.GetStringToInt(mapParser.MapVo.exit);
            if (exit.Length == 2)
            {
                MapPointDisplay = new BaseDisplay();
                MapPointDisplay.SetVo(new DisplayVo { Id = mapParser.MapId, Type = DisplayType.MAP_POINT, X = exit[0] / 100f, Y = exit[1] / 100f });
            }
        }
    }
}
