namespace com.game.data
{
    /// <summary>
    /// An equipment row (table SysEquipVo). pos is the slot, 1 weapon .. 9 wing (GoodsConst.POS_*);
    /// color the quality tier. Each stat is a list "[base,step]" (a costume lists one value per
    /// star); stren_type names the property that enhancing raises.
    /// </summary>
    public class SysEquipVo
    {
        public int id;
        public string name;
        public string desc;
        public int icon;
        public int type;
        public int subtype;
        public int color;
        public int pos;
        public int grade;
        public int max_stren;
        public string stren_type;
        public string material;
        public string gem_type;
        public string att;
        public string def;
        public string hp;
        public string hit;
        public string dodge;
        public string flex;
        public string crit;
        public string hurt_re;
        public string att_gold;
        public string att_wood;
        public string att_water;
        public string att_fire;
        public string att_earth;
        public string def_gold;
        public string def_wood;
        public string def_water;
        public string def_fire;
        public string def_earth;
    }
}
