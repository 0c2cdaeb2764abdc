using System.Collections.Generic;
using Assets.Scripts.com.game.utils;
using com.game.module.map;
using UnityEngine;

namespace com.game.autoroad
{
    /// <summary>
    /// Paths on the walkable grid of the map the player is on (AppMap's MapParser). Points given in
    /// tiles are grid columns (x) and rows (y); points given in world units are x and z.
    /// </summary>
    public class Astar
    {
        private static readonly int[,] STEPS = { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 }, { 1, 1 }, { 1, -1 }, { -1, 1 }, { -1, -1 } };
        private const int MAX_NODES = 20000;

        private MapParser Map
        {
            get { return AppMap.Instance.mapParser; }
        }

        /// <summary>
        /// The tiles from the tile at from to the tile at to, without the first: a shortest path of
        /// 8-way steps (a diagonal step only where both tiles beside it are walkable). The path
        /// ends on the first tile within range tiles of to. Null when no walkable path is found.
        /// </summary>
        public List<Vector2> FindPath(Vector2 from, Vector2 to, int range)
        {
            int sx = (int)from.x, sy = (int)from.y, tx = (int)to.x, ty = (int)to.y;
            Dictionary<long, long> cameFrom = new Dictionary<long, long>();
            Dictionary<long, float> cost = new Dictionary<long, float>();
            SortedSet<(float, long)> open = new SortedSet<(float, long)>();
            long start = Key(sx, sy);
            cost[start] = 0;
            open.Add((Distance(sx, sy, tx, ty), start));
            while (open.Count > 0 && cost.Count < MAX_NODES)
            {
                (float, long) best = open.Min;
                open.Remove(best);
                int x = (int)(best.Item2 >> 32), y = (int)best.Item2;
                if (Mathf.Max(Mathf.Abs(x - tx), Mathf.Abs(y - ty)) <= range)
                {
                    return Path(cameFrom, best.Item2, start);
                }
                for (int i = 0; i < STEPS.GetLength(0); i++)
                {
                    int nx = x + STEPS[i, 0], ny = y + STEPS[i, 1];
                    if (!Map.isCanMoveByTile(nx, ny) || (nx != x && ny != y && (!Map.isCanMoveByTile(nx, y) || !Map.isCanMoveByTile(x, ny))))
                    {
                        continue;
                    }
                    long next = Key(nx, ny);
                    float nextCost = cost[best.Item2] + (nx != x && ny != y ? 1.4142f : 1f);
                    float known;
                    if (cost.TryGetValue(next, out known))
                    {
                        if (known <= nextCost)
                        {
                            continue;
                        }
                        open.Remove((known + Distance(nx, ny, tx, ty), next));
                    }
                    cost[next] = nextCost;
                    cameFrom[next] = best.Item2;
                    open.Add((nextCost + Distance(nx, ny, tx, ty), next));
                }
            }
            return null;
        }

        /// <summary>The walkable tile nearest to the tile at pos, at most radius tiles away, or null.</summary>
        public Tile.Node checkNode(Vector2 pos, int radius)
        {
            int cx = (int)pos.x, cy = (int)pos.y;
            Tile.Node nearest = null;
            int best = int.MaxValue;
            for (int dx = -radius; dx <= radius; dx++)
            {
                for (int dy = -radius; dy <= radius; dy++)
                {
                    if (dx * dx + dy * dy < best && Map.isCanMoveByTile(cx + dx, cy + dy))
                    {
                        best = dx * dx + dy * dy;
                        nearest = new Tile.Node(cx + dx, cy + dy);
                    }
                }
            }
            return nearest;
        }

        /// <summary>True when every tile on the straight line between the two world points is walkable.</summary>
        public bool checkCanGo(float x1, float z1, float x2, float z2)
        {
            float length = Mathf.Sqrt((x2 - x1) * (x2 - x1) + (z2 - z1) * (z2 - z1));
            int steps = Mathf.CeilToInt(length * MapParser.TILE_PER_UNIT * 2) + 1;
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps;
                if (!Map.isCanMove(x1 + (x2 - x1) * t, z1 + (z2 - z1) * t))
                {
                    return false;
                }
            }
            return true;
        }

        private static long Key(int x, int y)
        {
            return ((long)x << 32) | (uint)y;
        }

        private static float Distance(int x, int y, int tx, int ty)
        {
            return Mathf.Sqrt((x - tx) * (x - tx) + (y - ty) * (y - ty));
        }

        private static List<Vector2> Path(Dictionary<long, long> cameFrom, long end, long start)
        {
            List<Vector2> path = new List<Vector2>();
            for (long node = end; node != start; node = cameFrom[node])
            {
                path.Add(new Vector2((int)(node >> 32), (int)node));
            }
            path.Reverse();
            return path;
        }
    }
}
