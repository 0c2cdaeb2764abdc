using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using com.game.data;

namespace com.game.manager
{
    /// <summary>
    /// The config tables. Each Sys*Vo type is one table, read on first use from Data/{type name}.xml:
    /// one row element a record, its attributes named after the vo's public fields, keyed by "id".
    /// </summary>
    public class BaseDataMgr
    {
        public static readonly BaseDataMgr instance = new BaseDataMgr();

        private readonly Dictionary<string, Dictionary<uint, object>> tables = new Dictionary<string, Dictionary<uint, object>>();

        /// <summary>The row of table T with that id, or null.</summary>
        public T GetDataById<T>(uint id) where T : class
        {
            object row;
            GetDicByType<T>().TryGetValue(id, out row);
            return row as T;
        }

        /// <summary>Every row of table T by id, in file order.</summary>
        public Dictionary<uint, object> GetDicByType<T>()
        {
            Dictionary<uint, object> table;
            string name = typeof(T).Name;
            if (!tables.TryGetValue(name, out table))
            {
                table = Load(typeof(T));
                tables[name] = table;
            }
            return table;
        }

        public SysMapVo GetMapVo(uint id)
        {
            return GetDataById<SysMapVo>(id);
        }

        public SysNpcVo GetNpcVoById(uint id)
        {
            return GetDataById<SysNpcVo>(id);
        }

        public SysItemVo getGoodsVo(uint id) { return GetDataById<SysItemVo>(id); }
        public SysEquipVo getEquipVo(uint id) { return GetDataById<SysEquipVo>(id); }
        /// <summary>The quality tier row of color (1 white .. 7 dark gold); int too, for color + 1.</summary>
        public SysColorVo getColorVo(uint color) { return GetDataById<SysColorVo>(color); }
        public SysColorVo getColorVo(int color) { return GetDataById<SysColorVo>((uint)color); }
        public SysSkillBaseVo GetSysSkillBaseVo(uint id) { return GetDataById<SysSkillBaseVo>(id); }
        public SysTrumpVo GetSysTrump(uint id) { return GetDataById<SysTrumpVo>(id); }

        public SysSkillActionVo GetSysSkillActionVo(uint skillGroup) { return GetDataById<SysSkillActionVo>(skillGroup); }

        /// <summary>Level lvl of buff id, or null (a buff's levels are rows with the same id).</summary>
        public SysBuffVo GetSysBuffVo(uint id, uint lvl)
        {
            foreach (object row in GetDicByType<SysBuffVo>().Values)
            {
                SysBuffVo vo = (SysBuffVo)row;
                if (vo.id == id && vo.lvl == lvl)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>The row with that id of table typeName, which is T's table.</summary>
        public T GetDataByTypeAndId<T>(string typeName, uint id) where T : class { return typeName == typeof(T).Name ? GetDataById<T>(id) : null; }

        /// <summary>The awaken level lvl of wing wingId, or null.</summary>
        public SysWingAwakeVo GetWingAwakenVo(uint wingId, byte lvl)
        {
            foreach (object row in GetDicByType<SysWingAwakeVo>().Values)
            {
                SysWingAwakeVo vo = (SysWingAwakeVo)row;
                if (vo.wing_id == wingId && vo.lv == lvl)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// What pieces combine into: for each goods whose formula is "[material, count]", the
        /// material's id gives that goods' id.
        /// </summary>
        public Dictionary<uint, uint> getCompositeRelations()
        {
            Dictionary<uint, uint> relations = new Dictionary<uint, uint>();
            foreach (object row in GetDicByType<SysItemVo>().Values)
            {
                SysItemVo vo = (SysItemVo)row;
                int[] formula = com.game.utils.StringUtils.GetArrayStringToInt(vo.formula);
                if (formula.Length >= 2)
                {
                    relations[(uint)formula[0]] = (uint)vo.id;
                }
            }
            return relations;
        }

        /// <summary>Table type by id; rows, when given, gets every row in file order (ids may repeat).</summary>
        private static Dictionary<uint, object> Load(Type type, List<object> rows = null)
        {
            Dictionary<uint, object> table = new Dictionary<uint, object>();
            string file = Path.Combine(AppContext.BaseDirectory, "Data", type.Name + ".xml");
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                object row = Activator.CreateInstance(type);
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    FieldInfo field = type.GetField(attribute.Name);
                    if (field == null)
                    {
                        throw new InvalidDataException(file + ": " + type.Name + " has no field " + attribute.Name);
                    }
                    field.SetValue(row, Convert.ChangeType(attribute.Value, field.FieldType, CultureInfo.InvariantCulture));
                }
                table[uint.Parse(element.GetAttribute("id"))] = row;
                if (rows != null)
                {
                    rows.Add(row);
                }
            }
            return table;
        }

        /// <summary>Every TianGong suit, in a new list.</summary>
        public List<SysTianGongSuitVo> GetTianGongSuitList()
        {
            return GetDataListByType<SysTianGongSuitVo>();
        }

        public SysDungeonTree GetSysDungeonTree(uint id) { return GetDataById<SysDungeonTree>(id); }
        public SysMonsterVo getSysMonsterVo(uint id) { return GetDataById<SysMonsterVo>(id); }

        /// <summary>Every row of table T, in file order.</summary>
        public List<T> GetDataListByType<T>()
        {
            List<T> list = new List<T>();
            foreach (object row in GetDicByType<T>().Values)
            {
                list.Add((T)row);
            }
            return list;
        }

        public SysVipInfoVo GetVIPInfoVo(uint lvl) { return GetDataById<SysVipInfoVo>(lvl); }

        private List<SysGiftVo> giftPacks;

        /// <summary>Every gift of table SysGiftVo, in file order (the rows of one gift share its id).</summary>
        public List<SysGiftVo> GetGiftPackList()
        {
            if (giftPacks == null)
            {
                List<object> rows = new List<object>();
                Load(typeof(SysGiftVo), rows);
                giftPacks = rows.ConvertAll(row => (SysGiftVo)row);
            }
            return giftPacks;
        }
    }
}
