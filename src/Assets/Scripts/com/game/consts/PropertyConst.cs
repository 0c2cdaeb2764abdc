namespace Assets.Scripts.com.game.consts
{
    /// <summary>
    /// The property ids of the config tables: an equipment's stren_type, a rune's attr pair
    /// [property, amount] and the buff values name a property by these numbers.
    /// </summary>
    public enum PropertyConst
    {
        hp = 1,
        mp = 2,
        att = 3,
        def = 4,
        hit = 5,
        dodge = 6,
        crit = 7,
        flex = 8,
        hurt_re = 9,
        def_re = 10,
        hurt = 11,
        att_gold = 12,
        att_wood = 13,
        att_water = 14,
        att_fire = 15,
        att_earth = 16,
        def_gold = 17,
        def_wood = 18,
        def_water = 19,
        def_fire = 20,
        def_earth = 21,
        hurt_ratio_gold = 22,
        hurt_ratio_wood = 23,
        hurt_ratio_water = 24,
        hurt_ratio_fire = 25,
        hurt_ratio_earth = 26
    }
}
