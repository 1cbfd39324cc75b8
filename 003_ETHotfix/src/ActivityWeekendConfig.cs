/*
 * Defines the weekend activity table and its rows. The category publishes itself as Instance after
 * base.EndInit, and each row fills its fields on first getter access through Initialize. Unlike
 * the weekly table, these rows carry no Loops, Sort or price columns, only No, Cond, Name and two
 * bonus id and count pairs.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class ActivityWeekendConfigCategory : ActivityConfigCategory
    {
        public static ActivityWeekendConfigCategory Instance;

        public override Type ConfigType => typeof(ActivityWeekendConfig);
        public override string ConfigFile => "Activity/ActivityWeekendConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ActivityWeekendConfig : ActivityConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected string m_Name;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;

        /// <summary>
        /// No, Cond and Name override ActivityConfig members, so code holding the base type sees
        /// them; the bonus pairs below need the concrete type.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public ActivityWeekendConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            // Column keys are literal strings, so renaming a property leaves the column it reads
            // unchanged.
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Name = QueryString("Name");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");

            return base.Initialize();
        }
    }
}
