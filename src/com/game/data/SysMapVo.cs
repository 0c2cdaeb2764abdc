namespace com.game.data
{
    /// <summary>
    /// A map's config row (table SysMapVo).
    /// </summary>
    public class SysMapVo
    {
        public uint id;
        public string name;
        /// <summary>1: a city.</summary>
        public int type;
        /// <summary>The sub-kind of map (MapSubType).</summary>
        public int subtype;
        /// <summary>1: the server is told of every move on this map.</summary>
        public int syn;
        /// <summary>Milliseconds a dead pet waits to come back; 0: it stays dead.</summary>
        public int pet_revive;
        /// <summary>The camera's zoom on this map, in hundredths (100: as is).</summary>
        public int zoom = 100;
        /// <summary>The level a player needs to enter.</summary>
        public int lvl;
        public string desc;
        /// <summary>True where the player takes pets in (a line-up is chosen before entering).</summary>
        public bool with_trump;
        /// <summary>The map's exit, "[x,z]" in hundredths of a unit; none on a map left by no walk.</summary>
        public string exit;
        /// <summary>The seconds a fight on this map lasts (the duel's); 0: it does not end.</summary>
        public int time_limit;
    }
}
