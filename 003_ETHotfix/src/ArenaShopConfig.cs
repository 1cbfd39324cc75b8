/*
 * Defines the arena shop table. ArenaShopConfigCategory extends PlayShopConfigCategory, loads from
 * the Shop folder and publishes itself as Instance after EndInit. Each ArenaShopConfig row reads
 * fifteen columns on first access: limits and sale counts, cost columns (CostItem, CostCount), one
 * reward typed by ETModel.ItemType, and display fields. Some members override PlayShopConfig while
 * others exist only on this type.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class ArenaShopConfigCategory : PlayShopConfigCategory
    {
        public static ArenaShopConfigCategory Instance;

        public override Type ConfigType => typeof(ArenaShopConfig);
        public override string ConfigFile => "Shop/ArenaShopConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ArenaShopConfig : PlayShopConfig
    {
        protected int m_Limit;
        protected int m_SaleCount;
        protected int m_Quality;
        protected int m_CostItem;
        protected int m_CostCount;
        /// <summary>
        /// The reward kind is stored as an enum, so code can branch on ETModel.ItemType rather than
        /// on a raw number.
        /// </summary>
        protected ETModel.ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        /// <summary>
        /// Icon is an int here, while ActivityWeeklyConfig stores Icon as a string; in this row it
        /// does not override the base type.
        /// </summary>
        protected int m_Icon;
        protected string m_Name;
        protected int m_Chapter;
        protected string m_Desc;
        protected int m_FlagType;
        protected Fix64 m_FlagValue;
        protected int m_Sort;

        /// <summary>
        /// Limit, SaleCount, Quality, CostItem, CostCount, Name and Sort override PlayShopConfig,
        /// so shop code can read them from the base type; BonusType1, BonusNum1, BonusId1, Icon,
        /// Chapter, Desc, FlagType and FlagValue need an ArenaShopConfig.
        /// </summary>
        public override int Limit { get { Initialize(); return m_Limit; } protected set { m_Limit = value; } }
        public override int SaleCount { get { Initialize(); return m_SaleCount; } protected set { m_SaleCount = value; } }
        public override int Quality { get { Initialize(); return m_Quality; } protected set { m_Quality = value; } }
        public override int CostItem { get { Initialize(); return m_CostItem; } protected set { m_CostItem = value; } }
        public override int CostCount { get { Initialize(); return m_CostCount; } protected set { m_CostCount = value; } }
        public ETModel.ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }
        public string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
        public int FlagType { get { Initialize(); return m_FlagType; } protected set { m_FlagType = value; } }
        public Fix64 FlagValue { get { Initialize(); return m_FlagValue; } protected set { m_FlagValue = value; } }
        public override int Sort { get { Initialize(); return m_Sort; } protected set { m_Sort = value; } }

        public ArenaShopConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            Limit = QueryInt("Limit");
            SaleCount = QueryInt("SaleCount");
            Quality = QueryInt("Quality");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            // QueryEnum<ETModel.ItemType> produces the enum directly, so no cast from int is
            // needed here.
            BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            Icon = QueryInt("Icon");
            Name = QueryString("Name");
            Chapter = QueryInt("Chapter");
            Desc = QueryString("Desc");
            FlagType = QueryInt("FlagType");
            // FlagValue is the only Fix64 column in this row; every other numeric column is an
            // int.
            FlagValue = QueryFix64("FlagValue");
            Sort = QueryInt("Sort");

            return base.Initialize();
        }
    }
}
