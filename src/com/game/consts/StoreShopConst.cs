namespace com.game.consts
{
    /// <summary>
    /// The shops that sell for points or money (StoreShopView), and the money a price is paid in.
    /// </summary>
    public class StoreShopConst
    {
        public enum StoreType
        {
            SHOPTYPE_GERNAL = 1,
            SHOPTYPE_ARENA = 2,
            SHOPTYPE_PVPDUEL = 3,
            SHOPTYPE_WANGXIANTAI = 4,
            SHOPTYPE_YUANZHENG = 5,
            SHOPTYPE_GUILD = 6,

            /// <summary>The duel's score shop, under the name the duel screen gives it.</summary>
            LongHuScoreStore = SHOPTYPE_PVPDUEL
        }

        public enum MoneyType
        {
            GOLD = 1,
            DIAMOND = 2
        }

        /// <summary>The sprite of the money a price is paid in.</summary>
        public static string getMoneyIconByMoneyType(MoneyType type)
        {
            return type == MoneyType.GOLD ? "jinbi" : "zuanshi";
        }
    }
}
