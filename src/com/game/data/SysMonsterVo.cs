namespace com.game.data
{
    /// <summary>
    /// A monster's config row (table SysMonsterVo).
    /// </summary>
    public class SysMonsterVo
    {
        public uint id;
        public string name;
        /// <summary>6: a monster that keeps its path when it stops.</summary>
        public int type;
        /// <summary>The monster's defence while its shield stands.</summary>
        public uint def;
        /// <summary>The size of the monster's model in a screen, in hundredths.</summary>
        public int model_radio;
        /// <summary>The monster's head picture.</summary>
        public int icon;
    }
}
