namespace com.game.vo
{
    /// <summary>
    /// A player's role: its job (class) and VIP level, beside the stats of any role.
    /// </summary>
    public class PlayerVo : BaseRoleVo
    {
        /// <summary>1 warrior, 2 and 3 the other jobs.</summary>
        public byte job;
        public byte sex;
        public byte vip;
        /// <summary>True for a role the server plays, not a person.</summary>
        public bool isMachine;
        /// <summary>The pet that fights beside the player, or null.</summary>
        public TrumpVo ActiveTrump;
        /// <summary>The url of the role's model.</summary>
        public string ClothUrl;
        /// <summary>The url of the texture put on the model.</summary>
        public string Mapping;
        public uint WeaponId;
        /// <summary>The side the role fights on: roles of another camp are enemies.</summary>
        public int fightCamp;
        /// <summary>For a follower (a copy fighting beside a player): that player's id, and the time it goes.</summary>
        public uint followMasterId;
        public float followEndTime;
        /// <summary>The stars of the weapon worn; the costume worn (an equipment id) and its stars; the wing worn and its stars.</summary>
        public byte WeaponStar;
        public uint fashionId;
        public byte FashionStar;
        public uint WingId;
        public byte WingStar;

        /// <summary>The role's fight value (FightPoint).</summary>
        public uint fightPoint
        {
            get { return FightPoint; }
        }
    }
}
