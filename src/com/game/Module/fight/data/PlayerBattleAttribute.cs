/*
 * Gives each battle stat a fixed integer code from 1 to 25, as plain constants with no behaviour.
 */
namespace com.game.module.fight.data
{
    /// <summary>
    /// The attribute type codes the server sends with a stat change.
    /// </summary>
    public class PlayerBattleAttribute
    {
        /// <summary>
        /// Each current value comes just before its maximum: CURHP 1 then MAX_HP 2, and CURMP 3
        /// then MAX_MP 4.
        /// </summary>
        public const int CURHP = 1;
        public const int MAX_HP = 2;
        public const int CURMP = 3;
        public const int MAX_MP = 4;
        public const int ATTACK = 5;
        public const int DEFENCE = 6;
        public const int HIT = 7;
        public const int DODGE = 8;
        public const int Crit = 9;
        public const int FLEX = 10;
        public const int HURT_RE = 11;
        public const int DEF_RE = 12;
        public const int HURT = 13;
        /// <summary>
        /// The element attacks (14 to 18) and defences (19 to 23) follow the same element order, so
        /// each defence code is its attack code plus 5, as with ATT_FIRE 14 and DEF_FIRE 19.
        /// </summary>
        public const int ATT_FIRE = 14;
        public const int ATT_GOLD = 15;
        public const int ATT_WOOD = 16;
        public const int ATT_WATER = 17;
        public const int ATT_EARTH = 18;
        public const int DEF_FIRE = 19;
        public const int DEF_GOLD = 20;
        public const int DEF_WOOD = 21;
        public const int DEF_WATER = 22;
        public const int DEF_EARTH = 23;
        public const int SPEED = 24;
        public const int ATT_SPEED = 25;
    }
}
