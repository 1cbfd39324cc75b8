/*
 * Loads the Shop/GloryJourneyShopConfig table, kept under Shop rather than GloryJourney, into
 * GloryJourneyShopConfig rows that extend PlayShopConfig. The category is published as the static
 * Instance after EndInit. Limit, SaleCount, Quality, CostItem, CostCount and Sort override base
 * members, while MLockType, MLockValue, the single reward slot and IsSelfPurchase exist only here.
 * Every getter calls Initialize first, which reads all twelve columns by name and returns the
 * inherited result.
 */
using Model;
using System;
using ETModel;

namespace ETHotfix
{
    //GloryJourney/GloryJourneyShopConfig
    [ETModel.Config]
    public class GloryJourneyShopConfigCategory : PlayShopConfigCategory
    {
        /// <summary>
        /// Set only after base.EndInit returns; null before.
        /// </summary>
        public static GloryJourneyShopConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GloryJourneyShopConfig); }
        }

        public override string ConfigFile
        {
            get { return "Shop/GloryJourneyShopConfig"; }
        }

        /// <summary>
        /// Base end-of-load runs before the static reference is updated.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 商城
    ///</summary>
    public class GloryJourneyShopConfig : PlayShopConfig
    {

        //限制次数
        protected int m_Limit;

        //限制次数
        protected int m_SaleCount;

        //勇士等级解锁类型 1 等级
        protected int m_MLockType;

        //达到等级解锁
        protected int m_MLockValue;

        //品质(1绿 2蓝 3紫 4粉 5橙 6红)
        protected int m_Quality;

        //消耗道具
        protected int m_CostItem;

        //消耗道具数量
        protected int m_CostCount;

        //道具类型1
        protected ItemType m_BonusType1;

        //道具数量1
        protected int m_BonusNum1;

        //道具id1
        protected int m_BonusId1;

        //填序号1~N
        protected int m_Sort;

        //是否自主选择
        protected bool m_IsSelfPurchase;



        /// <summary>  
        /// 限制次数
        /// </summary>  
        public override int Limit
        {

            // Limit and SaleCount share the same column note but are read from separate Limit and
            // SaleCount columns.
            get { Initialize(); return m_Limit; }
            protected set { m_Limit = value; }
        }

        /// <summary>  
        /// 限制次数
        /// </summary>  
        public override int SaleCount
        {

            get { Initialize(); return m_SaleCount; }
            protected set { m_SaleCount = value; }
        }

        /// <summary>  
        /// 勇士等级解锁类型 1 等级
        /// </summary>  
        public int MLockType
        {

            // The column note gives 1 as the value for a level-based lock; the value is stored as
            // given and not checked here.
            get { Initialize(); return m_MLockType; }
            protected set { m_MLockType = value; }
        }

        /// <summary>  
        /// 达到等级解锁
        /// </summary>  
        public int MLockValue
        {

            get { Initialize(); return m_MLockValue; }
            protected set { m_MLockValue = value; }
        }

        /// <summary>  
        /// 品质(1绿 2蓝 3紫 4粉 5橙 6红)
        /// </summary>  
        public override int Quality
        {

            // The note maps 1 to 6 to green, blue, purple, pink, orange and red; the int is stored
            // without range checking.
            get { Initialize(); return m_Quality; }
            protected set { m_Quality = value; }
        }

        /// <summary>  
        /// 消耗道具
        /// </summary>  
        public override int CostItem
        {

            get { Initialize(); return m_CostItem; }
            protected set { m_CostItem = value; }
        }

        /// <summary>  
        /// 消耗道具数量
        /// </summary>  
        public override int CostCount
        {

            get { Initialize(); return m_CostCount; }
            protected set { m_CostCount = value; }
        }

        /// <summary>  
        /// 道具类型1
        /// </summary>  
        public ItemType BonusType1
        {

            get { Initialize(); return m_BonusType1; }
            protected set { m_BonusType1 = value; }
        }

        /// <summary>  
        /// 道具数量1
        /// </summary>  
        public int BonusNum1
        {

            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }

        /// <summary>  
        /// 道具id1
        /// </summary>  
        public int BonusId1
        {

            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }

        /// <summary>  
        /// 填序号1~N
        /// </summary>  
        public override int Sort
        {

            get { Initialize(); return m_Sort; }
            protected set { m_Sort = value; }
        }

        /// <summary>  
        /// 是否自主选择
        /// </summary>  
        public bool IsSelfPurchase
        {

            get { Initialize(); return m_IsSelfPurchase; }
            protected set { m_IsSelfPurchase = value; }
        }



        /// <summary>
        /// Sets m_HasBonus to true for shop rows.
        /// </summary>
        public GloryJourneyShopConfig()
        {
            m_HasBonus = true;
        }



        public override bool Initialize()
        {
            // Returns false and skips every query once m_Initialized is true; the flag is read
            // here but not assigned.
            if (m_Initialized) return false;


            // Values are stored through protected setters that do not call Initialize, so this
            // fill cannot recurse via the getters.
            Limit = QueryInt("Limit");


            SaleCount = QueryInt("SaleCount");


            MLockType = QueryInt("MLockType");


            MLockValue = QueryInt("MLockValue");

            Quality = QueryInt("Quality");


            CostItem = QueryInt("CostItem");


            CostCount = QueryInt("CostCount");


            // The one reward slot reads type, count and id in that order, each by its own column
            // name.
            BonusType1 = QueryEnum<ItemType>("BonusType1");


            BonusNum1 = QueryInt("BonusNum1");


            BonusId1 = QueryInt("BonusId1");


            Sort = QueryInt("Sort");


            // The only boolean column, read with QueryBoolean.
            IsSelfPurchase = QueryBoolean("IsSelfPurchase");



            return base.Initialize();
        }
    }
}
