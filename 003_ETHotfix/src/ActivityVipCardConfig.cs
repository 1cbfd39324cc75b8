/*
 * Declares a card activity table and its row type. ActivityVipCardConfigCategory names the row
 * type and resource path, and publishes itself through the static Instance once base.EndInit has
 * run. Each ActivityVipCardConfig row reads its columns lazily: the first getter call runs
 * Initialize, which fills every field through the Query helpers and then defers to
 * ActivityConfig.Initialize. Up to three bonus id and count pairs are held as separate properties.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// Tagged for the ClientH, GameServer and Robot app types together.
    /// </summary>
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class ActivityVipCardConfigCategory : ActivityConfigCategory
    {
        public static ActivityVipCardConfigCategory Instance;

        public override Type ConfigType => typeof(ActivityVipCardConfig);
        public override string ConfigFile => "Activity/ActivityVipCardConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Instance stays null until this line, so reading it before EndInit finishes yields
            // null; assigning it after base.EndInit means a failure there leaves it unset.
            Instance = this;
        }
    }

    public class ActivityVipCardConfig : ActivityConfig
    {
        /// <summary>
        /// Named card kinds with the values 1 and 2; this class only declares them.
        /// </summary>
        public const int MonthCard = 1;
        public const int SeasonCard = 2;

        protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected string m_Product;
        protected string m_Name;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ActivityVipCardConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Returns false when already initialized; otherwise the result is whatever
            // ActivityConfig.Initialize returns after the reads below.
            if (m_Initialized == true)
                return false;

            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Product = QueryString("Product");
            Name = QueryString("Name");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            return base.Initialize();
        }
    }
}
