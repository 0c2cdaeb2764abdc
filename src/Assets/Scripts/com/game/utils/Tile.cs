namespace Assets.Scripts.com.game.utils
{
    /// <summary>
    /// A tile of a map's walkable grid.
    /// </summary>
    public class Tile
    {
        /// <summary>A tile by its column (x) and row (y) in the grid.</summary>
        public class Node
        {
            public int x;
            public int y;

            public Node(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
    }
}
