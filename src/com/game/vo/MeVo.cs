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
    }
}
