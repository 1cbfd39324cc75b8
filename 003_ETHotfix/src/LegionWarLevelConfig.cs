/*
 * Loads the legion-war level table and picks a row by power. OnInitialized copies every row from
 * dict into m_Configs in the order dict.Foreach visits the keys. GetConfig scans that list for the
 * first row whose MaxPower exceeds the given power. Each LegionWarLevelConfig row fills its
 * eighteen fields in one Initialize pass, triggered by the first property read.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [Config]
    public class LegionWarLevelConfigCategory : ACategory<LegionWarLevelConfig>
    {
        /// <summary>
        /// Holds the rows in scan order for GetConfig. It is filled only by OnInitialized and is
        /// null before then.
        /// </summary>
        private List<LegionWarLevelConfig> m_Configs;
        public static LegionWarLevelConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new List<LegionWarLevelConfig>();
            // The list takes dict's visiting order, and GetConfig depends on it: rows must come
            // out with rising MaxPower for the first match to be the correct band.
            dict.Foreach((key) =>
            {
                m_Configs.Add(dict[key]);
            });
        }

        /// <summary>
        /// Returns the first row where power &lt; MaxPower, so MaxPower is exclusive and MinPower
        /// is not checked. Example with rows of MaxPower 1000 then 5000: power 999 gives the first
        /// row, 1000 gives the second, and 9000 passes every row and gets the last. With no rows,
        /// the fallback index is −1 and the list indexer throws.
        /// </summary>
        public LegionWarLevelConfig GetConfig(long power)
        {
            for (int i = 0, length = m_Configs.Count; i < length; ++i)
            {
                if (power < m_Configs[i].MaxPower)
                    return m_Configs[i];
            }

            // Power at or above every MaxPower maps to the last row instead of being rejected.
            return m_Configs[m_Configs.Count - 1];
        }

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LegionWarLevelConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Legion/LegionWarLevelConfig";
            }
        }

        /// <summary>
        /// Instance is set after base.EndInit, so it stays null until loading finishes.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class LegionWarLevelConfig : IConfig
    {
        /// <summary>
        /// The power bounds are long and read with QueryLong, unlike the int columns below.
        /// </summary>
        protected long m_MinPower;
        protected long m_MaxPower;
        protected int m_CastleLv;
        protected int m_GuardLv;
        protected int m_GuardNum;
        protected int m_GuardQuality;
        protected int m_ChargerLv;
        protected int m_ChargerNum;
        protected int m_ChargerQuality;
        protected int m_ArmyQuality;
        protected int m_TurretQuality;
        protected int m_ArmorQuality;
        protected int m_HolyItemLv;
        /// <summary>
        /// The five percent columns are stored as the raw ints from the row; this class applies no
        /// scaling.
        /// </summary>
        protected int m_HpPercent;
        protected int m_AtnPercent;
        protected int m_IntPercent;
        protected int m_DefPercent;
        protected int m_ResPercent;

        /// <summary>
        /// Every getter runs Initialize before reading its field, so the first read of any property
        /// loads all eighteen. The protected setters exist for Initialize.
        /// </summary>
        public long MinPower
        {
            get
            {
                Initialize();
                return this.m_MinPower;
            }
            protected set
            {
                this.m_MinPower = value;
            }
        }
        public long MaxPower
        {
            get
            {
                Initialize();
                return this.m_MaxPower;
            }
            protected set
            {
                this.m_MaxPower = value;
            }
        }
        public int CastleLv
        {
            get
            {
                Initialize();
                return this.m_CastleLv;
            }
            protected set
            {
                this.m_CastleLv = value;
            }
        }
        public int GuardLv
        {
            get
            {
                Initialize();
                return this.m_GuardLv;
            }
            protected set
            {
                this.m_GuardLv = value;
            }
        }
        public int GuardNum
        {
            get
            {
                Initialize();
                return this.m_GuardNum;
            }
            protected set
            {
                this.m_GuardNum = value;
            }
        }
        public int GuardQuality
        {
            get
            {
                Initialize();
                return this.m_GuardQuality;
            }
            protected set
            {
                this.m_GuardQuality = value;
            }
        }
        public int ChargerLv
        {
            get
            {
                Initialize();
                return this.m_ChargerLv;
            }
            protected set
            {
                this.m_ChargerLv = value;
            }
        }
        public int ChargerNum
        {
            get
            {
                Initialize();
                return this.m_ChargerNum;
            }
            protected set
            {
                this.m_ChargerNum = value;
            }
        }
        public int ChargerQuality
        {
            get
            {
                Initialize();
                return this.m_ChargerQuality;
            }
            protected set
            {
                this.m_ChargerQuality = value;
            }
        }
        public int ArmyQuality
        {
            get
            {
                Initialize();
                return this.m_ArmyQuality;
            }
            protected set
            {
                this.m_ArmyQuality = value;
            }
        }
        public int TurretQuality
        {
            get
            {
                Initialize();
                return this.m_TurretQuality;
            }
            protected set
            {
                this.m_TurretQuality = value;
            }
        }
        public int ArmorQuality
        {
            get
            {
                Initialize();
                return this.m_ArmorQuality;
            }
            protected set
            {
                this.m_ArmorQuality = value;
            }
        }
        public int HolyItemLv
        {
            get
            {
                Initialize();
                return this.m_HolyItemLv;
            }
            protected set
            {
                this.m_HolyItemLv = value;
            }
        }
        public int HpPercent
        {
            get
            {
                Initialize();
                return this.m_HpPercent;
            }
            protected set
            {
                this.m_HpPercent = value;
            }
        }
        public int AtnPercent
        {
            get
            {
                Initialize();
                return this.m_AtnPercent;
            }
            protected set
            {
                this.m_AtnPercent = value;
            }
        }
        public int IntPercent
        {
            get
            {
                Initialize();
                return this.m_IntPercent;
            }
            protected set
            {
                this.m_IntPercent = value;
            }
        }
        public int DefPercent
        {
            get
            {
                Initialize();
                return this.m_DefPercent;
            }
            protected set
            {
                this.m_DefPercent = value;
            }
        }
        public int ResPercent
        {
            get
            {
                Initialize();
                return this.m_ResPercent;
            }
            protected set
            {
                this.m_ResPercent = value;
            }
        }

        public LegionWarLevelConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// The guard returns false on repeat calls, so the queries run once per instance. The
        /// setters used here do not call Initialize, which keeps this from recursing.
        /// </summary>
        public override bool Initialize()
        {
            if (this.m_Initialized)
                return false;

            this.MinPower = QueryLong("MinPower");
            this.MaxPower = QueryLong("MaxPower");
            this.CastleLv = QueryInt("CastleLv");
            this.GuardLv = QueryInt("GuardLv");
            this.GuardNum = QueryInt("GuardNum");
            this.GuardQuality = QueryInt("GuardQuality");
            this.ChargerLv = QueryInt("ChargerLv");
            this.ChargerNum = QueryInt("ChargerNum");
            this.ChargerQuality = QueryInt("ChargerQuality");
            this.ArmyQuality = QueryInt("ArmyQuality");
            this.TurretQuality = QueryInt("TurretQuality");
            this.ArmorQuality = QueryInt("ArmorQuality");
            this.HolyItemLv = QueryInt("HolyItemLv");
            this.HpPercent = QueryInt("HpPercent");
            this.AtnPercent = QueryInt("AtnPercent");
            this.IntPercent = QueryInt("IntPercent");
            this.DefPercent = QueryInt("DefPercent");
            this.ResPercent = QueryInt("ResPercent");
            return base.Initialize();
        }
    }
}
