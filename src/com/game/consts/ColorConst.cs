using UnityEngine;

namespace com.game.consts
{
    /// <summary>
    /// The text colours of the item qualities, white to dark gold (the same tints as
    /// GoodsConst.QUALITY_COLOR_FORMAT).
    /// </summary>
    public class ColorConst
    {
        public static readonly Color WHITE_COLOR = new Color(1f, 1f, 1f, 1f);
        public static readonly Color GREEN_COLOR = new Color(0x03 / 255f, 0xcc / 255f, 0x04 / 255f, 1f);
        public static readonly Color BLUE_COLOR = new Color(0x10 / 255f, 0x94 / 255f, 0xdf / 255f, 1f);
        public static readonly Color PURPLE_COLOR = new Color(0xb2 / 255f, 0x58 / 255f, 0xf7 / 255f, 1f);
        public static readonly Color ORANGE_COLOR = new Color(1f, 0x78 / 255f, 0f, 1f);
        public static readonly Color RED_COLOR = new Color(1f, 0f, 0f, 1f);
        public static readonly Color GOLD_COLOR = new Color(1f, 0xde / 255f, 0f, 1f);
        /// <summary>The colour of HP gained over a role.</summary>
        public static readonly Color FIGHT_SHENGMING = GREEN_COLOR;
        /// <summary>The colour of mana gained over a role.</summary>
        public static readonly Color FIGHT_FALI = BLUE_COLOR;
        /// <summary>The colour of a critical hit's damage.</summary>
        public static readonly Color FIGHT_BAOJI = ORANGE_COLOR;
        /// <summary>The colour of an invincible role's text.</summary>
        public static readonly Color FIGHT_JINGBI = GOLD_COLOR;
        /// <summary>The colour of damage taken.</summary>
        public static readonly Color Blood = RED_COLOR;
        /// <summary>The text colours of the UI labels; GRAY_COLOR greys out what cannot be had.</summary>
        public static readonly Color FONT_WHITE = WHITE_COLOR;
        public static readonly Color FONT_MILKWHITE = new Color(0xf6 / 255f, 0xf0 / 255f, 0xdc / 255f, 1f);
        public static readonly Color FONT_GREEN = GREEN_COLOR;
        public static readonly Color FONT_RED = RED_COLOR;
        public static readonly Color FONT_YELLOW = new Color(0xfe / 255f, 0xd6 / 255f, 0f, 1f);
        public static readonly Color GRAY_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
