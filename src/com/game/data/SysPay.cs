namespace com.game.data
{
    /// <summary>
    /// A top-up package (table SysPay): its key (unikey), the pay mode it is sold in (MONEY_PAY_MODE),
    /// type 2 for the month card, the price (money; cents on the English version) and the diamonds it
    /// gives, the bonus diamonds and the first-time bonus (doublebonus), whether it is marked hot,
    /// and its icon.
    /// </summary>
    public class SysPay
    {
        public uint id;
        public string name;
        public int pay_mode;
        public int type;
        public int money;
        public int diamond;
        public int bonus;
        public int doublebonus;
        public int hot;
        public int icon;

        public uint unikey
        {
            get { return id; }
        }
    }
}
