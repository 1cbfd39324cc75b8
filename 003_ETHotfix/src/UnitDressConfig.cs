/*
 * Holds one row of the unit dress (skin) table: the unit it belongs to, its save key, Index,
 * quality, price, race, UI order, the item it converts into when obtained again, and up to four
 * attribute bonuses for owning it and four for wearing it. Each public getter calls Initialize
 * before returning its field, so the first property read pulls every column through the base
 * Query* readers and later reads take the early return. Initialize writes through the protected
 * setters, which touch only the backing fields, so loading never re-enters Initialize. GetWearAdd
 * and GetHaveAdd turn the four key/value slot pairs into dictionaries for callers.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Each column has a protected backing field and a public property, and only the getters
    /// trigger loading. Code inside the class that reads an m_ field directly before Initialize has
    /// run sees the type's default value: 0, false or null.
    /// </summary>
    public class UnitDressConfig : IConfig
    {
        /// <summary>
        /// 存档key
        /// </summary>
        protected int m_SaveKey;
        /// <summary>
        /// 限时（Ture：不增加外观相对应的属性）
        /// </summary>
        protected bool m_Limit;
        /// <summary>
        /// 英雄ID
        /// </summary>
        protected int m_UnitID;
        /// <summary>
        /// 外观ID
        /// </summary>
        protected int m_Index;
        /// <summary>
        /// 外观品质品质
        /// </summary>
        protected int m_Quality;
        /// <summary>
        /// 重复获取转换道具ID
        /// </summary>
        protected int m_ConvItem;
        /// <summary>
        /// 重复获取转换道具数量
        /// </summary>
        protected int m_ConvNum;
        /// <summary>
        /// 获取直接增加属性Key1
        /// </summary>
        protected string m_GetAttr1;
        /// <summary>
        /// 获取直接增加属性值1
        /// </summary>
        protected float m_GetAttrValue1;
        /// <summary>
        /// 获取直接增加属性Key2
        /// </summary>
        protected string m_GetAttr2;
        /// <summary>
        /// 获取直接增加属性值2
        /// </summary>
        protected float m_GetAttrValue2;
        /// <summary>
        /// 获取直接增加属性Key3
        /// </summary>
        protected string m_GetAttr3;
        /// <summary>
        /// 获取直接增加属性值3
        /// </summary>
        protected float m_GetAttrValue3;
        /// <summary>
        /// 获取直接增加属性Key4
        /// </summary>
        protected string m_GetAttr4;
        /// <summary>
        /// 获取直接增加属性值4
        /// </summary>
        protected float m_GetAttrValue4;
        /// <summary>
        /// 装备属性Key1
        /// </summary>
        protected string m_WearAttr1;
        /// <summary>
        /// 装备属性值1
        /// </summary>
        protected float m_WearAttrValue1;
        /// <summary>
        /// 装备属性Key2
        /// </summary>
        protected string m_WearAttr2;
        /// <summary>
        /// 装备属性值2
        /// </summary>
        protected float m_WearAttrValue2;
        /// <summary>
        /// 装备属性Key3
        /// </summary>
        protected string m_WearAttr3;
        /// <summary>
        /// 装备属性值3
        /// </summary>
        protected float m_WearAttrValue3;
        /// <summary>
        /// 装备属性Key4
        /// </summary>
        protected string m_WearAttr4;
        /// <summary>
        /// 装备属性值4
        /// </summary>
        protected float m_WearAttrValue4;
        /// <summary>
        /// 出售价格最大5000
        /// </summary>
        protected int m_Price;


        /// <summary>
        /// Read from the Race column. The category's GetShopConfig compares it with the requested
        /// race, except when the request is 0, which accepts every race.
        /// </summary>
        protected int m_Race;
        /// <summary>
        /// 界面开启编号
        /// </summary>
        protected int m_UiSort;

        /// <summary>
        /// Builds worn-attribute bonuses from the four WearAttr/WearAttrValue slots, keyed by
        /// attribute name. A slot is skipped only when its key is null, so a present key with value
        /// 0 still adds an entry. Reading WearAttr1 triggers Initialize, so the row is loaded
        /// before any slot is checked.
        /// </summary>
        public Dictionary<string, float> GetWearAdd()
        {
            // A new dictionary is made on each call, so callers may change it without affecting
            // this config or later calls.
            Dictionary<string, float> dic = new Dictionary<string, float>();
            if (WearAttr1!=null)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so the four WearAttr
                // slots must name different attributes. For example, if WearAttr1 and WearAttr3
                // hold the same name, the call throws at the third slot.
                dic.Add(WearAttr1, WearAttrValue1);
            }
            if (WearAttr2 != null)
            {
                dic.Add(WearAttr2, WearAttrValue2);
            }
            if (WearAttr3 != null)
            {
                dic.Add(WearAttr3, WearAttrValue3);
            }
            if (WearAttr4 != null)
            {
                dic.Add(WearAttr4, WearAttrValue4);
            }
            // A row whose four keys are all null gives an empty dictionary, not null.
            return dic;
        }

        /// <summary>
        /// Built the same way as GetWearAdd, but over the four GetAttr/GetAttrValue slots, the
        /// bonuses tied to having the dress. Null keys are skipped, and a name repeated across
        /// slots makes Add throw.
        /// </summary>
        public Dictionary<string, float> GetHaveAdd()
        {
            Dictionary<string, float> dic = new Dictionary<string, float>();
            if (GetAttr1 != null)
            {
                dic.Add(GetAttr1, GetAttrValue1);
            }
            if (GetAttr2 != null)
            {
                dic.Add(GetAttr2, GetAttrValue2);
            }
            if (GetAttr3 != null)
            {
                dic.Add(GetAttr3, GetAttrValue3);
            }
            if (GetAttr4 != null)
            {
                dic.Add(GetAttr4, GetAttrValue4);
            }
            return dic;
        }
        /// <summary>
        /// 存档key
        /// </summary>
        public int SaveKey
        {
            // Every getter follows this pattern: call Initialize, which returns early after the
            // first load, then return the backing field. Properties can therefore be read in any
            // order without a separate load step.
            get
            {
                Initialize();
                return m_SaveKey;
            }
            // Setters are protected and only write the field. Initialize assigns through them, and
            // since they never call Initialize themselves, loading cannot recurse.
            protected set
            {
                m_SaveKey = value;
            }
        }
        /// <summary>
        /// 限时（Ture：不增加外观相对应的属性）
        /// </summary>
        public bool Limit
        {
            get
            {
                Initialize();
                return m_Limit;
            }
            protected set
            {
                m_Limit = value;
            }
        }
        /// <summary>
        /// 英雄ID
        /// </summary>
        public int UnitID
        {
            get
            {
                Initialize();
                return m_UnitID;
            }
            protected set
            {
                m_UnitID = value;
            }
        }
        /// <summary>
        /// 外观ID
        /// </summary>
        public int Index
        {
            get
            {
                Initialize();
                return m_Index;
            }
            protected set
            {
                m_Index = value;
            }
        }
        /// <summary>
        /// 外观品质品质
        /// </summary>
        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }
        /// <summary>
        /// 重复获取转换道具ID
        /// </summary>
        public int ConvItem
        {
            get
            {
                Initialize();
                return m_ConvItem;
            }
            protected set
            {
                m_ConvItem = value;
            }
        }
        /// <summary>
        /// 重复获取转换道具数量
        /// </summary>
        public int ConvNum
        {
            get
            {
                Initialize();
                return m_ConvNum;
            }
            protected set
            {
                m_ConvNum = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性Key1
        /// </summary>
        public string GetAttr1
        {
            get
            {
                Initialize();
                return m_GetAttr1;
            }
            protected set
            {
                m_GetAttr1 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性值1
        /// </summary>
        public float GetAttrValue1
        {
            get
            {
                Initialize();
                return m_GetAttrValue1;
            }
            protected set
            {
                m_GetAttrValue1 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性Key2
        /// </summary>
        public string GetAttr2
        {
            get
            {
                Initialize();
                return m_GetAttr2;
            }
            protected set
            {
                m_GetAttr2 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性值2
        /// </summary>
        public float GetAttrValue2
        {
            get
            {
                Initialize();
                return m_GetAttrValue2;
            }
            protected set
            {
                m_GetAttrValue2 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性Key3
        /// </summary>
        public string GetAttr3
        {
            get
            {
                Initialize();
                return m_GetAttr3;
            }
            protected set
            {
                m_GetAttr3 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性值3
        /// </summary>
        public float GetAttrValue3
        {
            get
            {
                Initialize();
                return m_GetAttrValue3;
            }
            protected set
            {
                m_GetAttrValue3 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性Key4
        /// </summary>
        public string GetAttr4
        {
            get
            {
                Initialize();
                return m_GetAttr4;
            }
            protected set
            {
                m_GetAttr4 = value;
            }
        }
        /// <summary>
        /// 获取直接增加属性值4
        /// </summary>
        public float GetAttrValue4
        {
            get
            {
                Initialize();
                return m_GetAttrValue4;
            }
            protected set
            {
                m_GetAttrValue4 = value;
            }
        }
        /// <summary>
        /// 装备属性Key1
        /// </summary>
        public string WearAttr1
        {
            get
            {
                Initialize();
                return m_WearAttr1;
            }
            protected set
            {
                m_WearAttr1 = value;
            }
        }
        /// <summary>
        /// 装备属性值1
        /// </summary>
        public float WearAttrValue1
        {
            get
            {
                Initialize();
                return m_WearAttrValue1;
            }
            protected set
            {
                m_WearAttrValue1 = value;
            }
        }
        /// <summary>
        /// 装备属性Key2
        /// </summary>
        public string WearAttr2
        {
            get
            {
                Initialize();
                return m_WearAttr2;
            }
            protected set
            {
                m_WearAttr2 = value;
            }
        }
        /// <summary>
        /// 装备属性值2
        /// </summary>
        public float WearAttrValue2
        {
            get
            {
                Initialize();
                return m_WearAttrValue2;
            }
            protected set
            {
                m_WearAttrValue2 = value;
            }
        }
        /// <summary>
        /// 装备属性Key3
        /// </summary>
        public string WearAttr3
        {
            get
            {
                Initialize();
                return m_WearAttr3;
            }
            protected set
            {
                m_WearAttr3 = value;
            }
        }
        /// <summary>
        /// 装备属性值3
        /// </summary>
        public float WearAttrValue3
        {
            get
            {
                Initialize();
                return m_WearAttrValue3;
            }
            protected set
            {
                m_WearAttrValue3 = value;
            }
        }
        /// <summary>
        /// 装备属性Key4
        /// </summary>
        public string WearAttr4
        {
            get
            {
                Initialize();
                return m_WearAttr4;
            }
            protected set
            {
                m_WearAttr4 = value;
            }
        }
        /// <summary>
        /// 装备属性值4
        /// </summary>
        public float WearAttrValue4
        {
            get
            {
                Initialize();
                return m_WearAttrValue4;
            }
            protected set
            {
                m_WearAttrValue4 = value;
            }
        }
        /// <summary>
        /// 出售价格最大5000
        /// </summary>
        public int Price
        {
            // The category lists a dress in the shop only when this value is above 0.
            get
            {
                Initialize();
                return m_Price;
            }
            protected set
            {
                m_Price = value;
            }
        }
        public int Race {
            get {
                Initialize();
                return m_Race;
            }
            protected set {
                m_Race = value;
            }
        }

        /// <summary>
        /// GetShopConfig uses this together with Quality to build the sort key for the shop list.
        /// </summary>
        public int UiSort
        {
            get
            {
                Initialize();
                return m_UiSort;
            }
            protected set
            {
                m_UiSort = value;
            }
        }

        /// <summary>
        /// Clears the base m_HasBonus flag for dress rows. The columns are not read until the first
        /// property access runs Initialize.
        /// </summary>
        public UnitDressConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Loads each column by name through the base Query* readers, where the strings are the
        /// column names being read. It then returns whatever base.Initialize returns. A new column
        /// needs a field, a property and one line here.
        /// </summary>
        public override bool Initialize()
        {
            // Once m_Initialized is set, every later call returns false at once without
            // re-reading, including the call in each getter.
            if (m_Initialized)
                return false;

            // Each assignment goes to a setter, not a getter, so no getter runs during loading and
            // Initialize is not re-entered.
            SaveKey = QueryInt("SaveKey");
            // QueryBoolean reads the one bool column; the int, string and float columns below use
            // the matching readers.
            Limit = QueryBoolean("Limit");
            UnitID = QueryInt("UnitID");
            Index = QueryInt("Index");
            Quality = QueryInt("Quality");
            ConvItem = QueryInt("ConvItem");
            ConvNum = QueryInt("ConvNum");
            GetAttr1 = QueryString("GetAttr1");
            GetAttrValue1 = QueryFloat("GetAttrValue1");
            GetAttr2 = QueryString("GetAttr2");
            GetAttrValue2 = QueryFloat("GetAttrValue2");
            GetAttr3 = QueryString("GetAttr3");
            GetAttrValue3 = QueryFloat("GetAttrValue3");
            GetAttr4 = QueryString("GetAttr4");
            GetAttrValue4 = QueryFloat("GetAttrValue4");
            WearAttr1 = QueryString("WearAttr1");
            WearAttrValue1 = QueryFloat("WearAttrValue1");
            WearAttr2 = QueryString("WearAttr2");
            WearAttrValue2 = QueryFloat("WearAttrValue2");
            WearAttr3 = QueryString("WearAttr3");
            WearAttrValue3 = QueryFloat("WearAttrValue3");
            WearAttr4 = QueryString("WearAttr4");
            WearAttrValue4 = QueryFloat("WearAttrValue4");
            Price = QueryInt("Price");
            Race = QueryInt("Race");
            UiSort = QueryInt("UiSort");
            // The base call runs last, after all fields are set.
            return base.Initialize();
        }
    }
}
