using System;
using System.IO;
using com.game.data;
using com.game.manager;

namespace com.game.module.map
{
    /// <summary>
    /// The map the player is on: its config row and its walkable grid, read from Data/Maps/{id}.txt.
    /// The grid has one line per tile row along z and one character per tile along x: '0' blocked,
    /// '1' walkable, '2' walkable and half transparent. A tile is 0.62225395 world units square.
    /// </summary>
    public class MapParser
    {
        public const float TILE_PER_UNIT = 1.6070609f;

        private string[] grid = new string[0];

        public uint MapId { get; private set; }
        public SysMapVo MapVo { get; private set; }

        /// <summary>True where moves are sent to the server.</summary>
        public bool NeedSyn
        {
            get { return MapVo != null && MapVo.syn == 1; }
        }

        /// <summary>True on a map where players fight each other.</summary>
        public bool IsPVPMap
        {
            get { return MapVo != null && MapVo.type == (int)MapType.MAP_ARENA; }
        }

        public void Load(uint mapId)
        {
            MapId = mapId;
            MapVo = BaseDataMgr.instance.GetMapVo(mapId);
            grid = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Maps", mapId + ".txt"));
        }

        private char Tile(int x, int z)
        {
            if (z < 0 || z >= grid.Length || x < 0 || x >= grid[z].Length)
            {
                return '0';
            }
            return grid[z][x];
        }

        public bool isCanMoveByTile(int x, int z)
        {
            return Tile(x, z) != '0';
        }

        public bool isCanMove(float x, float z)
        {
            return x >= 0 && z >= 0 && isCanMoveByTile((int)(x * TILE_PER_UNIT), (int)(z * TILE_PER_UNIT));
        }

        public bool isHalf_Transparent(float x, float z)
        {
            return x >= 0 && z >= 0 && Tile((int)(x * TILE_PER_UNIT), (int)(z * TILE_PER_UNIT)) == '2';
        }
    }
}
