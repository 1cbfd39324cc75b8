/*
 * Maps the OnlineRewardConfig table to rows holding a Time value and one bonus id and count pair,
 * loaded lazily on first property read. The table is registered through a category that exposes
 * itself as Instance once EndInit has run.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class OnlineRewardConfigCategory : ACategory<OnlineRewardConfig>
    {
        public static OnlineRewardConfigCategory Instance;

        public override Type ConfigType => typeof(OnlineRewardConfig);

        public override string ConfigFile => "OnlineRewardConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class OnlineRewardConfig : IConfig
    {
        protected int m_Time;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        public int Time
        {
            get
            {
                Initialize();
                return m_Time;
            }
            protected set
            {
                m_Time = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        /// <summary>
        /// m_HasBonus is true here, in line with the BonusId1 and BonusNum1 columns.
        /// </summary>
        public OnlineRewardConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Once m_Initialized is set this returns false with no reads. Otherwise Time and the bonus
        /// pair are read as ints through the setters and the base result is returned.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Time = this.QueryInt("Time");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            return base.Initialize();
        }
    }
}
