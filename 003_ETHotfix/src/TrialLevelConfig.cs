/*
 * Holds one trial row tied to a power band. MinPower and MaxPower are longs read with QueryLong;
 * the rest are int levels, counts, qualities and percentages read with QueryInt. Every getter
 * calls Initialize, which reads all eighteen columns once and then hands off to the base
 * Initialize; after that the getters just return the stored values. TrialLevelConfigCategory picks
 * a row by comparing a power value with MaxPower.
 */
using ETModel;

namespace ETHotfix
{
    public class TrialLevelConfig : IConfig
    {
        /// <summary>
        /// The power bounds are longs, matching the long power passed to
        /// TrialLevelConfigCategory.GetConfig. That method reads only MaxPower, as an exclusive
        /// upper bound; MinPower is not consulted there.
        /// </summary>
        protected long m_MinPower;
        protected long m_MaxPower;
        /// <summary>
        /// Level, count, quality and percentage fields are stored exactly as read, with no range
        /// check.
        /// </summary>
        protected int m_CastleLv;
        /// <summary>
        /// Guard and Charger each come as a level, count and quality group.
        /// </summary>
        protected int m_GuardLv;
        protected int m_GuardNum;
        protected int m_GuardQuality;
        protected int m_ChargerLv;
        protected int m_ChargerNum;
        protected int m_ChargerQuality;
        /// <summary>
        /// Three more quality values, one each for Army, Turret and Armor.
        /// </summary>
        protected int m_ArmyQuality;
        protected int m_TurretQuality;
        protected int m_ArmorQuality;
        protected int m_HolyItemLv;
        /// <summary>
        /// Five percentages stored as whole ints; nothing here scales or clamps them.
        /// </summary>
        protected int m_HpPercent;
        protected int m_AtnPercent;
        protected int m_IntPercent;
        protected int m_DefPercent;
        protected int m_ResPercent;

        /// <summary>
        /// Each getter loads the row before returning. The protected setter only stores, so
        /// Initialize can assign through setters without re-entering itself.
        /// </summary>
        public long MinPower
        {
            get
            {
                Initialize();
                return m_MinPower;
            }
            protected set
            {
                m_MinPower = value;
            }
        }
        public long MaxPower
        {
            get
            {
                Initialize();
                return m_MaxPower;
            }
            protected set
            {
                m_MaxPower = value;
            }
        }
        public int CastleLv
        {
            get
            {
                Initialize();
                return m_CastleLv;
            }
            protected set
            {
                m_CastleLv = value;
            }
        }
        public int GuardLv
        {
            get
            {
                Initialize();
                return m_GuardLv;
            }
            protected set
            {
                m_GuardLv = value;
            }
        }
        public int GuardNum
        {
            get
            {
                Initialize();
                return m_GuardNum;
            }
            protected set
            {
                m_GuardNum = value;
            }
        }
        public int GuardQuality
        {
            get
            {
                Initialize();
                return m_GuardQuality;
            }
            protected set
            {
                m_GuardQuality = value;
            }
        }
        public int ChargerLv
        {
            get
            {
                Initialize();
                return m_ChargerLv;
            }
            protected set
            {
                m_ChargerLv = value;
            }
        }
        public int ChargerNum
        {
            get
            {
                Initialize();
                return m_ChargerNum;
            }
            protected set
            {
                m_ChargerNum = value;
            }
        }
        public int ChargerQuality
        {
            get
            {
                Initialize();
                return m_ChargerQuality;
            }
            protected set
            {
                m_ChargerQuality = value;
            }
        }
        public int ArmyQuality
        {
            get
            {
                Initialize();
                return m_ArmyQuality;
            }
            protected set
            {
                m_ArmyQuality = value;
            }
        }
        public int TurretQuality
        {
            get
            {
                Initialize();
                return m_TurretQuality;
            }
            protected set
            {
                m_TurretQuality = value;
            }
        }
        public int ArmorQuality
        {
            get
            {
                Initialize();
                return m_ArmorQuality;
            }
            protected set
            {
                m_ArmorQuality = value;
            }
        }
        public int HolyItemLv
        {
            get
            {
                Initialize();
                return m_HolyItemLv;
            }
            protected set
            {
                m_HolyItemLv = value;
            }
        }
        public int HpPercent
        {
            get
            {
                Initialize();
                return m_HpPercent;
            }
            protected set
            {
                m_HpPercent = value;
            }
        }
        public int AtnPercent
        {
            get
            {
                Initialize();
                return m_AtnPercent;
            }
            protected set
            {
                m_AtnPercent = value;
            }
        }
        public int IntPercent
        {
            get
            {
                Initialize();
                return m_IntPercent;
            }
            protected set
            {
                m_IntPercent = value;
            }
        }
        public int DefPercent
        {
            get
            {
                Initialize();
                return m_DefPercent;
            }
            protected set
            {
                m_DefPercent = value;
            }
        }
        public int ResPercent
        {
            get
            {
                Initialize();
                return m_ResPercent;
            }
            protected set
            {
                m_ResPercent = value;
            }
        }

        public TrialLevelConfig()
        {
            // Unlike the reward tables, this sets m_HasBonus false; the row declares no bonus
            // columns.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Guard: once initialized, calls return false and leave the fields unchanged.
            if (m_Initialized)
            {
                return false;
            }
            // The two power bounds are read with QueryLong and every other column with QueryInt.
            MinPower = QueryLong("MinPower");
            MaxPower = QueryLong("MaxPower");
            CastleLv = QueryInt("CastleLv");
            GuardLv = QueryInt("GuardLv");
            GuardNum = QueryInt("GuardNum");
            GuardQuality = QueryInt("GuardQuality");
            ChargerLv = QueryInt("ChargerLv");
            ChargerNum = QueryInt("ChargerNum");
            ChargerQuality = QueryInt("ChargerQuality");
            ArmyQuality = QueryInt("ArmyQuality");
            TurretQuality = QueryInt("TurretQuality");
            ArmorQuality = QueryInt("ArmorQuality");
            HolyItemLv = QueryInt("HolyItemLv");
            HpPercent = QueryInt("HpPercent");
            AtnPercent = QueryInt("AtnPercent");
            IntPercent = QueryInt("IntPercent");
            DefPercent = QueryInt("DefPercent");
            ResPercent = QueryInt("ResPercent");
            // All eighteen columns are copied before the base Initialize runs.
            return base.Initialize();
        }
    }

}
