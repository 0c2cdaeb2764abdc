/*
 * Static helpers for goods and equipment. They sort ids into trump, base goods or equipment, map
 * quality levels to colors and localized names, and search the role's equipped list. They also
 * gate gold and diamond spending behind UI prompts and compute attributes and fight power from
 * config rows. Config rows come from BaseDataMgr.instance, equipped items from
 * Singleton<RoleMode>.Instance.equipList, and currency from MeVo.instance. Stat columns are
 * strings that StringUtils parses into int arrays. getEquipPower takes its strengthening bonus
 * from the two-argument getEquipAdditionProperty, and GetFashionRealAttrs scales the output of
 * GetFashionBaseAttrs.
 */
using Assets.Scripts.com.game.consts;
using Assets.Scripts.com.game.module.Role.Goods;
using Com.Game.Module.Role;
using com.game;
using com.game.Public.Confirm;
using com.game.data;
using com.game.manager;
using com.game.Manager;
using com.game.module.SystemData;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using PCustomDataType;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.game.consts
{
	
	public class GoodsConst
	{
		public enum EquipType : int
		{
			Common = 1,
			Fashion = 2,
			GodWeapon = 3,
			Wing = 4
		}

		public enum WingSubType : int
		{
			Advanced = 1,
			Transformation = 2
		}

		/// <summary>
		/// Repository codes; values 4 to 6 are not defined in this class.
		/// </summary>
		public const int REPOS_BAG = 1;
		public const int REPOS_EQUIP = 2;
		public const int REPOS_STORE = 3;
		public const int REPOS_LIGHT_WEAPON = 7; //光武
		public const int REPOS_FASHION = 8;  //时装
		public const int SUBTYPE_EXPIRE_EXCHANGE = 2; //过期兑换物品
		public const int TYPE_COMMON = 0;
		public const int TYPE_PET = 3;
		public const int SUBTYPE_COMMON = 0;
		public const int POS_WEAPON = 1;
		public const int POS_RING = 2;
		public const int POS_HELMET = 3;
		public const int POS_NECKLACE = 4;
		public const int POS_ARMOUR = 5;
		public const int POS_WAIST = 6;
		public const int POS_GOD = 7;
		public const int POS_FASHION = 8;
		public const int POS_WING = 9;
		/// <summary>
		/// Quality levels run from 1 to 7, and the quality arrays below are read at index quality
		/// minus one.
		/// </summary>
		public const int WHITE = 1;
		public const int GREEN = 2;
		public const int BLUE = 3;
		public const int PURPLE = 4;
		public const int ORANGE = 5;
		public const int RED = 6;
		public const int DARKGOLDEN = 7;
		public const int PET_EQUIP = 3;
		public const int ROLE_EQUIP = 0;
		public const int SMELT_GOODS = 3;
		public const int TYPE_TRUMP = 5;
		public const int TYPE_TRUMP_TRUMP = 6;
		/// <summary>
		/// Every id from here to XIAO_LABA_ID is 100000 or above, so IsBaseGoods returns true for
		/// them and getItemType files them as BaseGoods unless the trump table holds them.
		/// </summary>
		public const uint STREN_GOODS_ID = 100001;
		public const uint GOLD_GOODS_ID = 900002;
		public const uint SKILL_POINT = 900005;
		public const uint SD_GOODS_ID = 100002;
		public const uint POLISH_ID = 100008;
		public const uint POLISH_LOCK_ID = 100009;  //打磨锁ID

		public const uint JINGJIE_DAN_ID = 120000; //境界丹
		public const uint XIAO_LABA_ID = 900144;

		public const byte MEDICINE_TYPE_ATT = 1;
		public const byte MEDICINE_TYPE_DEF = 2;
		public const byte MEDICINE_TYPE_HP = 3;
		public const byte MEDICINE_TYPE_HIT = 4;
		public const byte MEDICINE_TYPE_DODGE = 5;
		public const byte MEDICINE_TYPE_CRI = 6;
		public const byte MEDICINE_TYPE_ANTICRI = 7;
		/// <summary>
		/// Equals the count of the medicine types above, which are numbered 1 to 7.
		/// </summary>
		public const byte MEDICINE_TYPE_NUM = 7;
		public const uint GOODS_LUCK_MEDICINE = 5;

		/// <summary>
		/// Equipment positions in display order; POS_WING is not in the list.
		/// </summary>
		public static List<int> equipSortList = new List<int>() {
			GoodsConst.POS_WEAPON, GoodsConst.POS_RING, GoodsConst.POS_ARMOUR, GoodsConst.POS_WAIST, GoodsConst.POS_HELMET, GoodsConst.POS_NECKLACE, GoodsConst.POS_GOD, GoodsConst.POS_FASHION
		};

		/// <summary>
		/// Seven colors, one per quality level, in the same order as the WHITE to DARKGOLDEN
		/// constants; GetNameColor and ConvertColor read it at index quality minus one.
		/// </summary>
		public static Color[] QUALITY_COLOR_STYLE = new Color[] {
			ColorConst.WHITE_COLOR, ColorConst.GREEN_COLOR, ColorConst.BLUE_COLOR, ColorConst.PURPLE_COLOR, ColorConst.ORANGE_COLOR, ColorConst.RED_COLOR, ColorConst.GOLD_COLOR
	};
		/// <summary>
		/// Composite format strings with one {0} placeholder for the text, one per quality level in
		/// the same order as QUALITY_COLOR_STYLE.
		/// </summary>
		public static string[] QUALITY_COLOR_FORMAT = new string[] {
		  "[FFFFFF]{0}[-]",
		  "[03cc04]{0}[-]",
		  "[1094df]{0}[-]",
		  "[B258F7]{0}[-]",
		  "[FF7800]{0}[-]",
		  "[FF0000]{0}[-]",
		  "[FFde00]{0}[-]"
		};

		/// <summary>
		/// Resolved once during type initialization, so these names do not follow later changes
		/// made through LanguageManager.
		/// </summary>
		public static string[] EQUIP_QUALITY_NAME = new string[] {
		  LanguageManager.GetWord("GoodsConst_100"),
		  LanguageManager.GetWord("GoodsConst_200"),
		  LanguageManager.GetWord("GoodsConst_300"),
		  LanguageManager.GetWord("GoodsConst_400"),
		  LanguageManager.GetWord("GoodsConst_500"),
		  LanguageManager.GetWord("GoodsConst_600"),
		  LanguageManager.GetWord("GoodsConst_700")
		};

		/// <summary>
		/// The trump table lookup must stay first: every id also passes one of the two range
		/// checks, so a trump id placed later would be classified as BaseGoods or Equip.
		/// </summary>
		public static ItemType getItemType(uint goodsId)
		{
			if (IsTrump(goodsId))
			{
				return ItemType.Trump;
			}
			if (IsBaseGoods(goodsId))
			{
				return ItemType.BaseGoods;
			}
			if (IsEquip(goodsId))
			{
				return ItemType.Equip;
			}
			return ItemType.BaseGoods;
		}

		/// <summary>
		/// Ids below 100000 count as equipment and ids from 100000 up count as base goods, so the
		/// two checks split the whole uint range with no overlap.
		/// </summary>
		public static bool IsEquip(uint goodsId)
		{
			return goodsId < 100000;
		}
		public static bool IsBaseGoods(uint goodsId)
		{
			return goodsId >= 100000;
		}
		public static bool IsTrump(uint goodsId)
		{
			// Unlike the range checks, this needs a table lookup, so its result depends on config
			// data rather than on the id alone.
			return BaseDataMgr.instance.GetDataById<SysTrumpVo>(goodsId) != null;
		}

		public static bool isTrumpExpItem(uint goodsId)
		{
		
			// A missing item row gives null, which the overload below answers with false.
			SysItemVo itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(goodsId);
			return isTrumpExpItem(itemVo);
		}

		public static bool isTrumpExpItem(SysItemVo itemVo)
		{
			// Requires both type 5 and subtype 1 on the item row; null yields false.
			if (itemVo != null && itemVo.type == 5 && itemVo.subtype == 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ids outside the equipment range return false before any table lookup is made.
		/// </summary>
		public static bool isFashion(uint equipId)
		{
			if (!IsEquip(equipId))
			{
				return false;
			}
			SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(equipId);

			// True for POS_GOD and every higher position, which takes in POS_FASHION and POS_WING
			// as well as POS_GOD.
			return equipVo.pos >= POS_GOD;
		}

		//获取已装备物品的Vo
		public static SysEquipVo GetEquipVoById(uint Id)
		{
			
			// Matches the PGoods id field rather than goodsId, then loads the config row by that
			// entry's goodsId; returns null when nothing equipped matches.
			List<PGoods> sList = Singleton<RoleMode>.Instance.equipList;

			PGoods p;
			int len = sList.Count;
			for (int i = 0; i < len; ++i)
			{
		
				p = sList[i];
				if (p.id == Id)
				{
					return BaseDataMgr.instance.GetDataById<SysEquipVo>(p.goodsId);
				}
			}
			return null;
		}
		
		//通过goodsID 找到已装备的PGoods信息
		public static PGoods GetEquipPGoodsInfoByGoodsId(uint goodsId)
		{
			
			List<PGoods> sList = Singleton<RoleMode>.Instance.equipList;

			PGoods goodsPGoods = null;

			PGoods p;
	
			int len = sList.Count;
			for (int i = 0; i < len; ++i)
			{
			
				p = sList[i];
				// Stops at the first equipped entry with this config id, so when duplicates exist
				// the earliest in equipList wins; returns null if none match.
				if (p.goodsId == goodsId)
				{
					goodsPGoods = p;
					break;
				}
			}

			return goodsPGoods;
		}

		/** 根据物品或装备ID来获取它的颜色类型 */
		public static int[] GetGoodsOrEquipColorTypes(int goodsId)
		{
			
			// Looks in the item table first and only falls back to the equipment table on a miss;
			// the result is always three values, color then type then subtype.
			SysItemVo gVo = BaseDataMgr.instance.getGoodsVo((uint)goodsId);
			if (gVo == null)
			{
				SysEquipVo eVo = BaseDataMgr.instance.getEquipVo((uint)goodsId);
				if (eVo == null)
				{
					// Unknown ids report white quality with type and subtype 0.
					return new int[] { WHITE, 0, 0 };
				}
				else
				{
					return new int[] { eVo.color, eVo.type, eVo.subtype };
				}
			}
			else
			{
				return new int[] { gVo.color, gVo.type, gVo.subtype };
			}
		}

		/** 根据物品或装备Id来获取它的名称与颜色信息 */
		public static bool GetNameColor(uint goodsId, out string name, out Color color)
		{
	
			// Same item-then-equipment search order as GetGoodsOrEquipColorTypes; false with an
			// empty name and gray means neither table knows the id.
			SysItemVo gVo = BaseDataMgr.instance.getGoodsVo(goodsId);
			if (gVo == null)
			{
				SysEquipVo eVo = BaseDataMgr.instance.getEquipVo(goodsId);
				if (eVo == null)
				{
					name = string.Empty;
					color = Color.gray;
					return false;
				}
				else
				{
					name = eVo.name;
					// Takes the row's color as a quality from 1 to 7. ConvertColor does the same
					// mapping with a range check.
					color = QUALITY_COLOR_STYLE[eVo.color - 1];
					return true;
				}
			}
			else
			{
				name = gVo.name;
				color = QUALITY_COLOR_STYLE[gVo.color - 1];
				return true;
			}
		}

		public static Color GetColor(uint goodsId)
		{
	
			string name;
			Color color;
			// Gray is returned both for unknown ids and through GetNameColor's own fallback, so
			// callers cannot tell them apart here.
			if (GetNameColor(goodsId, out name, out color))
			{
				return color;
			}
			return Color.gray;
		}

		public static Color ConvertColor(int color)
		{
			// Range-checked mapping: color 3 gives index 2, BLUE_COLOR, while 0 or 8 give gray.
			if (color > 0 && color <= GoodsConst.QUALITY_COLOR_STYLE.Length)
				return GoodsConst.QUALITY_COLOR_STYLE[color - 1];
			else
				return Color.gray;
		}


		public static PGoods GetEquipPGoodsInfoById(uint id)
		{
	
			List<PGoods> sList = Singleton<RoleMode>.Instance.equipList;

			PGoods goodsPGoods = null;

			PGoods p;

			int len = sList.Count;
			for (int i = 0; i < len; ++i)
			{
	
				p = sList[i];
				// Matches on the per-entry id field, like GetEquipVoById, and returns the PGoods
				// itself; null when not equipped.
				if (p.id == id)
				{
					goodsPGoods = p;
					break;
				}
			}

			return goodsPGoods;

		}

		public static SysEquipVo GetEquipBuyPos(int pos)
		{
		
			List<PGoods> sList = Singleton<RoleMode>.Instance.equipList;
	
			int len = sList.Count;
			for (int i = 0; i < len; ++i)
			{
				
				PGoods p = sList[i];
				// Equipped entries with no equipment config row are skipped; the first entry whose
				// row has the requested pos is returned, else null.
				SysEquipVo equipBuyVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(p.goodsId);
				if (equipBuyVo == null)
				{
					continue;
				}
				if (equipBuyVo.pos == pos)
				{
					return equipBuyVo;
				}
			}
			return null;
		}


		public static SysSkillBaseVo GetFashionOrGodWeaponSkill(uint pos)
		{
		
			// Reads whatever is equipped at the given position and looks its goodsId up in the
			// closet table; any missing step returns null.
			PGoods equipGoods = Singleton<RoleMode>.Instance.getEquipByPos(pos);
			
			if (equipGoods == null)
			{
				return null;
			}
			
			SysClosetVo closetVo = BaseDataMgr.instance.GetDataById<SysClosetVo>(equipGoods.goodsId);
			
			if (closetVo == null)
			{
				return null;
			}

			// Skill strings of two characters or fewer count as no skill. Otherwise the first
			// parsed integer is taken as the skill id.
			if (closetVo.skill.Length > 2)
			{
				return BaseDataMgr.instance.GetDataById<SysSkillBaseVo>((uint)(StringUtils.GetStringToInt(closetVo.skill)[0]));
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// On a shortfall this opens the acquisition view for gold and runs the callback at once,
		/// before returning false. With enough gold nothing is shown and the callback is not
		/// called.
		/// </summary>
		public static bool isGoldEnough(int gold, ClickCallback callback = null)
		{
			if (gold > MeVo.instance.gold)
			{

				Singleton<GoodsGuideToGetView>.Instance.OpenTheView(GOLD_GOODS_ID);

				if (callback != null)
				{
					callback();
				}
				return false;
			}
			return true;
		}

		public static bool isDiamEnough(int diam, ClickCallback callback = null)
		{
			if (diam > MeVo.instance.diamond)
			{

				// Returns false right away while the alert is still open. The callback runs later,
				// and only if the first option is chosen, after the guide with id 41 is opened;
				// the other option does nothing.
				ConfirmMgr.Instance.ShowSelectOneAlert(
					LanguageManager.GetWord("GoodsConst_800"),
					"SELECT_ONE",
					delegate ()
				   {
					   Assets.Scripts.com.game.consts.UIGuideConst.openByUIGuideID(41);
					   if (callback != null)
					   {
						   callback();
					   }
				   }, LanguageManager.GetWord("GoodsConst_900"),
					delegate ()
					{

					}, LanguageManager.GetWord("GoodsConst_1000"));
				return false;

			}
			return true;
		}

		/// <summary>
		/// Without a PEquip the result is the base value scaled by the config color's effect
		/// percentage. With one, the equip's own color is used and the strengthening step is added
		/// first. Example: base 50, step 5, stren 10, effect 120 gives (50 + 50) * 1.2 = 120.
		/// </summary>
		public static int getEquipAdditionProperty(uint baseValue, SysEquipVo equipVo, PEquip equip)
		{
			if (equip == null)
			{
				SysColorVo colorVo1 = BaseDataMgr.instance.getColorVo((uint)equipVo.color);
				return (int)(baseValue * colorVo1.effect / 100.0f);
			}

			SysColorVo colorVo = BaseDataMgr.instance.getColorVo(equip.color);
			// The first number of stren_type picks which stat column supplies the per-level step,
			// read as that column's second number; any other type leaves the step at 0.
			int[] strenType = StringUtils.GetStringToInt(equipVo.stren_type);
			int strenVo = 0;
			if (strenType.Length > 0)
			{
				int strenTypeEnum = strenType[0];
				switch ((PropertyConst)strenTypeEnum)
				{
					case PropertyConst.att:
						int[] attBaseVal = StringUtils.GetStringToInt(equipVo.att);
						strenVo = attBaseVal[1];
						break;
					case PropertyConst.def:
						int[] defBaseVal = StringUtils.GetStringToInt(equipVo.def);
						strenVo = defBaseVal[1];
						break;
					case PropertyConst.hp:
						int[] hpBaseVal = StringUtils.GetStringToInt(equipVo.hp);
						strenVo = hpBaseVal[1];
						break;
				}
			}
			int value = (int)((baseValue + strenVo * equip.stren) * colorVo.effect / 100.0f);

			return value;


		}

		/// <summary>
		/// An expire value of 0 means the item never expires; otherwise it counts as expired only
		/// once server time is strictly past it.
		/// </summary>
		public static bool isExpire(PGoods goods)
		{
			if (goods.expire == 0)
			{
				return false;
			}
			return ServerTime.Instance.Timestamp > goods.expire;
		}

		public static double getEquipPower(SysEquipVo equipVo, PEquip equip)
		{
			// The strengthening bonus is worked out once and added in full to every stat whose
			// base, the first number of its column, is nonzero; zero stats stay zero.
			uint aditionValue = (uint)getEquipAdditionProperty(equipVo, equip);
			int[] attBaseVal = StringUtils.GetStringToInt(equipVo.att);
			int[] defBaseVal = StringUtils.GetStringToInt(equipVo.def);
			int[] hpBaseVal = StringUtils.GetStringToInt(equipVo.hp);
			int[] hitBaseVal = StringUtils.GetStringToInt(equipVo.hit);
			int[] dodgeBaseVal = StringUtils.GetStringToInt(equipVo.dodge);
			int[] flexBaseVal = StringUtils.GetStringToInt(equipVo.flex);
			int[] critBaseVal = StringUtils.GetStringToInt(equipVo.crit);
			
			int[] attGoldBaseVal = StringUtils.GetStringToInt(equipVo.att_gold);
			int[] attWoodBaseVal = StringUtils.GetStringToInt(equipVo.att_wood);
			int[] attWaterBaseVal = StringUtils.GetStringToInt(equipVo.att_water);
			int[] attFireBaseVal = StringUtils.GetStringToInt(equipVo.att_fire);
			int[] attEarthBaseVal = StringUtils.GetStringToInt(equipVo.att_earth);
			
			int[] defGoldBaseVal = StringUtils.GetStringToInt(equipVo.def_gold);
			int[] defWoodBaseVal = StringUtils.GetStringToInt(equipVo.def_wood);
			int[] defWaterBaseVal = StringUtils.GetStringToInt(equipVo.def_water);
			int[] defFireBaseVal = StringUtils.GetStringToInt(equipVo.def_fire);
			int[] defEarthBaseVal = StringUtils.GetStringToInt(equipVo.def_earth);
			int[] hurtReBaseVal = StringUtils.GetStringToInt(equipVo.hurt_re);
			
			// Empty columns parse to empty arrays and count as 0.
			uint attVal = Convert.ToUInt32(attBaseVal.Length>0 ? attBaseVal[0]:0);
			uint defVal = Convert.ToUInt32(defBaseVal.Length > 0 ? defBaseVal[0]:0);
			uint hpVal = Convert.ToUInt32(hpBaseVal.Length > 0 ? hpBaseVal[0]:0);
			uint hitVal = Convert.ToUInt32(hitBaseVal.Length > 0 ? hitBaseVal[0]:0);
			uint dodgeVal = Convert.ToUInt32(dodgeBaseVal.Length > 0 ? dodgeBaseVal[0]:0);
			uint flexVal = Convert.ToUInt32(flexBaseVal.Length > 0 ? flexBaseVal[0]:0);
			uint critVal = Convert.ToUInt32(critBaseVal.Length > 0 ? critBaseVal[0]:0);
			
			uint attGoldVal = Convert.ToUInt32(attGoldBaseVal.Length > 0 ? attGoldBaseVal[0]:0);
			uint attWoodVal = Convert.ToUInt32(attWoodBaseVal.Length > 0 ? attWoodBaseVal[0]:0);
			uint attWaterVal = Convert.ToUInt32(attWaterBaseVal.Length > 0 ? attWaterBaseVal[0]:0);
			uint attFireVal = Convert.ToUInt32(attFireBaseVal.Length > 0 ? attFireBaseVal[0]:0);
			uint attEarthVal = Convert.ToUInt32(attEarthBaseVal.Length > 0 ? attEarthBaseVal[0]:0);
			
			uint defGoldVal = Convert.ToUInt32(defGoldBaseVal.Length > 0 ? defGoldBaseVal[0]:0);
			uint defWoodVal = Convert.ToUInt32(defWoodBaseVal.Length > 0 ? defWoodBaseVal[0]:0);
			uint defWaterVal = Convert.ToUInt32(defWaterBaseVal.Length > 0 ? defWaterBaseVal[0]:0);
			uint defFireVal = Convert.ToUInt32(defFireBaseVal.Length > 0 ? defFireBaseVal[0]:0);
			uint defEarhtVal = Convert.ToUInt32(defEarthBaseVal.Length > 0 ? defEarthBaseVal[0]:0);
			uint hurtReVal = Convert.ToUInt32(hurtReBaseVal.Length > 0 ? hurtReBaseVal[0]:0);

			if (attVal != 0)
			{
				attVal = attVal + aditionValue;
			}

			if (defVal != 0)
			{
				defVal = defVal + aditionValue;
			}

			if (hpVal != 0)
			{
				hpVal = hpVal + aditionValue;
			}

			if (hitVal != 0)
			{
				hitVal = hitVal + aditionValue;
			}

			if (dodgeVal != 0)
			{
				dodgeVal = dodgeVal + aditionValue;
			}

			if (flexVal != 0)
			{
				flexVal = flexVal + aditionValue;
			}

			if (critVal != 0)
			{
				critVal = critVal + aditionValue;
			}

			if (attGoldVal != 0)
			{
				attGoldVal = attGoldVal + aditionValue;
			}

			if (attWoodVal != 0)
			{
				attWoodVal = attWoodVal + aditionValue;
			}

			if (attWaterVal != 0)
			{
				attWaterVal = attWaterVal + aditionValue;
			}

			if (attFireVal != 0)
			{
				attFireVal = attFireVal + aditionValue;
			}

			if (attEarthVal != 0)
			{
				attEarthVal = attEarthVal + aditionValue;
			}

			if (defGoldVal != 0)
			{
				defGoldVal = defGoldVal + aditionValue;
			}

			if (defWoodVal != 0)
			{
				defWoodVal = defWoodVal + aditionValue;
			}

			if (defWaterVal != 0)
			{
				defWaterVal = defWaterVal + aditionValue;
			}

			if (defFireVal != 0)
			{
				defFireVal = defFireVal + aditionValue;
			}

			if (defEarhtVal != 0)
			{
				defEarhtVal = defEarhtVal + aditionValue;
			}

			if (hurtReVal != 0)
			{
				hurtReVal = hurtReVal + aditionValue;
			}

			// Quality scaling applies only when the color row exists and its effect is above 100.
			// An effect of 100 or less, or no row, leaves the stats unscaled.
			int eff = 100;
			SysColorVo colorVo = BaseDataMgr.instance.getColorVo((uint)equipVo.color);
			if (colorVo != null)
			{
				eff = colorVo.effect;
			}

			if (eff > 100)
			{
				// Each stat is truncated to uint after scaling. Example: att 100 plus bonus 20 at
				// effect 150 gives 180.
				float effPer = eff / 100.0f;
				attVal = (uint)(attVal * effPer);
				defVal = (uint)(defVal * effPer);
				hpVal = (uint)(hpVal * effPer);
				hitVal = (uint)(hitVal * effPer);
				dodgeVal = (uint)(dodgeVal * effPer);
				flexVal = (uint)(flexVal * effPer);
				critVal = (uint)(critVal * effPer);
				attGoldVal = (uint)(attGoldVal * effPer);
				attWoodVal = (uint)(attWoodVal * effPer);
				attWaterVal = (uint)(attWaterVal * effPer);
				attFireVal = (uint)(attFireVal * effPer);
				attEarthVal = (uint)(attEarthVal * effPer);
				defGoldVal = (uint)(defGoldVal * effPer);
				defWoodVal = (uint)(defWoodVal * effPer);
				defWaterVal = (uint)(defWaterVal * effPer);
				defFireVal = (uint)(defFireVal * effPer);
				defEarhtVal = (uint)(defEarhtVal * effPer);
				hurtReVal = (uint)(hurtReVal * effPer);
			}

			// Elemental attack and defense values are computed above but do not enter this sum.
			// Example: att 180 and hp 1530 give 180 + 153 = 333.
			double fightPoint = attVal + defVal + 0.1 * hpVal + 0.63 * (hitVal + dodgeVal + flexVal) + 0.5 * critVal + 1.2 * hurtReVal;

			return System.Math.Round(fightPoint);
		}

		/** 计算符文提供的战力值 */
		public static double getEquipRuneFightpoint(List<uint> runeList)
		{
			// Each rune's attr parses to a property type followed by a value. Runes with the same
			// type are summed, so [att,30] and [att,20] give att 50.
			Dictionary<PropertyConst, int> propertyValues = new Dictionary<PropertyConst, int>();
			for (int i = 0; i < runeList.Count; i++)
			{
				SysItemVo itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(runeList[i]);
				int[] attrArray = StringUtils.GetArrayStringToInt(itemVo.attr);
				if (propertyValues.ContainsKey((PropertyConst)attrArray[0]))
				{
					propertyValues[(PropertyConst)attrArray[0]] = propertyValues[(PropertyConst)attrArray[0]] + attrArray[1];
				}
				else
				{
					propertyValues.Add((PropertyConst)attrArray[0], attrArray[1]);
				}
			}
			int attvalue = propertyValues.ContainsKey(PropertyConst.att) ? propertyValues[PropertyConst.att] : 0;
			int defvalue = propertyValues.ContainsKey(PropertyConst.def) ? propertyValues[PropertyConst.def] : 0;
			int hpvalue = propertyValues.ContainsKey(PropertyConst.hp) ? propertyValues[PropertyConst.hp] : 0;
			int hitvalue = propertyValues.ContainsKey(PropertyConst.hit) ? propertyValues[PropertyConst.hit] : 0;
			int dodgevalue = propertyValues.ContainsKey(PropertyConst.dodge) ? propertyValues[PropertyConst.dodge] : 0;
			int flexvalue = propertyValues.ContainsKey(PropertyConst.flex) ? propertyValues[PropertyConst.flex] : 0;
			int critvalue = propertyValues.ContainsKey(PropertyConst.crit) ? propertyValues[PropertyConst.crit] : 0;
			int resistdamback = propertyValues.ContainsKey(PropertyConst.hurt_re) ? propertyValues[PropertyConst.hurt_re] : 0;
			int resistdef = propertyValues.ContainsKey(PropertyConst.def_re) ? propertyValues[PropertyConst.def_re] : 0;
			int enhancedamback = propertyValues.ContainsKey(PropertyConst.hurt) ? propertyValues[PropertyConst.hurt] : 0;
			int goldattackvalue = propertyValues.ContainsKey(PropertyConst.att_gold) ? propertyValues[PropertyConst.att_gold] : 0;
			int woodattackvalue = propertyValues.ContainsKey(PropertyConst.att_wood) ? propertyValues[PropertyConst.att_wood] : 0;
			int waterattackvalue = propertyValues.ContainsKey(PropertyConst.att_water) ? propertyValues[PropertyConst.att_water] : 0;
			int fireattackvalue = propertyValues.ContainsKey(PropertyConst.att_fire) ? propertyValues[PropertyConst.att_fire] : 0;
			int earthattackvalue = propertyValues.ContainsKey(PropertyConst.att_earth) ? propertyValues[PropertyConst.att_earth] : 0;
			int golddefensevalue = propertyValues.ContainsKey(PropertyConst.def_gold) ? propertyValues[PropertyConst.def_gold] : 0;
			int wooddefensevalue = propertyValues.ContainsKey(PropertyConst.def_wood) ? propertyValues[PropertyConst.def_wood] : 0;
			int waterdefensevalue = propertyValues.ContainsKey(PropertyConst.def_water) ? propertyValues[PropertyConst.def_water] : 0;
			int firedefensevalue = propertyValues.ContainsKey(PropertyConst.def_fire) ? propertyValues[PropertyConst.def_fire] : 0;
			int earthdefensevalue = propertyValues.ContainsKey(PropertyConst.def_earth) ? propertyValues[PropertyConst.def_earth] : 0;
			int goldhurtvalue = propertyValues.ContainsKey(PropertyConst.hurt_ratio_gold) ? propertyValues[PropertyConst.hurt_ratio_gold] : 0;
			int woodhurtvalue = propertyValues.ContainsKey(PropertyConst.hurt_ratio_wood) ? propertyValues[PropertyConst.hurt_ratio_wood] : 0;
			int waterhurtvalue = propertyValues.ContainsKey(PropertyConst.hurt_ratio_water) ? propertyValues[PropertyConst.hurt_ratio_water] : 0;
			int firehurtvalue = propertyValues.ContainsKey(PropertyConst.hurt_ratio_fire) ? propertyValues[PropertyConst.hurt_ratio_fire] : 0;
			int earthhurtvalue = propertyValues.ContainsKey(PropertyConst.hurt_ratio_earth) ? propertyValues[PropertyConst.hurt_ratio_earth] : 0;

			// Weights here differ from getEquipPower: hp counts 0.04 rather than 0.1, and def_re
			// and hurt count 3 and 2.
			float originalvalue = attvalue + defvalue + 0.04f * hpvalue + 0.63f * (hitvalue + dodgevalue + flexvalue) + 0.5f * critvalue + 1.2f * resistdamback + 3 * resistdef + 2 * enhancedamback;
			float changevalue = 0;
			// Each elemental attack is scaled by a base multiplier, 2 for gold and 1 for the
			// others, plus its hurt ratio integer-divided by 10000. Example: att_gold 100 with
			// ratio 20000 gives 100 * (2 + 2) = 400.
			changevalue = (goldattackvalue * (2 + goldhurtvalue / 10000) + golddefensevalue + woodattackvalue * (1 + woodhurtvalue / 10000) + wooddefensevalue + waterattackvalue * (1 + waterhurtvalue / 10000) + waterdefensevalue + fireattackvalue * (1 + firehurtvalue / 10000) + firedefensevalue + earthattackvalue * (1 + earthhurtvalue / 10000) + earthdefensevalue);
			// The two parts are rounded separately and then summed; the uint result is returned as
			// a double.
			return (uint)(Mathf.RoundToInt(originalvalue) + Mathf.RoundToInt(changevalue));
		}

		/// <summary>
		/// 装备具体附加属性
		/// </summary>
		/// <param name="equipVo">装备的VO类</param>
		/// <param name="equip">装备通信的数据结构</param>
		/// <returns></returns>
		public static int getEquipAdditionProperty(SysEquipVo equipVo, PEquip equip)
		{
			// Returns only the strengthening part, with no base value. A null PEquip gives 0.
			// Example: step 5, stren 10, effect 150 gives 75.
			if (equip == null)
			{
				return 0;
			}
			SysColorVo colorVo = BaseDataMgr.instance.getColorVo(equip.color);
			// Same stat choice as the three-argument overload, reading the second number of the
			// att, def or hp column.
			int propertyType = StringUtils.GetStringToInt(equipVo.stren_type)[0];
			int strenVo=0;
			switch ((PropertyConst)propertyType)
			{
				case PropertyConst.att:
					int[] attBaseVal = StringUtils.GetStringToInt(equipVo.att);
					strenVo = attBaseVal[1];
					break;
				case PropertyConst.def:
					int[] defBaseVal = StringUtils.GetStringToInt(equipVo.def);
					strenVo = defBaseVal[1];
					break;
				case PropertyConst.hp:
					int[] hpBaseVal = StringUtils.GetStringToInt(equipVo.hp);
					strenVo = hpBaseVal[1];
					break;
			}
			int aditionValue = (int)((strenVo * equip.stren) * colorVo.effect / 100.0f);
			return aditionValue;
		}

		/// <summary>
		/// 计算时装在指定星级下的基础属性
		/// </summary>
		public static Dictionary<PropertyConst, int> GetFashionBaseAttrs(SysClosetVo closetVo, uint star = 1)
		{
		
			// Star 0 turns into index -1 and is clamped to 0. Stars above Fashion_Max_Star + 1 are
			// clamped to that index.
			int index = (int)star - 1;
			if (index < 0)
			{
				index = 0;
			}
			if (index > ClosetMode.Fashion_Max_Star)
			{
				index = ClosetMode.Fashion_Max_Star;
			}

			SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>((uint)closetVo.id);
			// Each column is only parsed when its string is longer than two characters, then read
			// at the star index; shorter strings give 0. Star 3 reads the third value.
			int hp = equipVo.hp.Length > 2 ? StringUtils.GetStringToInt(equipVo.hp)[index] : 0;
			int att = equipVo.att.Length > 2 ? StringUtils.GetStringToInt(equipVo.att)[index] : 0;
			int def = equipVo.def.Length > 2 ? StringUtils.GetStringToInt(equipVo.def)[index] : 0;
			int hit = equipVo.hit.Length > 2 ? StringUtils.GetStringToInt(equipVo.hit)[index] : 0;
			int dodge = equipVo.dodge.Length > 2 ? StringUtils.GetStringToInt(equipVo.dodge)[index] : 0;
			int flex = equipVo.flex.Length > 2 ? StringUtils.GetStringToInt(equipVo.flex)[index] : 0;
			int crit = equipVo.crit.Length > 2 ? StringUtils.GetStringToInt(equipVo.crit)[index] : 0;
			int hurtRe = equipVo.hurt_re.Length > 2 ? StringUtils.GetStringToInt(equipVo.hurt_re)[index] : 0;

			int attGold = equipVo.att_gold.Length > 2 ? StringUtils.GetStringToInt(equipVo.att_gold)[index] : 0;
			int attWood = equipVo.att_wood.Length > 2 ? StringUtils.GetStringToInt(equipVo.att_wood)[index] : 0;
			int attWater = equipVo.att_water.Length > 2 ? StringUtils.GetStringToInt(equipVo.att_water)[index] : 0;
			int attFire = equipVo.att_fire.Length > 2 ? StringUtils.GetStringToInt(equipVo.att_fire)[index] : 0;
			int attEarth = equipVo.att_earth.Length > 2 ? StringUtils.GetStringToInt(equipVo.att_earth)[index] : 0;

			int defGold = equipVo.def_gold.Length > 2 ? StringUtils.GetStringToInt(equipVo.def_gold)[index] : 0;
			int defWood = equipVo.def_wood.Length > 2 ? StringUtils.GetStringToInt(equipVo.def_wood)[index] : 0;
			int defWater = equipVo.def_water.Length > 2 ? StringUtils.GetStringToInt(equipVo.def_water)[index] : 0;
			int defFire = equipVo.def_fire.Length > 2 ? StringUtils.GetStringToInt(equipVo.def_fire)[index] : 0;
			int defEarth = equipVo.def_earth.Length > 2 ? StringUtils.GetStringToInt(equipVo.def_earth)[index] : 0;

			// The dictionary always holds all eighteen keys, even when their values are 0.
			Dictionary<PropertyConst, int> attrsDict = new Dictionary<PropertyConst, int>();

			attrsDict.Add(PropertyConst.hp, hp);
			attrsDict.Add(PropertyConst.att, att);
			attrsDict.Add(PropertyConst.def, def);
			attrsDict.Add(PropertyConst.hit, hit);
			attrsDict.Add(PropertyConst.dodge, dodge);
			attrsDict.Add(PropertyConst.flex, flex);
			attrsDict.Add(PropertyConst.crit, crit);
			attrsDict.Add(PropertyConst.hurt_re, hurtRe);

			attrsDict.Add(PropertyConst.att_gold, attGold);
			attrsDict.Add(PropertyConst.att_wood, attWood);
			attrsDict.Add(PropertyConst.att_water, attWater);
			attrsDict.Add(PropertyConst.att_fire, attFire);
			attrsDict.Add(PropertyConst.att_earth, attEarth);

			attrsDict.Add(PropertyConst.def_gold, defGold);
			attrsDict.Add(PropertyConst.def_wood, defWood);
			attrsDict.Add(PropertyConst.def_water, defWater);
			attrsDict.Add(PropertyConst.def_fire, defFire);
			attrsDict.Add(PropertyConst.def_earth, defEarth);

			return attrsDict;
		}

		/// <summary>
		/// 计算时装在指定星级下的属性值
		/// </summary>
		public static Dictionary<PropertyConst, int> GetFashionRealAttrs(SysClosetVo closetVo, uint star = 1, bool equiped = false)
		{
			// Equipped fashion returns the star's base values unchanged.
			Dictionary<PropertyConst, int> attrsDict = GetFashionBaseAttrs(closetVo, star);
			if (equiped)
			{
				//上阵
				return attrsDict;
			}
			else
			{
				// 未上阵时，按星级折算属性
				for (int i = 0; i < attrsDict.Count; i++)
				{
					// The index loop with ElementAt starts a fresh enumeration for each key, so
					// writing values back does not disturb an enumeration in progress.
					PropertyConst property = attrsDict.ElementAt(i).Key;
					// Unequipped values are scaled by a tenth per star. Example: star 3 with att
					// 200 gives round(200 * 0.3) = 60.
					attrsDict[property] = Mathf.RoundToInt(star * 0.1f * attrsDict[property]);
				}
				return attrsDict;
			}
		}

		public static uint getJobGoodWeapon(int job)
		{
			// Jobs 1 to 3 each map to a fixed equipment id; any other job gives 0.
			switch (job)
			{
				case 1:
					return 20000;
				case 2:
					return 20001;
				case 3:
					return 20002;
				default:
					return 0;
			}
		}

		public static uint getJobGoodWing(int job)
		{
			// Unlike the weapon and fashion lookups, unknown jobs fall back to a nonzero id here.
			switch (job)
			{
				case 1:
					return 50011;
				case 2:
					return 50013;
				case 3:
					return 50012;
				default:
					return 50009;
			}
		}

		public static uint getJobGoodFashion(int job)
		{
			// Jobs 1 to 3 map to consecutive ids; any other job gives 0.
			switch (job)
			{
				case 1:
					return 40001;
				case 2:
					return 40002;
				case 3:
					return 40003;
				default:
					return 0;
			}
		}
	}
}
