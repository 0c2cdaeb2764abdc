using System.Globalization;
using com.u3d.bases.display.character;

namespace com.game.vo
{
    /// <summary>
    /// The local player: the role the login reply fills, with the account and the purse.
    /// </summary>
    public class MeVo : PlayerVo
    {
        /// <summary>DataUpdate code: the player's pet changed its HP.</summary>
        public const int DataMyPetHpUpdate = 101;
        /// <summary>DataUpdate code: the player's pet was summoned or put away.</summary>
        public const int DataMyPetSummon = 102;

        public static readonly MeVo instance = new MeVo();

        public string accountName = "";
        public uint serverId;
        public uint gold;
        public uint diamond;
        /// <summary>The player's guild (0: none) and its name.</summary>
        public uint guildId;
        public string guildName = "";
        /// <summary>The stamina the player has, and the most it can hold.</summary>
        public uint vigour;
        public uint vigourFull;
        /// <summary>When the role was made, in Unix seconds.</summary>
        public int regTime;
        /// <summary>The zone of the player's account on the QQ platform, for its payments.</summary>
        public uint qqZoneId;

        /// <summary>The player's pet on the map, or null.</summary>
        public PetDisplay MyPetDisplay
        {
            get { return AppMap.Instance.me == null ? null : AppMap.Instance.me.PetDisplay; }
        }

        /// <summary>The gold in millions, to a tenth (1,990,000: "1.9M"), for a large purse.</summary>
        public string DiamStr
        {
            get { return (gold / 100000 / 10f).ToString("0.#", CultureInfo.InvariantCulture) + "M"; }
        }
    }
}
