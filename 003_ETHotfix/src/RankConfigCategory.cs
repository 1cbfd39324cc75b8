/*
 * Holds the rank board table. RankConfigCategory loads RankConfig rows from the RankConfig file,
 * lists rank ids under each non-None label and collects the ids that name an achievement file.
 * EndInit publishes it as Instance. RankConfig supplies id constants whose range decides scope:
 * below 1000 is dist, 1000 to 1999 is zone, and 2000 and up is area. It also provides GUID helpers
 * for rank positions and fetches achievement and bonus categories from the ConfigComponent
 * singleton by file name. Its fields load lazily, with each getter calling Initialize.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) AppType.AllServer | (int) AppType.Robot)]
    public class RankConfigCategory : ACategory<RankConfig>
    {
        /// <summary>
        /// Static handle, set in EndInit and null before that.
        /// </summary>
        public static RankConfigCategory Instance;

        /// <summary>
        /// Maps each label to the rank ids that carry it. Rows whose Label is RankLabel.None are
        /// not indexed.
        /// </summary>
        private Dictionary<int, List<int>> m_Labels;
        /// <summary>
        /// Ids of rows with a non-empty AchieveFile, in Values order.
        /// </summary>
        private List<int> m_Achieves;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Achieves = new List<int>();
            m_Labels = new Dictionary<int, List<int>>();
            // Reading Label and HasAchieve triggers each row's Initialize, so every row is fully
            // loaded here.
            foreach (var config in Values)
            {
                if (config.Label != RankLabel.None)
                {
                    m_Labels.Add(config.Label, config.Id);
                }

                if (config.HasAchieve)
                {
                    m_Achieves.Add(config.Id);
                }
            }
        }

        /// <summary>
        /// Returns the ids listed under a label, in the order the rows were enumerated.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<int> GetTypesByLabel(int label)
        {
            return m_Labels.GetValue(label);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<int> GetAchieves()
        {
            // Hands out the category's own list, so any change a caller makes alters it for every
            // other caller.
            return m_Achieves;
        }

        public override Type ConfigType
        {
            get { return typeof(RankConfig); }
        }

        public override string ConfigFile
        {
            get { return "RankConfig"; }
        }

        /// <summary>
        /// Instance becomes available only after base.EndInit.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class RankConfig : IConfig
    {
        public const int None = 0;

        /// <summary>
        /// Scope boundaries used by IsDistRank, IsZoneRank and IsAreaRank. For example, Theme 999
        /// is dist, ZoneTheme 1999 is zone and AreaTheme 2999 is area.
        /// </summary>
        public const int ZoneStart = 1000;
        public const int AreaStart = 2000;

        /// <summary>
        /// Dist-scope ids, all below ZoneStart.
        /// </summary>
        public const int Hero1 = 1;
        public const int Hero5 = 5;
        public const int Hero3 = 3;
        public const int Hero2 = 2;
        public const int Hero6 = 6;
        public const int Hero4 = 4;
        public const int Power = 7;
        public const int Tower = 8;

        /// <summary>
        /// These ids are not declared in numeric order; the numeric value, not the position,
        /// decides scope.
        /// </summary>
        public const int Atlas = 11;
        public const int Ladder = 9;
        public const int Collect = 10;
        public const int RaceTower1 = 12;
        public const int RaceTower5 = 16;
        public const int RaceTower2 = 13;
        public const int RaceTower3 = 14;
        public const int RaceTower4 = 15;
        public const int RaceTower6 = 17;
        public const int DailyBoss = 18;
        public const int LegionWar = 20;
        public const int Tohno = 21;
        public const int CastlePeak = 22;
        public const int DistDan = 23;
        public const int HomeGuard = 24;
        public const int TrialTowerSingle = 25;
        public const int TrialTowerAll = 26;
        public const int Remnant = 27;
        public const int WorldTree = 30;
        public const int Abyss = 31;
        public const int DistWildRoarLegionD = 32;
        public const int DistWildRoarPlayerD = 33;
        public const int DistWildRoarLegionW = 34;
        
        /// <summary>
        /// JobTrialAll and the four JobTrial ids take the values 37 to 41, all in dist scope.
        /// </summary>
        public const int JobTrialAll = 37;
        public const int JobTrial1 = 38;
        public const int JobTrial2 = 39;
        public const int JobTrial3 = 40;
        public const int JobTrial4 = 41;

        public const int Theme = 999;

        /// <summary>
        /// Zone-scope ids, between ZoneStart and AreaStart.
        /// </summary>
        public const int ZonePower = 1001;

        public const int ZoneHero = 1002;

        public const int ZoneDan = 1003;

        public const int ZoneLegionWar = 1006;

        public const int ZoneCup = 1009;
        public const int LegionCup = 1011;
        public const int ZoneAbyss = 1012;
        public const int ZoneWildRoarLegionD = 1013;
        public const int ZoneWildRoarPlayerD = 1014;
        public const int ZoneWildRoarLegionW = 1015;
        public const int ZoneDailyBoss = 1017;
        public const int ZoneChallengeDungeon = 1018;
        public const int ZoneHeroSpirit = 1019;
        /// <summary>
        /// VoidClashMain, RallyHeat and ZoneTheme sit at the top of the zone band, just under
        /// AreaStart.
        /// </summary>
        public const int VoidClashMain = 1997;
        public const int RallyHeat = 1998;
        public const int ZoneTheme = 1999;

        /// <summary>
        /// Area-scope ids, from AreaStart up.
        /// </summary>
        public const int AreaTrain = 2001;

        /// <summary>
        /// Ten child ids follow AreaTrain consecutively, from 2002 to 2011.
        /// </summary>
        public const int AreaTrainChild1 = 2002;
        public const int AreaTrainChild2 = 2003;
        public const int AreaTrainChild3 = 2004;
        public const int AreaTrainChild4 = 2005;
        public const int AreaTrainChild5 = 2006;
        public const int AreaTrainChild6 = 2007;
        public const int AreaTrainChild7 = 2008;
        public const int AreaTrainChild8 = 2009;
        public const int AreaTrainChild9 = 2010;
        public const int AreaTrainChild10 = 2011;
        public const int AreaGodFall = 2031;
        public const int AreaTheme = 2999;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsDistRank(int type)
        {
            // Any id below 1000 counts, including None (0) and negative values.
            return type < ZoneStart;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsZoneRank(int type)
        {
            // The band is half-open: 1000 is zone, but 2000 is not.
            return type >= ZoneStart && type < AreaStart;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsAreaRank(int type)
        {
            return type >= AreaStart;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string ToRankGuid(int no, int maxNo = 1000)
        {
            // A smaller position gives a larger value: no 1 gives "999" and no 1000 gives "0".
            // Positions past maxNo give negative values.
            return (maxNo - no).ToString();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int FromRankGuid(string guid, int maxNo = 1000)
        {
            // Reverses ToRankGuid when given the same maxNo: "999" gives 1. int.Parse throws on
            // text that is not an integer.
            return maxNo - int.Parse(guid);
        }

        /// <summary>
        /// Backing fields for the lazy properties below. Only Initialize fills them.
        /// </summary>
        protected string m_Name;
        protected string m_Title;
        protected int m_ShowNum;
        protected bool m_IsThemeLike;
        protected int m_TopLimit;
        protected int m_Worship;
        protected string m_AchieveFile;
        protected string m_RewardFile;
        protected string m_DailyRewardFile;
        protected HornType m_AchieveHorn;
        protected bool m_IsLegion;
        protected int m_Label;

        /// <summary>
        /// Scope follows the row's Id through the static range checks.
        /// </summary>
        public bool IsDist => IsDistRank(Id);
        public bool IsZone => IsZoneRank(Id);
        public bool IsArea => IsAreaRank(Id);
        /// <summary>
        /// Matches the one theme id of each scope.
        /// </summary>
        public bool IsTheme => Id == RankConfig.Theme || Id == RankConfig.ZoneTheme || Id == RankConfig.AreaTheme;
        /// <summary>
        /// Zero or negative Worship disables worship.
        /// </summary>
        public bool CanWorship => Worship > 0;
        /// <summary>
        /// Null and empty AchieveFile both mean no achievement, which is the same test the category
        /// uses to fill its list.
        /// </summary>
        public bool HasAchieve => !string.IsNullOrEmpty(AchieveFile);
        /// <summary>
        /// True if either reward file is set. GetBonusCategory, however, checks only RewardFile,
        /// and GetDailyBonusCategory checks only DailyRewardFile.
        /// </summary>
        public bool HasReward => !string.IsNullOrEmpty(RewardFile) || !string.IsNullOrEmpty(DailyRewardFile);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ServerAchieveConfigCategory GetAchieveCatetory()
        {
            // With no achievement file there is no category; otherwise the file name is the key
            // into ConfigComponent.
            if (!HasAchieve) return null;

            // The category is looked up on every call, not cached on the row.
            return ConfigComponentHelper.GetCategory<ServerAchieveConfigCategory>(SingleComponent<ConfigComponent>.Instance, AchieveFile);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RankBonusConfigCategory GetBonusCategory()
        {
            // Returns null when RewardFile is null or empty, even if a daily file exists.
            if (string.IsNullOrEmpty(RewardFile)) return null;

            return ConfigComponentHelper.GetCategory<RankBonusConfigCategory>(SingleComponent<ConfigComponent>.Instance, RewardFile);
        }

        public RankBonusConfigCategory GetDailyBonusCategory()
        {
            // Applies the same null-on-empty rule to the daily reward file.
            if (string.IsNullOrEmpty(DailyRewardFile)) return null;
            return ConfigComponentHelper.GetCategory<RankBonusConfigCategory>(SingleComponent<ConfigComponent>.Instance, DailyRewardFile);
        }

        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }
        public string Title
        {
            get
            {
                Initialize();
                return m_Title;
            }
            protected set
            {
                m_Title = value;
            }
        }
        public int ShowNum
        {
            get
            {
                Initialize();
                return m_ShowNum;
            }
            protected set
            {
                m_ShowNum = value;
            }
        }
        public bool IsThemeLike
        {
            get
            {
                Initialize();
                return m_IsThemeLike;
            }
            protected set
            {
                m_IsThemeLike = value;
            }
        }
        public int TopLimit
        {
            get
            {
                Initialize();
                return m_TopLimit;
            }
            protected set
            {
                m_TopLimit = value;
            }
        }
        public int Worship
        {
            get
            {
                Initialize();
                return m_Worship;
            }
            protected set
            {
                m_Worship = value;
            }
        }
        public string AchieveFile
        {
            get
            {
                Initialize();
                return m_AchieveFile;
            }
            protected set
            {
                m_AchieveFile = value;
            }
        }
        public string RewardFile
        {
            get
            {
                Initialize();
                return m_RewardFile;
            }
            protected set
            {
                m_RewardFile = value;
            }
        }
        public string DailyRewardFile
        {
            get
            {
                Initialize();
                return m_DailyRewardFile;
            }
            protected set
            {
                m_DailyRewardFile = value;
            }
        }
        public HornType AchieveHorn
        {
            get
            {
                Initialize();
                return m_AchieveHorn;
            }
            protected set
            {
                m_AchieveHorn = value;
            }
        }
        public bool IsLegion
        {
            get
            {
                Initialize();
                return m_IsLegion;
            }
            protected set
            {
                m_IsLegion = value;
            }
        }
        public int Label
        {
            get
            {
                Initialize();
                return m_Label;
            }
            protected set
            {
                m_Label = value;
            }
        }

        /// <summary>
        /// Clears the inherited m_HasBonus flag for rank rows.
        /// </summary>
        public RankConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Only the first call queries the twelve columns; later calls return false.
            if (m_Initialized)
            {
                return false;
            }

            // Each column name matches its property name.
            Name = QueryString("Name");
            Title = QueryString("Title");
            ShowNum = QueryInt("ShowNum");
            IsThemeLike = QueryBoolean("IsThemeLike");
            TopLimit = QueryInt("TopLimit");
            Worship = QueryInt("Worship");
            AchieveFile = QueryString("AchieveFile");
            RewardFile = QueryString("RewardFile");
            DailyRewardFile = QueryString("DailyRewardFile");
            AchieveHorn = QueryEnum<HornType>("AchieveHorn");
            IsLegion = QueryBoolean("IsLegion");
            // Label is read as a plain int and matched against RankLabel codes by the category's
            // index.
            Label = QueryInt("Label");
            return base.Initialize();
        }
    }
}
