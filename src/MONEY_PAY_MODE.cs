/// <summary>
/// How the player pays for diamonds, chosen per SDK channel by GameConfig.initMoneyMode. The pay
/// table's pay_mode column holds these numbers, so each mode lists its own products.
/// </summary>
public enum MONEY_PAY_MODE
{
    NORMAL = 0,
    GooglePay = 1,
    IOS = 2,
    Other = 3,
    MOB_EN = 4
}
