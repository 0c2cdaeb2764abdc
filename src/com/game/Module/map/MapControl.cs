using System.Collections.Generic;
using System.IO;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.vo;
using com.net.interfaces;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.u3d.bases.display.controler;
using com.u3d.bases.display.vo;
using Assets.Scripts.com.game.module.Task;
using PCustomDataType;
using Proto;

namespace com.game.module.map
{
    /// <summary>
    /// The map's replies: a role walks a path (4.2: the role's id, then its path points); monsters
    /// come on the map (4.4: a list of id, config id, x and z in hundredths, HP); traps come on the
    /// map (4.5: a list of id, config id, x and z in hundredths). Monsters and traps whose config row
    /// is unknown are left out. NPCs come on the map (4.6: a list of NPC id, x and z in hundredths),
    /// each with the current task's icon if it leads to him.
    /// </summary>
    public class MapControl : BaseControl<MapControl>
    {
        /// <summary>True on a city map.</summary>
        public static bool isCityMap
        {
            get { return AppMap.Instance.mapParser.MapVo != null && AppMap.Instance.mapParser.MapVo.type == (int)MapType.MAP_CITY; }
        }

        private MapCamera myCamera;

        /// <summary>False while the map is in a mode where a player cannot take its pet's body (the hospital).</summary>
        public bool CanChangeBody = true;

        /// <summary>The config row of the map the player is on.</summary>
        public SysMapVo CurMapVo
        {
            get { return AppMap.Instance.mapParser.MapVo; }
        }

        /// <summary>The world's cameras, made on first use.</summary>
        public MapCamera MyCamera
        {
            get
            {
                if (myCamera == null)
                {
                    myCamera = MapCamera.Create();
                }
                return myCamera;
            }
        }

        protected override void NetListener()
        {
            AppNet.main.addCMD("1026", Fun_4_2);
            AppNet.main.addCMD("1028", Fun_4_4);
            AppNet.main.addCMD("1029", Fun_4_5);
            AppNet.main.addCMD("1030", Fun_4_6);
        }

        private void Fun_4_2(INetData data)
        {
            MemoryStream msdata = data.GetMemoryStream();
            uint roleId = proto_util.readUInt(msdata);
            List<PPath> paths = new List<PPath>();
            PPath.readLoop(msdata, paths);
            BaseDisplay role = AppMap.Instance.GetPlayer(roleId);
            if (role != null && role.Controller != null)
            {
                (role.Controller as ActionControler).SetMovePath(paths);
            }
        }

        /// <summary>Turns the camera of the UI on or off (off while a fight waits to start).</summary>
        public void doUICamera(bool on)
        {
            MyCamera.UiCamera.enabled = on;
        }

        /// <summary>A pet on the map died: it leaves the map (none for null).</summary>
        public void DoPetDeath(PetDisplay pet)
        {
            if (pet != null)
            {
                AppMap.Instance.petList.Remove(pet);
                pet.Dispose();
            }
        }

        /// <summary>
        /// The timed map the player is on ends seconds from now: MapMode's end and length change,
        /// and its views are told (MapMode code 2).
        /// </summary>
        public void ChangeDungeonLeftTime(int seconds)
        {
            MapMode.EndTimestamp = com.game.module.SystemData.ServerTime.Instance.Timestamp + seconds;
            MapMode.expire = (uint)seconds;
            Singleton<MapMode>.Instance.DataUpdate(2);
        }

        private void Fun_4_4(INetData data)
        {
            MemoryStream msdata = data.GetMemoryStream();
            int count = proto_util.readShort(msdata);
            for (int i = 0; i < count; i++)
            {
                MonsterVo vo = new MonsterVo();
                vo.Id = proto_util.readUInt(msdata);
                vo.Type = DisplayType.MONSTER;
                vo.monsterId = proto_util.readUInt(msdata);
                vo.MonsterVO = BaseDataMgr.instance.GetDataById<SysMonsterVo>(vo.monsterId);
                vo.X = proto_util.readUShort(msdata) / 100f;
                vo.Y = proto_util.readUShort(msdata) / 100f;
                vo.Hp = proto_util.readUInt(msdata);
                vo.CurHp = vo.Hp;
                if (vo.MonsterVO != null)
                {
                    vo.Name = vo.MonsterVO.name;
                    Singleton<MapMode>.Instance.SaveMonsterBaseAttr(vo);
                    AppMap.Instance.CreateMonster(vo);
                }
            }
        }

        private void Fun_4_5(INetData data)
        {
            MemoryStream msdata = data.GetMemoryStream();
            int count = proto_util.readShort(msdata);
            for (int i = 0; i < count; i++)
            {
                TrapVo vo = new TrapVo();
                vo.Id = proto_util.readUInt(msdata);
                vo.Type = DisplayType.TRAP;
                vo.TrapId = proto_util.readUInt(msdata);
                vo.X = proto_util.readUShort(msdata) / 100f;
                vo.Y = proto_util.readUShort(msdata) / 100f;
                if (vo.SysTrapVo != null)
                {
                    AppMap.Instance.CreateTrap(vo);
                }
            }
        }

        private void Fun_4_6(INetData data)
        {
            MemoryStream msdata = data.GetMemoryStream();
            int count = proto_util.readShort(msdata);
            for (int i = 0; i < count; i++)
            {
                DisplayVo vo = new DisplayVo();
                vo.Id = proto_util.readUInt(msdata);
                vo.Type = DisplayType.NPC;
                vo.X = proto_util.readUShort(msdata) / 100f;
                vo.Y = proto_util.readUShort(msdata) / 100f;
                SysNpcVo npcVo = BaseDataMgr.instance.GetNpcVoById(vo.Id);
                vo.Name = npcVo == null ? "" : npcVo.name;
                vo.ModelLoadCallBack = TaskNavigator.Instance.SetNpcTaskEffect;
                AppMap.Instance.CreateNpc(vo);
            }
        }
    }
}
