using System.Collections.Generic;
using System.IO;
using com.game.data;
using com.game.module.test;
using com.net.interfaces;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.u3d.bases.display.controler;
using PCustomDataType;
using Proto;

namespace com.game.module.map
{
    /// <summary>
    /// The map's replies: a role walks a path (4.2: the role's id, then its path points).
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
    }
}
