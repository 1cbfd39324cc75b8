/*
 * Holds one player's game state: it builds and registers every per-player data object and
 * container from the loaded DData, and passes messages and logging through to the owning Player.
 * The constructor registers SerProfile and then calls InitShare, which derives the actor id and
 * random seed and registers the rest in a fixed order. Before a battle, Prepare clears two hash
 * sets that then record the unit and artifact ids assigned to it. A 64-bit field holds per-action
 * dirty bits that can be set, peeked or consumed. ExportToDbase and ExportToUpdate serialize the
 * registered or dirty objects, leaving out any key in RedisConst.NoExportKeys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class Role : IRoleDomain
    {
        public RewardInfos Rewards = new RewardInfos();
        /// <summary>
        /// Created in the constructor and emptied at the start of each FlushAsync, so it only holds
        /// entries added since the last flush.
        /// </summary>
        public RewardInfos OverflowItems;

        /// <summary>
        /// Unit instance ids assigned to the current battle. As a set it drops duplicates, so
        /// assigning the same id twice leaves one entry.
        /// </summary>
        private HashSet<long> m_AssignUnits = new HashSet<long>();
        /// <summary>
        /// Artifact ids assigned to the current battle, stored as int even though AssignArtifacts
        /// takes longs.
        /// </summary>
        private HashSet<int> m_AssignArtifacts = new HashSet<int>();

        public RoleTeam Team = new RoleTeam();
        
        //---------------------------------------------dbase------------------------------------------
        // vars from db
        public SerProfileInfo SerProfile;

        public long DirtyPower;
        /// <summary>
        /// Bit field of per-action dirty flags. The action type passed in is used as the bit index
        /// given to BitsHelper.
        /// </summary>
        private long m_DirtyActionFlags;

        // role
        public RoleCultivateData CultivateData;
        
        public CacheUnits CacheUnits;
        public DailyData Daily;
        public WeeklyData Weekly;
        public MonthlyData Monthly;
        public RecordData Record;
        public DailyRecordData DailyRecord;
        public WeeklyRecordData WeeklyRecord;
        public ProfitData ProfitData;
        public ChargeData Charge;
        public ExploreInfo Explore;
        public TaskInfo Task;
        public LadderInfo LadderInfo;
        public ResonanceInfo ResonanceInfo;
        public PlayerProfile Profile;
        public FigureInfo Figure;
        public SecretMapInfo SecretMapInfo;
        public DrawInfo DrawInfo;
        public LegionInfo Legion;
        public TrialInfo Trial;
        public ZodiacInfo Zodiac;
        public DiamondAdventure DiamondAdventure;
        public CastlePeakInfo CastlePeakInfo;
        public ZoneDanInfo ZoneDanInfo;
        public ZoneCupInfo ZoneCup;
        public CastleTrainCampInfo CastleTrainCampInfo;
        public TohnoInfo TohnoInfo;
        public HomeGuardInfo HomeGuardInfo;

        public TrialTowerInfo TrialTowerInfo;
        public DailyBossInfo DailyBossInfo;
        public GloryJourneyInfo GloryJourneyInfo;
        public AbyssInfo AbyssInfo;
        public ChallengeDungeonInfo ChallengeDungeonInfo;
        public EngineTalentInfo EngineTalentInfo;
        public HeroPoetryInfo HeroPoetryInfo;
        public LegionCupRoleInfo LegionCupRoleInfo;
        public FishingInfo FishingInfo;
        public HolyVaultInfo HolyVaultInfo;
        public GodFallInfo GodFallInfo;
        public MazeInfo MazeInfo;
        public CollectionStele CollectionStele;
        public HeroSpiritInfo HeroSpiritInfo;
        public JobTrialInfo JobTrialInfo;
        public OriginAltarInfo OriginAltarInfo;

        // collections
        public EquipContainer Equips;
        public HeroEquipContainer HeroEquips;
        public ItemContainer Items;
        public TeamContainer Teams;
        public UnitContainer UnitContainer;
        public CollectionContainer Collections;
        public HolyItemContainer HolyItems;
        public RewardBoardContainer RewardBoard;
        public ActivityContainer Activities;
        public ThemeContainer Themes;
        public GiftPackContainer GiftPacks;
        public ShopContainer Shops;
        public LodeContainer Lodes;
        public ThroneContainer Thrones;
        public RelicContainer Relics;
        public FriendContainer Friends;
        public SpecialUnitContainer SpecialUnit;
        public TrialNodeContainer TrialNodeContainer;
        public SecretMapNodeContainer SecretMapNodeContainer;
        public SecretMapAssignContainer SecretMapAssignContainer;
        public ShapeContainer ShapeContainer;
        public AppellationContainer Appellation;
        public HookBattleContainer HookBattles;
        public EmblemContainer Emblems;
        public DiceMapInfo DiceMapInfo;
        public DiceMapNodeContainer DiceMapNodeContainer;
        public GloryJourneyNodeContainer GloryJourneyNodeContainer;
        public FishContainer Fishs;
        public DroneContainer DroneContainer;
        public HeroSpiritContainer HeroSpiritContainer;
        public MazeNodeContainer MazeNodeContainer;
        public HeroCommentContainer HeroComments;

        /// <summary>
        /// Starts as an empty list in the constructor. Only Role can replace the list itself, but
        /// callers can still change its contents.
        /// </summary>
        public List<string> ArtifactTriggers { get; private set; }
        //---------------------------------------------dbase------------------------------------------

        #region 添加 db
        public UnitEns Castle;
        
        // advance可能添加项
        public PowerChip PowerChip;
        #endregion
        
        
        /// <summary>
        /// Lazily filled caches behind CreateTime, CreateDayStartTime and CreateTimeDesc. A value
        /// of 0 or null means the cache has not been filled yet.
        /// </summary>
        protected long m_CreateTime;
        protected long m_CreateDayStartTime;
        protected string m_CreateTimeDesc;
        
        //---------------------------------------------share------------------------------------------
        // vars temp
        protected RandomX m_Random;
        /// <summary>
        /// Per-role base seed, drawn once in InitShare from a generator seeded with ActorId.
        /// GetRandom adds the caller's seed to it.
        /// </summary>
        protected long m_RandomSeed;
        //---------------------------------------------share------------------------------------------

        // ------------------------------------------Update------------------------------------------
        public static Action<Role> Updater;
        // -----------------------------------------------------------------------------------------

        //---------------------------------------------构造------------------------------------------
        public Role(Player player, DData data) : base(player.Guid)
        {
            // Player must be set early because most forwarding members, such as Initialized,
            // SendMessage and the Log methods, dereference it.
            Player = player;
            OverflowItems = new RewardInfos();
            ArtifactTriggers = new List<string>();
            
            // new
            SerProfile = AddDObject(new SerProfileInfo(this, data));

            InitShare(data);
        }

        /// <summary>
        /// Clears overflow items before starting the base flush, so they are discarded even if the
        /// flush later fails.
        /// </summary>
        public override ETTask FlushAsync()
        {
            OverflowItems.Clear();
            return base.FlushAsync();
        }

        /// <summary>
        /// Each call returns a fresh id from IdGenerater. Nothing in Role caches it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long BuildIID()
        {
            return IdGenerater.GenerateId();
        }

        /// <summary>
        /// Takes a fresh generated id and converts it to a string with RadixHelper.UID.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string BuildGUID()
        {
            return RadixHelper.UID(IdGenerater.GenerateId());
        }

        /// <summary>
        /// Sending is delegated to the owning Player. Role keeps no message state of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SendMessage(ushort msgId, DData data)
        {
            Player.SendMessage(msgId, data);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SendMessage(ushort msgId, byte[] data)
        {
            Player.SendMessage(msgId, data);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddExtraMessage(int id)
        {
            Player.AddExtraMessage(id);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddExtraMessage(int id, object para1)
        {
            Player.AddExtraMessage(id, para1);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddExtraMessage(int id, object para1, object para2)
        {
            Player.AddExtraMessage(id, para1, para2);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddExtraMessage(int id, object para1, object para2, object para3)
        {
            Player.AddExtraMessage(id, para1, para2, para3);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddExtraMessage(int id, object para1, object para2, object para3, object para4)
        {
            Player.AddExtraMessage(id, para1, para2, para3, para4);
        }

        /// <summary>
        /// Reads the bit without changing it. Use CheckActionDirty to read and clear in one step.
        /// </summary>
        public bool IsActionDirty(int type)
        {
            return BitsHelper.CheckBit(m_DirtyActionFlags, type);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetActionDirty(int type)
        {
            BitsHelper.SetBit(ref m_DirtyActionFlags, type, true);
        }
        
        /// <summary>
        /// Test-and-clear: after SetActionDirty(3), the first CheckActionDirty(3) returns true and
        /// clears the bit, and a second call returns false until the bit is set again.
        /// </summary>
        public bool CheckActionDirty(int type)
        {
            if (!BitsHelper.CheckBit(m_DirtyActionFlags, type))return false;
            
            BitsHelper.SetBit(ref m_DirtyActionFlags, type, false);
            return true;
        }

        // 战斗准备
        public void Prepare()
        {
            m_AssignUnits.Clear();
            m_AssignArtifacts.Clear();
        }

        // 战斗设置
        public void AssignUnits(long[] iids, bool add = true)
        {
            if (iids == null) return;

            for (int i = 0; i < iids.Length; i++)
            {
                AssignUnit(iids[i], add);
            }
        }
        public bool AssignUnit(long iid, bool add = true)
        {
            if (!add)
            {
                return m_AssignUnits.Remove(iid);
            }

            return m_AssignUnits.Add(iid);
        }

        // 战斗判断
        public bool IsUnitAssign(long iid)
        {
            return m_AssignUnits.Contains(iid);
        }

        public void AssignArtifacts(long[] iids, bool add = true)
        {
            if (iids == null) return;

            for (int i = 0; i < iids.Length; i++)
            {
                AssignArtifact((int)iids[i], add);
            }
        }
        public bool AssignArtifact(int id, bool add = true)
        {
            if (!add)
            {
                return m_AssignArtifacts.Remove(id);
            }

            return m_AssignArtifacts.Add(id);
        }

        public bool IsArtifactAssign(int id)
        {
            return m_AssignArtifacts.Contains(id);
        }
        #region share
        /// <summary>
        /// The domain key is player.Guid, passed to the base in the constructor.
        /// </summary>
        public string Guid => DomainKey;
        public long ActorId { get; protected set; }
        public Player Player { get; private set; }
        public bool Initialized => Player.Initialized;
        /// <summary>
        /// Castle is not assigned anywhere in Role, so Exp falls back to 0 until it is set
        /// elsewhere.
        /// </summary>
        public long Exp => Castle?.Exp ?? 0;
        /// <summary>
        /// These getters read Figure, which exists only after InitShare has registered it.
        /// </summary>
        public string Name => Figure.Name;
        public int Level => Figure.Level;
        public int Icon => Figure.Icon;
        public int Frame => Figure.Frame;
        public int DistId => Figure.DistId;
        public int Title => Figure.Title;
        public long MaxPower => Figure.MaxPower;
        public int VipLevel => Charge.Level;
        public long LastChatTime { get; set; }

        public long CreateTime
        {
            // The cache treats 0 as empty, so a stored creation time of 0 makes every get read
            // Figure.CreateTime again.
            get => m_CreateTime == 0 ? (m_CreateTime = Figure.CreateTime) : m_CreateTime;
            set
            {
                // Writes both the cache and Figure, then recomputes the day-start and description
                // caches so all three match the new value.
                m_CreateTime = value;
                Figure.CreateTime = value;
                m_CreateDayStartTime = DateMgr.Game.GetDayStartTime(value);
                // Reads the property, which returns the value just assigned. When that value is 0,
                // it falls through to Figure.CreateTime, which was just set to 0 as well.
                m_CreateTimeDesc = DateMgr.Local.GetTimeDesc(CreateTime);
            }
        }
        /// <summary>
        /// Computed on first use from CreateTime with the game date manager's day-start function,
        /// then cached. A result of 0 is recomputed on every read.
        /// </summary>
        public long CreateDayStartTime => m_CreateDayStartTime == 0 
            ? (m_CreateDayStartTime = DateMgr.Game.GetDayStartTime(CreateTime)) 
            : m_CreateDayStartTime;
        /// <summary>
        /// Formatted with the local date manager on first use and cached until CreateTime is set
        /// again.
        /// </summary>
        public string CreateTimeDesc => m_CreateTimeDesc ?? (m_CreateTimeDesc = DateMgr.Local.GetTimeDesc(CreateTime));

        public int TotalPassLevel { get; set; }
        public int TotalCheckLevel { get; set; }

        protected void InitShare(DData data)
        {
            // Actor id is derived from the Guid string by RadixHelper.UID. It also seeds the
            // role's random generator on the next line.
            ActorId = RadixHelper.UID(Guid);
            
            m_Random = new RandomX(ActorId);
            // Drawn once per role. GetRandom then offsets this base value instead of drawing a new
            // one.
            m_RandomSeed = m_Random.Next(0xFFFFFF);

            // Figure and Profile come first, ahead of the other data objects and the containers.
            Figure = AddDObject(new FigureInfo(this, data));
            Profile = AddDObject(new PlayerProfile(this, data));
            
            Daily = AddDObject(new DailyData(this, data));
            Weekly = AddDObject(new WeeklyData(this, data));
            Monthly = AddDObject(new MonthlyData(this, data));
            
            Record = AddDObject(new RecordData(this, data));
            DailyRecord = AddDObject(new DailyRecordData(this, data));
            WeeklyRecord = AddDObject(new WeeklyRecordData(this, data));

            ProfitData = AddDObject(new ProfitData(this, data));
            Charge = AddDObject(new ChargeData(this, data));
            Explore = AddDObject(new ExploreInfo(this, data));

            LadderInfo = AddDObject(new LadderInfo(this, data));

            ResonanceInfo = AddDObject(new ResonanceInfo(this, data));
            Task = AddDObject(new TaskInfo(this, data));
            SecretMapInfo = AddDObject(new SecretMapInfo(this, data));
            DrawInfo = AddDObject(new DrawInfo(this, data));
            Legion = AddDObject(new LegionInfo(this, data));
            Trial = AddDObject(new TrialInfo(this, data));
            
            // advance添加项
            PowerChip = AddDObject(new PowerChip(this, data));
            Zodiac = AddDObject(new ZodiacInfo(this, data));
            DiamondAdventure = AddDObject(new DiamondAdventure(this, data));
            CastlePeakInfo = AddDObject(new CastlePeakInfo(this, data));
            ZoneDanInfo = AddDObject(new ZoneDanInfo(this, data));
            ZoneCup = AddDObject(new ZoneCupInfo(this, data));
            MazeInfo = AddDObject(new MazeInfo(this, data));
            JobTrialInfo = AddDObject(new JobTrialInfo(this, data));
            CastleTrainCampInfo = AddDObject(new CastleTrainCampInfo(this, data));
            TohnoInfo = AddDObject(new TohnoInfo(this, data));
            HomeGuardInfo = AddDObject(new HomeGuardInfo(this, data));
            DiceMapInfo = AddDObject(new DiceMapInfo(this, data));
            DiceMapNodeContainer = AddDContainer(new DiceMapNodeContainer(this, data));
            
            TrialTowerInfo = AddDObject(new TrialTowerInfo(this, data));
            DailyBossInfo = AddDObject(new DailyBossInfo(this, data));
            GloryJourneyInfo = AddDObject(new GloryJourneyInfo(this, data));
            AbyssInfo = AddDObject(new AbyssInfo(this, data));
            ChallengeDungeonInfo = AddDObject(new ChallengeDungeonInfo(this, data));
            EngineTalentInfo = AddDObject(new EngineTalentInfo(this, data));
            HeroPoetryInfo = AddDObject(new HeroPoetryInfo(this, data));
            LegionCupRoleInfo = AddDObject(new LegionCupRoleInfo(this, data));
            FishingInfo = AddDObject(new FishingInfo(this, data));
            HolyVaultInfo = AddDObject(new HolyVaultInfo(this, data));
            GodFallInfo = AddDObject(new GodFallInfo(this, data));
            CollectionStele = AddDObject(new CollectionStele(this, data));
            HeroSpiritInfo = AddDObject(new HeroSpiritInfo(this, data));
            OriginAltarInfo = AddDObject(new OriginAltarInfo(this, data));

            // containers
            Shops = AddDContainer(new ShopContainer(this, data));
            RewardBoard = AddDContainer(new RewardBoardContainer(this, data));
            Equips = AddDContainer(new EquipContainer(this, data));
            HeroEquips = AddDContainer(new HeroEquipContainer(this, data));
            Items = AddDContainer(new ItemContainer(this, data));
            UnitContainer = AddDContainer(new UnitContainer(this, data));
            Collections = AddDContainer(new CollectionContainer(this, data));
            ShapeContainer = AddDContainer(new ShapeContainer(this, data));
            Teams = AddDContainer(new TeamContainer(this, data));
            TrialNodeContainer = AddDContainer(new TrialNodeContainer(this, data));
            SecretMapNodeContainer = AddDContainer(new SecretMapNodeContainer(this, data));
            SecretMapAssignContainer = AddDContainer(new SecretMapAssignContainer(this, data));
            HolyItems = AddDContainer(new HolyItemContainer(this, data));
            Lodes = AddDContainer(new LodeContainer(this, data));
            Thrones = AddDContainer(new ThroneContainer(this, data));
            Relics = AddDContainer(new RelicContainer(this, data));
            Friends = AddDContainer(new FriendContainer(this, data));
            SpecialUnit = AddDContainer(new SpecialUnitContainer(this, data));
            HookBattles = AddDContainer(new HookBattleContainer(this, data));
            Appellation = AddDContainer(new AppellationContainer(this, data));
            Emblems = AddDContainer(new EmblemContainer(this, data));
            GloryJourneyNodeContainer = AddDContainer(new GloryJourneyNodeContainer(this, data));
            Fishs = AddDContainer(new FishContainer(this, data));
            DroneContainer = AddDContainer(new DroneContainer(this, data));
            HeroSpiritContainer = AddDContainer(new HeroSpiritContainer(this, data));
            MazeNodeContainer = AddDContainer(new MazeNodeContainer(this, data));
            HeroComments = AddDContainer(new HeroCommentContainer(this ,data));
            GiftPacks = AddDContainer(new GiftPackContainer(this, data));
            Activities = AddDContainer(new ActivityContainer(this, data));
            Themes = AddDContainer(new ThemeContainer(this, data));

            // others
            CultivateData = new RoleCultivateData(this);
            CacheUnits = new CacheUnits(this);
        }

        /// <summary>
        /// Reseeds and returns the single shared m_Random instance. A generator held from an
        /// earlier call is therefore reset by the next GetRandom. For example, GetRandom(5) seeds
        /// it with m_RandomSeed + 5, so a repeat call with 5 restarts from that same seed.
        /// </summary>
        public RandomX GetRandom(long seed)
        {
            m_Random.SetSeed(m_RandomSeed + seed);
            return m_Random;
        }

        /// <summary>
        /// Adds Daily.Day to the seed, so the same seed argument gives the same seed within one day
        /// and a different one once Daily.Day changes.
        /// </summary>
        public RandomX GetDailyRandom(long seed = 0)
        {
            return GetRandom(Daily.Day + seed);
        }

        /// <summary>
        /// Status checks and updates are delegated to Profile, which holds the status bits.
        /// </summary>
        public bool CheckStatus(int no)
        {
            return Profile.CheckStatus(no);
        }
        
        public void SetStatus(int no, bool flag = true)
        {
            Profile.SetStatus(no, flag);
        }

        public bool TrySetStatus(int no)
        {
            return Profile.TrySetStatus(no);
        }

        public override DData ExportToDbase()
        {
            // Takes read-only data from every registered entry except keys listed in
            // RedisConst.NoExportKeys.
            var data = new DData();
            foreach (var item in m_AllSyncableDatas)
            {
                if (RedisConst.NoExportKeys.Contains(item.Key)) continue;

                data.Set(item.Key, item.Value.GetReadOnlyData());
            }
            return data;
        }

        public override DData ExportToUpdate()
        {
            // Unlike GameWorld.ExportToUpdate, this returns an empty DData rather than null when
            // there is nothing to export.
            var data = new DData();
            foreach (var item in m_DirtyObjects)
            {
                if (RedisConst.NoExportKeys.Contains(item.DataKey)) continue;

                data.Set(item.DataKey, item.ExportToUpdate());
            }
            return data;
        }
        #endregion share
        
        // ------------------------------------------Update------------------------------------------
        public void Update()
        {
            // Does nothing when no Updater has been set.
            Updater?.Invoke(this);
        }

        public void LogInfo(string message)
        {
            // Logging goes through the owning Player rather than to a logger of its own.
            Player.LogInfo(message);
        }
        public void LogWarning(string message)
        {
            Player.LogWarning(message);
        }
        public void LogError(string message)
        {
            Player.LogError(message);
        }
        // -----------------------------------------------------------------------------------------
    }
}
