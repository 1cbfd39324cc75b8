/*
 * Loads theme task rows, indexes them by group, and records each group's lowest and highest row
 * key. ThemeTaskConfig splits a task's bonuses into a basic entry and VIP extras.
 * ThemeTaskPoolConfig holds per-type task settings alongside the numeric type constants. The
 * category must finish OnInitialized before any group lookup, since m_Group2List and
 * m_Group2Bounds are only created there. A task row resolves its pool entry by TaskId through
 * ThemeTaskPoolConfigCategory.Instance, and the pool row reads its columns lazily on first
 * property access.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public class ThemeTaskConfigCategory : ETModel.ACategory<ThemeTaskConfig>
    {
        /// <summary>
        /// Maps a group number to the rows in that group, in the order dict enumerates them.
        /// </summary>
        protected Dictionary<int, List<ThemeTaskConfig>> m_Group2List;
        /// <summary>
        /// Maps a group number to a two-element array: index 0 is the smallest row key in the group
        /// and index 1 the largest.
        /// </summary>
        protected Dictionary<int, int[]> m_Group2Bounds;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Group2List = new Dictionary<int, List<ThemeTaskConfig>>();
            m_Group2Bounds = new Dictionary<int, int[]>();
            foreach (KeyValuePair<int, ThemeTaskConfig> pair in dict)
            {
                int group = pair.Value.Group;
                List<ThemeTaskConfig> list;
                if (!m_Group2List.TryGetValue(group, out list))
                {
                    list = new List<ThemeTaskConfig>();
                    m_Group2List.Add(group, list);
                    // Both maps get their entry for a group together, so every group key in one is
                    // also a key in the other.
                    m_Group2Bounds.Add(group, new int[2]);
                }
                list.Add(pair.Value);
                int[] bounds = m_Group2Bounds[group];
                // A lower bound of 0 counts as not yet set, so the first key always replaces it.
                // Example: keys 105, 101, 110 in one group move the lower bound from 105 to 101
                // and the upper bound from 105 to 110, giving (101, 110).
                if (bounds[0] == 0 || bounds[0] > pair.Key)
                {
                    bounds[0] = pair.Key;
                }
                // The upper bound starts at 0, so only keys above 0 raise it.
                if (bounds[1] < pair.Key)
                {
                    bounds[1] = pair.Key;
                }
            }
        }

        /// <summary>
        /// Returns the category's own dictionary, not a copy.
        /// </summary>
        public Dictionary<int, ThemeTaskConfig> GetTasks()
        {
            return dict;
        }

        public Dictionary<int, List<ThemeTaskConfig>> GetGroupTasks()
        {
            return m_Group2List;
        }

        public List<ThemeTaskConfig> GetTasks(int group)
        {
            return ETModel.CollectionHelper.GetValue<int, List<ThemeTaskConfig>>(m_Group2List, group);
        }

        /// <summary>
        /// Indexes dict directly with the base's MaxId, so a missing key throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public ThemeTaskConfig GetLast()
        {
            return dict[MaxId];
        }

        public IEnumerable<int> GetGroups()
        {
            return m_Group2Bounds.Keys;
        }

        /// <summary>
        /// Returns the first group the dictionary enumerates, or 0 when no rows were loaded.
        /// </summary>
        public int GetFirstGroup()
        {
            foreach (KeyValuePair<int, int[]> pair in m_Group2Bounds)
            {
                return pair.Key;
            }
            return 0;
        }

        /// <summary>
        /// GetUpper and GetLower index the map directly and throw KeyNotFoundException for an
        /// unknown group; GetBounds below returns (0, 0) instead.
        /// </summary>
        public int GetUpper(int group)
        {
            return m_Group2Bounds[group][1];
        }

        public int GetLower(int group)
        {
            return m_Group2Bounds[group][0];
        }

        public (int min, int max) GetBounds(int group)
        {
            int[] bounds;
            if (!m_Group2Bounds.TryGetValue(group, out bounds))
            {
                return (0, 0);
            }
            return (bounds[0], bounds[1]);
        }

        public int GetGroupCount()
        {
            return m_Group2Bounds.Count;
        }
    }

    /// <summary>
    /// A theme task row whose bonus list is split: entry 0 is the basic reward and any further
    /// entries form the VIP list.
    /// </summary>
    public class ThemeTaskConfig : IThemeConfig
    {
        public const int None = 0;
        public const int First = 1;

        protected List<ETModel.BonusInfo> m_VipBonusList;

        public virtual int Group { get; protected set; }

        public virtual int TaskId { get; protected set; }

        public virtual int TaskArg { get; protected set; }

        public virtual int Reset { get; protected set; }

        public virtual bool IsFree { get; protected set; }

        public virtual string Desc { get; protected set; }

        public virtual string Icon { get; protected set; }

        public virtual string Worth { get; protected set; }

        /// <summary>
        /// Looked up again on every access; the result is not cached.
        /// </summary>
        public ThemeTaskPoolConfig Task
        {
            get
            {
                return ThemeTaskPoolConfigCategory.Instance.Get(TaskId);
            }
        }

        /// <summary>
        /// Runs after the base has built m_BonusList, and stops early when the row has no bonus
        /// flag. Example: three bonuses give a VIP list of entries 1 and 2, which GetRange copies
        /// into a new list. A single bonus leaves m_VipBonusList null.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (!m_HasBonus)
            {
                return;
            }
            if (m_BonusList.Count > 1)
            {
                m_VipBonusList = m_BonusList.GetRange(1, m_BonusList.Count - 1);
            }
        }

        /// <summary>
        /// Calls Initialize before reading, as the getters in this code do, then returns entry 0.
        /// An empty bonus list throws ArgumentOutOfRangeException.
        /// </summary>
        public ETModel.BonusInfo GetBasicBonusInfo()
        {
            Initialize();
            return m_BonusList[0];
        }

        /// <summary>
        /// May return null when the row had one bonus or none.
        /// </summary>
        public List<ETModel.BonusInfo> GetVipBonusInfos()
        {
            Initialize();
            return m_VipBonusList;
        }
    }
	
	/// <summary>
	/// A task-type row, with the task type numbers kept as constants. IsSpecific compares the row's
	/// own Id against 1000.
	/// </summary>
	public class ThemeTaskPoolConfig : ETModel.IConfig
	{
        public const int Login = 1;
        public const int QuickExplore = 2;
        public const int DrawUnit = 3;
        public const int RaceDraw = 4;
        public const int DailyShop = 5;
        public const int EquipUpgrade = 6;
        public const int AssignAccept = 7;
        public const int LadderWin = 8;
        public const int LadderTimes = 9;
        public const int DailyBoss = 11;
        public const int Remnant = 12;
        public const int MineHarvest = 13;
        public const int CastleRush = 14;
        public const int ItemUse = 15;
        public const int HeroQuality = 16;
        public const int DailyActive = 17;
        public const int NextDay = 18;
        public const int SeasonCard = 19;
        public const int TaskTimes = 20;
        public const int MonthCard = 21;
        public const int HeroQuality2 = 22;
        public const int PassTrial = 23;
        public const int LegionDonate = 25;
        public const int PartQuality = 26;
        public const int PartPiece = 27;
        public const int LegionAid = 28;
        public const int LegionBoss = 29;
        public const int KuroshioJoyBattle = 30;
        public const int KuroshioJoyDamage = 31;
        public const int KuroshioBattle = 32;
        public const int KuroshioDamage = 33;
        public const int GroupTaskTimes = 34;
        public const int FriendPointSend = 35;
        public const int CarnivalDrawDaily = 36;
        public const int CarnivalDraw = 37;
        public const int CarnivalCardDailyNum = 38;
        public const int CarnivalCardDailyScore = 39;
        public const int CarnivalCardTotalNum = 40;
        public const int CarnivalCardSerial = 41;
        public const int CarnivalCardMaxScore = 42;
        public const int CarnivalCardTotleScore = 43;
        public const int MysticalShopRefresh = 44;
        public const int RallyDrawDaily = 45;
        public const int RallyDraw = 46;
        public const int RallyRushDaily = 47;
        public const int RallyRush = 48;
        public const int RallyMatchDaily = 49;
        public const int RallyMatch = 50;
        public const int RallyMatchWinDaily = 51;
        public const int RallyMatchWin = 52;
        public const int RallyCastle = 53;
        public const int YummyChef = 54;
        public const int YummyFlappyOnce = 55;
        public const int YummyFlappyDailyScore = 56;
        public const int YummyFlappyTotalScore = 57;
        public const int ChargeReputation = 58;
        public const int TohnoTowerSweep = 59;
        public const int YummySynthesisOnce = 60;
        public const int YummySynthesisDailyScore = 61;
        public const int YummySynthesisTotalScore = 62;
        public const int YummyDailyDraw = 63;
        public const int DailyGoldPresent = 64;
        public const int DailyDice = 65;
        public const int DailyZoneDan = 66;
        public const int MarketStarDrawDaily = 67;
        public const int MarketStarDraw = 68;
        public const int ThemeBossDamage = 69;
        public const int RiftDailyBattle = 70;
        public const int RiftStepValue = 71;
        public const int BossRiseBattle = 72;
        public const int BossRiseMaxScore = 73;
        public const int DodgeBallOnce = 74;
        public const int DodgeBallDailyScore = 75;
        public const int DodgeBallTotalScore = 76;
        public const int IceSnowDraw = 77;
        public const int IceSnowExplore = 78;
        public const int IceSnowTower = 79;
        public const int IceSnowHang = 80;
        public const int IceSnowLode = 81;
        public const int IceSnowBall = 82;
        public const int IceSnowBoss = 83;
        public const int IceSnowUnitDraw = 84;
        public const int IceSnowRaceDraw = 85;
        public const int IceSnowLadder = 86;
        public const int IceSnowDailyDraw = 87;
        public const int ValentineQuestionOnce = 88;
        public const int HalloweenBubbleOnce = 89;
        public const int HalloweenBubbleDailyScore = 90;
        public const int HalloweenBubbleTotalScore = 91;
        public const int HalloweenDrawDaily = 92;
        public const int HalloweenDrawTotal = 93;
        public const int BossRelayBattle = 94;
        public const int BossRelayBattleDamage = 95;
        public const int JumpMapGameOnce = 96;
        public const int JumpMapGameDailyScore = 97;
        public const int JumpMapGameTotalScore = 98;
        public const int ThemeLastActive = 99;
        public const int CastleTrain = 100;
        public const int ShapeDraw = 101;
        public const int TotalDice = 102;
        public const int MarketDraw = 103;
        public const int PaperKiteOnce = 104;
        public const int PaperKiteDailyScore = 105;
        public const int PaperKiteTotalScore = 106;
        public const int SpringOutingGame = 107;
        public const int VoidClashDaliy = 108;
        public const int VoidClashScore = 109;
        public const int SpringOutBoss = 110;
        public const int SpringOutDailyDraw = 111;
        public const int SpringOutDraw = 112;
        public const int LoginDays = 1001;
        public const int PassLevel = 1002;
        public const int CastleLevel = 1003;
        public const int TowerLevel = 1011;
        public const int TotalHeroQuality = 1014;
        public const int SecretMap = 1028;
        public const int ShapeStar = 2001;
        public const int ShapeLayer = 2002;
        public const int PowerChip = 2003;
        public const int ExePveBeginner = 2004;
        public const int ExePveAdvance = 2005;
        public const int ExePvpBeginner = 2006;
        public const int ExePvpAdvance = 2007;
        public const int LegionJoin = 2008;
        public const int EngineLevel = 2009;
        public const int VipLevel = 2010;

        protected string m_Desc;
        protected int m_UnlockId;
        protected int m_ArgType;
        protected string m_DataKey;

        /// <summary>
        /// True for row ids above 1000; the constants from LoginDays onward lie in that range.
        /// </summary>
        public bool IsSpecific
        {
            get
            {
                return Id > 1000;
            }
        }

        public string Desc
        {
            get { Initialize(); return m_Desc; }
            protected set { m_Desc = value; }
        }

        public int UnlockId
        {
            get { Initialize(); return m_UnlockId; }
            protected set { m_UnlockId = value; }
        }

        public int ArgType
        {
            get { Initialize(); return m_ArgType; }
            protected set { m_ArgType = value; }
        }

        public string DataKey
        {
            get { Initialize(); return m_DataKey; }
            protected set { m_DataKey = value; }
        }

        public ThemeTaskPoolConfig()
        {
            // Pool rows carry no bonus.
            m_HasBonus = false;
        }

        /// <summary>
        /// Loads the four columns once; later calls return false without re-reading.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Desc = QueryString("Desc");
            UnlockId = QueryInt("UnlockId");
            ArgType = QueryInt("ArgType");
            DataKey = QueryString("DataKey");
            return base.Initialize();
        }
	}
}
