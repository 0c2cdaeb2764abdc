using com.game.consts;

namespace com.game.utils
{
    /// <summary>
    /// Coloured text in NGUI's markup ([rrggbb]text[-]).
    /// </summary>
    public class ColorUtils
    {
        /// <summary>text in color, a tag such as "[03cc04]".</summary>
        public static string GetColorText(string color, string text)
        {
            return color + text + "[-]";
        }

        /// <summary>name in the colour of quality color (1 white .. 7 dark gold); another quality leaves it plain.</summary>
        public static string GetEquipColor(int color, string name)
        {
            if (color < 1 || color > GoodsConst.QUALITY_COLOR_FORMAT.Length)
            {
                return name;
            }
            return string.Format(GoodsConst.QUALITY_COLOR_FORMAT[color - 1], name);
        }
    }
}
