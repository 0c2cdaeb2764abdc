/*
 * Maps numeric property ids onto the fields of a role's data, so code holding id/value pairs can
 * read or write them without a switch of its own. It also looks up property display names and
 * goods categories. GetAttrValueById and SetAttrValueById cover the same cases, so a new property
 * needs a case in both. The goods helpers take the type from element 1 and the subtype from
 * element 2 of the array GoodsConst.GetGoodsOrEquipColorTypes returns.
 */
using Assets.Scripts.com.game.consts;
using com.game.consts;
using com.game.manager;
using Com.Game.Module.Role;
using PCustomDataType;

namespace com.game.vo
{
    /// <summary>
    /// A role's properties by their PropertyConst id (1 hp .. 26 hurt_ratio_earth): read or set.
    /// An id the role has no property for reads 0 and is not set. GetRoleAttr names a property.
    /// </summary>
    public class VoUtils
    {
        public static uint GetAttrValueById(BaseRoleVo vo, int id)
        {
            // Casting any int to the enum succeeds, even for values it does not define; those
            // reach the default.
            switch ((PropertyConst)id)
            {
                case PropertyConst.hp: return vo.Hp;
                case PropertyConst.mp: return vo.Mp;
                case PropertyConst.att: return vo.Att;
                case PropertyConst.def: return vo.Def;
                case PropertyConst.hit: return vo.Hit;
                // Dodge is signed, so a negative value is clamped to 0 first; cast directly, -5
                // would become 4,294,967,291.
                case PropertyConst.dodge: return (uint)System.Math.Max(0, vo.Dodge);
                case PropertyConst.crit: return vo.Crit;
                case PropertyConst.flex: return vo.Flex;
                case PropertyConst.hurt_re: return vo.HurtRe;
                case PropertyConst.def_re: return vo.DefRe;
                case PropertyConst.hurt: return vo.Hurt;
                case PropertyConst.att_gold: return vo.AttGold;
                case PropertyConst.att_wood: return vo.AttWood;
                case PropertyConst.att_water: return vo.AttWater;
                case PropertyConst.att_fire: return vo.AttFire;
                case PropertyConst.att_earth: return vo.AttEarth;
                case PropertyConst.def_gold: return vo.DefGold;
                case PropertyConst.def_wood: return vo.DefWood;
                case PropertyConst.def_water: return vo.DefWater;
                case PropertyConst.def_fire: return vo.DefFire;
                case PropertyConst.def_earth: return vo.DefEarth;
                case PropertyConst.hurt_ratio_gold: return vo.HurtRatioGold;
                case PropertyConst.hurt_ratio_wood: return vo.HurtRatioWood;
                case PropertyConst.hurt_ratio_water: return vo.HurtRatioWater;
                case PropertyConst.hurt_ratio_fire: return vo.HurtRatioFire;
                case PropertyConst.hurt_ratio_earth: return vo.HurtRatioEarth;
                // An unknown id reads 0, the same as a real zero value.
                default: return 0;
            }
        }

        public static void SetAttrValueById(BaseRoleVo vo, int id, uint value)
        {
            // There is no default here: an id without a case changes nothing and reports nothing.
            switch ((PropertyConst)id)
            {
                case PropertyConst.hp: vo.Hp = value; break;
                case PropertyConst.mp: vo.Mp = value; break;
                case PropertyConst.att: vo.Att = value; break;
                case PropertyConst.def: vo.Def = value; break;
                case PropertyConst.hit: vo.Hit = value; break;
                // In the default unchecked context a value above int.MaxValue wraps negative:
                // 3,000,000,000 is stored as -1,294,967,296, which the getter then reads back as
                // 0.
                case PropertyConst.dodge: vo.Dodge = (int)value; break;
                case PropertyConst.crit: vo.Crit = value; break;
                case PropertyConst.flex: vo.Flex = value; break;
                case PropertyConst.hurt_re: vo.HurtRe = value; break;
                case PropertyConst.def_re: vo.DefRe = value; break;
                case PropertyConst.hurt: vo.Hurt = value; break;
                case PropertyConst.att_gold: vo.AttGold = value; break;
                case PropertyConst.att_wood: vo.AttWood = value; break;
                case PropertyConst.att_water: vo.AttWater = value; break;
                case PropertyConst.att_fire: vo.AttFire = value; break;
                case PropertyConst.att_earth: vo.AttEarth = value; break;
                case PropertyConst.def_gold: vo.DefGold = value; break;
                case PropertyConst.def_wood: vo.DefWood = value; break;
                case PropertyConst.def_water: vo.DefWater = value; break;
                case PropertyConst.def_fire: vo.DefFire = value; break;
                case PropertyConst.def_earth: vo.DefEarth = value; break;
                case PropertyConst.hurt_ratio_gold: vo.HurtRatioGold = value; break;
                case PropertyConst.hurt_ratio_wood: vo.HurtRatioWood = value; break;
                case PropertyConst.hurt_ratio_water: vo.HurtRatioWater = value; break;
                case PropertyConst.hurt_ratio_fire: vo.HurtRatioFire = value; break;
                case PropertyConst.hurt_ratio_earth: vo.HurtRatioEarth = value; break;
            }
        }

        /// <summary>The name of property id, as the UI shows it (word VoUtils_{id}).</summary>
        public static string GetRoleAttr(int id)
        {
            // The key is built from the raw id: id 3 looks up "VoUtils_3".
            return LanguageManager.GetWord("VoUtils_" + id);
        }

        /// <summary>The bag kind of a goods or equipment id: its table row's type (0 for an unknown id).</summary>
        public static GoodsMode.GoodsType GetGoodsType(uint goodsId)
        {
            // Casting to int makes a goodsId above int.MaxValue get looked up as a negative id.
            return (GoodsMode.GoodsType)GoodsConst.GetGoodsOrEquipColorTypes((int)goodsId)[1];
        }

        /// <summary>
        /// Forwards the packet's goodsId; a null goods throws NullReferenceException.
        /// </summary>
        public static GoodsMode.GoodsType GetGoodsType(PGoods goods)
        {
            return GetGoodsType(goods.goodsId);
        }

        /// <summary>The subtype of a goods or equipment id's table row (0 for an unknown id).</summary>
        public static byte GetGoodsSubType(uint goodsId)
        {
            // The byte cast keeps the low 8 bits, so a subtype of 300 would come back as 44.
            return (byte)GoodsConst.GetGoodsOrEquipColorTypes((int)goodsId)[2];
        }
    }
}
