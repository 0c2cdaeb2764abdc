using System.Collections.Generic;
using com.u3d.bases.display;
using com.u3d.bases.display.controler;
using PCustomDataType;
using UnityEngine;

namespace com.game.autoroad
{
    /// <summary>
    /// Walks the local player to a role or a point of the map along a path found on the map's grid.
    /// </summary>
    public class AutoRoad
    {
        public static readonly AutoRoad intance = new AutoRoad();

        private const float UNIT_PER_TILE = 0.62225395f;

        private readonly Astar astar = new Astar();

        /// <summary>The map a walk to another map's role goes on to, once the player reaches this map's exit.</summary>
        public string CrossMapId;

        public Astar GetAstar()
        {
            return astar;
        }

        /// <summary>Walks the player to beside display; nothing happens when no path leads there.</summary>
        public void moveTo(BaseDisplay display)
        {
            BaseDisplay me = AppMap.Instance.me;
            if (display == null || display.GoBase == null || me == null || me.Controller == null)
            {
                return;
            }
            Vector3 from = me.GoBase.transform.position;
            Vector3 to = display.GoBase.transform.position;
            List<Vector2> path = astar.FindPath(new Vector2(from.x / UNIT_PER_TILE, from.z / UNIT_PER_TILE),
                new Vector2(to.x / UNIT_PER_TILE, to.z / UNIT_PER_TILE), 1);
            if (path == null)
            {
                return;
            }
            List<PPath> points = new List<PPath>();
            foreach (Vector2 tile in path)
            {
                points.Add(new PPath { x = (ushort)((tile.x + 0.5f) * 100f * UNIT_PER_TILE), y = (ushort)((tile.y + 0.5f) * 100f * UNIT_PER_TILE) });
            }
            if (points.Count > 0)
            {
                (me.Controller as ActionControler).SetMovePath(points);
            }
        }
    }
}
