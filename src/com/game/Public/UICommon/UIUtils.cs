namespace com.game.Public.UICommon
{
    /// <summary>
    /// Sprite names and looks shared by the screens: an item's quality frame, a trump's element.
    /// </summary>
    public class UIUtils
    {
        private static readonly string[] FRAME_COLORS = { "W", "G", "B", "P", "O", "R", "D" };

        /// <summary>The frame of quality color (1 white .. 7 dark gold), e.g. 5 gives frame_item_O; none for another.</summary>
        public static string getItemFrameNameByColor(int color)
        {
            return color >= 1 && color <= FRAME_COLORS.Length ? "frame_item_" + FRAME_COLORS[color - 1] : string.Empty;
        }

        /// <summary>The sprite of element index: 1 metal, 2 wood, 3 water, 4 fire, 5 earth.</summary>
        public static string GetFiveImageName(int index)
        {
            return "five_" + index;
        }

        /// <summary>Draws the sprite in colour again, at depth.</summary>
        public static void ChangeNormalShader(UISprite sprite, int depth)
        {
            sprite.isGray = false;
            sprite.depth = depth;
        }

        /// <summary>Draws the sprite in grey (a locked or used thing), at depth.</summary>
        public static void ChangeGrayShader(UISprite sprite, int depth)
        {
            sprite.isGray = true;
            sprite.depth = depth;
        }
    }
}
