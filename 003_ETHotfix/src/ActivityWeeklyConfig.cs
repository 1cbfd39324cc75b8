/*
 * Describes the weekly activity table, the widest row type among the activity tables here. The
 * category resolves rows to ActivityWeeklyConfig, loads them from the Activity folder and exposes
 * itself as Instance once EndInit completes. Each row reads eighteen columns on first access,
 * mixing ints and strings, and exposes most of them as overrides of ActivityConfig so generic
 * activity code can read Sort, UnlockType, Price and the rest without knowing the concrete type.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class ActivityWeeklyConfigCategory : ActivityConfigCategory
    {
        public static ActivityWeeklyConfigCategory Instance;

        public override Type ConfigType => typeof(ActivityWeeklyConfig);
        public override string ConfigFile => "Activity/ActivityWeeklyConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Set after base.EndInit so Instance is not seen pointing at a category whose base
            // setup has not run.
            Instance = this;
        }
    }

    public class ActivityWeeklyConfig : ActivityConfig
    {
        protected int m_Sort;
        protected int m_No;
        protected int m_Cond;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected string m_Product;
        protected int m_Price;
        protected int m_Worth;
        protected string m_Tips;
        protected string m_Name;
        protected string m_Icon;
        protected int m_UnitUpPackType;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Every getter triggers Initialize, so reading Price before Sort still loads all eighteen
        /// columns in one pass.
        /// </summary>
        public override int Sort { get { Initialize(); return m_Sort; } protected set { m_Sort = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override int UnlockType { get { Initialize(); return m_UnlockType; } protected set { m_UnlockType = value; } }
        public override int UnlockValue { get { Initialize(); return m_UnlockValue; } protected set { m_UnlockValue = value; } }
        public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
        public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
        public override int Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
        public override string Tips { get { Initialize(); return m_Tips; } protected set { m_Tips = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        /// <summary>
        /// Only UnitUpPackType and the bonus pairs are declared here rather than overriding
        /// ActivityConfig; reaching them requires an ActivityWeeklyConfig reference.
        /// </summary>
        public int UnitUpPackType { get { Initialize(); return m_UnitUpPackType; } protected set { m_UnitUpPackType = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ActivityWeeklyConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // The guard returns false without touching any field, so once m_Initialized is true
            // each getter call costs one flag check.
            if (m_Initialized == true)
                return false;

            Sort = QueryInt("Sort");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            UnlockType = QueryInt("UnlockType");
            UnlockValue = QueryInt("UnlockValue");
            // Product, Tips, Name and Icon are read as strings, while Price and Worth are ints and
            // so cannot hold fractional values.
            Product = QueryString("Product");
            Price = QueryInt("Price");
            Worth = QueryInt("Worth");
            Tips = QueryString("Tips");
            Name = QueryString("Name");
            Icon = QueryString("Icon");
            UnitUpPackType = QueryInt("UnitUpPackType");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            // Reaching this line means the columns were just read; the method's result on this
            // path comes from ActivityConfig.Initialize.
            return base.Initialize();
        }
    }
}
