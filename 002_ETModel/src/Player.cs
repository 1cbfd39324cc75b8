/*
 * Represents one player on the server, tying a login User, a game Role and a network PlayerSession
 * together, and forwards many read-only getters to the Role. It caches the reply to the last
 * processed RPC by cookie, so a retried request can be answered from the cache instead of being
 * run again. Between BeginProcess and EndProcess it gathers outgoing notices into pooled
 * collections, dropping or merging repeats by key, and returns them as one array; outside that
 * window each notice is sent at once. Action hooks and inactive recycling go through static
 * delegates, and heartbeats go through AsyncEvent.HeartBeat. All sends go out only through a
 * connected Session.
 */
using System;
using System.Collections.Generic;
using ET.Server;

namespace ETModel
{
	public class Player : Entity
	{
		/// <summary>
		/// Return values of HasRpcCommandProcessed.
		/// </summary>
		public const int COMMAND_HASNOT_PROCESSED = 0;
		public const int COMMAND_HAS_PROCESSED = 1;
		public const int COMMAND_IS_NOT_SYNCED = 2;
		/// <summary>
		/// Cookie and reply of the last command stored by MarkCommandHasProcessed. A value of -1
		/// with a null reply means nothing is cached, so any cookie of 0 or more passes as new.
		/// </summary>
		private int m_LastResponseCookie = -1;
		private DData m_LastResponse;
		
		public DData Other = new DData();

		public User User; //当前登录的账户
		public Role Role; //当前角色
		
		public PlayerSession Session;
		
		public int NextExp;
		
		public void ClearProcessedRpcCommand()
		{
			m_LastResponseCookie = -1;
			m_LastResponse = null;
		}

		/// <summary>
		/// Compares an incoming cookie with the cached one. With 7 cached, a retry of 7 gives
		/// COMMAND_HAS_PROCESSED and 8 gives COMMAND_HASNOT_PROCESSED. A 7 without retry, or any
		/// lower cookie, gives COMMAND_IS_NOT_SYNCED, so new commands must carry rising cookies.
		/// </summary>
		public int HasRpcCommandProcessed(int cookie, bool retry)
		{
			if (retry==true && cookie == m_LastResponseCookie)
				return COMMAND_HAS_PROCESSED;//返回缓存
			if (cookie > m_LastResponseCookie)
				return COMMAND_HASNOT_PROCESSED;//继续执行
			return COMMAND_IS_NOT_SYNCED;//客户端状态落后了
		}
		/// <summary>
		/// Returns the cached reply object itself after rewriting its error code in place. A code
		/// of 0 becomes 4, any code other than 4 or 5 becomes 5, and 4 or 5 is left as is, so a
		/// second call returns the same code.
		/// </summary>
		public DData GetLastCommandResponse()
		{
			var rp = m_LastResponse;
			var err = ErrType.GetError(rp);
			if (err == 5 || err == 4)
				return rp; //如果还没有赋值 或者 正在reLogin中，那么就返回一个内容为空的
			ErrType.SetError(rp, err == 0 ? 4 : 5);
			return rp;
		}
		public int GetLastCommandCookie()
		{
			return m_LastResponseCookie;
		}
		/// <summary>
		/// Stores the reply so that a later retry with the same cookie can be answered through
		/// GetLastCommandResponse.
		/// </summary>
		public void MarkCommandHasProcessed(int cookie, DData response)
		{
			m_LastResponseCookie = cookie;
			m_LastResponse = response;
		}

		/// <summary>
		/// Static hook shared by every Player; while it is unset, BeginAction does nothing.
		/// </summary>
		public static Action<Player, bool> BeginActionProxy;

		public void BeginAction(bool isCmd = false)
		{
			BeginActionProxy?.Invoke(this, isCmd);
		}

		/// <summary>
		/// While this is unset, EndAction completes without awaiting anything.
		/// </summary>
		public static Func<Player, bool, ETTask> EndActionProxy;

		public async ETTask EndAction(bool isCmd = false)
		{
			if (EndActionProxy != null)
				await EndActionProxy(this, isCmd);
		}

	    /// <summary>
	    /// Batch state: m_SingleMsg maps a key to a message already queued, so repeats can be
	    /// dropped or merged, and m_ExtraMessages holds the queued messages in order. Both come
	    /// from Pools in BeginProcess and go back in EndProcess, and null means no batch is open.
	    /// </summary>
	    private Dictionary<(int, object, object), DData> m_SingleMsg;
		private List<DData> m_ExtraMessages;
		private bool m_InProcess = false;

		/// <summary>
		/// Opens a batch. If one is already open, it logs the mismatch and keeps the current
		/// collections, so the messages queued so far are kept.
		/// </summary>
		public void BeginProcess()
		{
			m_InProcess = true;
			if (m_ExtraMessages != null)
			{
				Log.Error($"角色:{ActorId},BeginProcess答复打包没有配对。");
				return;
			}
			m_SingleMsg = Pools.GetDict<(int, object, object), DData>(); 
			m_ExtraMessages = Pools.GetList<DData>();
		}

		/// <summary>
		/// Closes the batch and returns its messages, or null when none were queued or no batch was
		/// open. The messages are copied into an array before both collections go back to the pool.
		/// </summary>
		public DData[] EndProcess()
		{
			m_InProcess = false;
			if (m_ExtraMessages == null)
			{
				Log.Error($"角色:{ActorId},EndProcess答复打包没有配对");
				return null;
			}

			DData[] result = null;
			if (m_ExtraMessages.Count > 0)
				result = m_ExtraMessages.ToArray();
			Pools.Release(m_SingleMsg);
			m_SingleMsg = null;
			Pools.Release(m_ExtraMessages);
			m_ExtraMessages = null;
			return result;
		}

		public bool IsProcess()
		{
			return m_InProcess;
		}
		
		/// <summary>
		/// Queues into the open batch. With no batch open, it sends the message at once under id 5,
		/// and SendMessage drops it while the player is not connected.
		/// </summary>
		private void AddExtraMessage(DData data)
		{
			if (m_ExtraMessages == null)
			{
				SendMessage(5, data);
				return;
			}
			m_ExtraMessages.Add(data);
		}

		public void AddExtraMessage(int id)
		{
			// When no batch is open, m_SingleMsg is null and "?? false" lets the message through,
			// so it is sent at once. Within a batch, a repeat of the
			// same id is dropped.
			if (m_SingleMsg?.ContainsKey((id, 0,0 )) ?? false)
				return;
			var msg = new DData(1);
			msg.Set("id", id);
			AddExtraMessage(msg);
			m_SingleMsg?.TryAdd((id, 0, 0), msg);
		}

		public void AddExtraMessage(int id, object para1)
		{
			// Same rule as the one-argument overload. The key is (id, para1, 0), so a repeat with
			// equal id and para1 is dropped, and outside a batch the message is sent at once.
			if (m_SingleMsg?.ContainsKey((id, para1, 0)) ?? false)
				return;
			var msg = new DData(2);
			msg.Set("id", id);
			msg.Set("p1", para1);
			AddExtraMessage(msg);
			m_SingleMsg?.TryAdd((id, para1, 0), msg);
		}
		
		public void AddExtraMessage(int id, object para1, object para2)
		{
			var msg = new DData(2);
			// A hit on (id, para1, para2) returns early. When no batch is open, "?? false" lets
			// the message through, so it is sent at once.
			if (m_SingleMsg?.TryGetValue((id, para1, para2), out msg) ?? false)
				return;
			// A miss in TryGetValue leaves msg null, so a fresh message is made. Outside a batch
			// the lookup is skipped and the instance from the first line is kept.
			if (msg == null)
				msg = new DData(2);
			msg.Set("id", id);
			msg.Set("p1", para1);
			msg.Set("p2", para2);
			AddExtraMessage(msg);
			m_SingleMsg?.TryAdd((id, para1, para2), msg);
		}
		
		public void AddExtraMessage(int id, object para1, object para2, object para3)
		{
			var msg = new DData(2);
			// On a hit, para3 overwrites p3 on the message already queued, so the last value in a
			// batch wins. Outside a batch the lookup is skipped and a new message is sent at
			// once.
			if (m_SingleMsg?.TryGetValue((id, para1, para2), out msg) ?? false)
			{
				msg.Set("p3", para3);
				return;
			}
			if (msg == null)
				msg = new DData(2);
			msg.Set("id", id);
			msg.Set("p1", para1);
			msg.Set("p2", para2);
			msg.Set("p3", para3);
			AddExtraMessage(msg);
			m_SingleMsg?.TryAdd((id, para1, para2), msg);
		}
		
		/// <summary>
		/// This overload does no key lookup, so every call queues or sends a new message, even
		/// within a batch.
		/// </summary>
		public void AddExtraMessage(int id, object para1, object para2, object para3, object para4)
		{
			var msg = new DData(2);
			msg.Set("id", id);
			msg.Set("p1", para1);
			msg.Set("p2", para2);
			msg.Set("p3", para3);
			msg.Set("p4", para4);
			AddExtraMessage(msg);
		}

		/// <summary>
		/// Sends the exported User under id 9, and does nothing before Login has set a User.
		/// </summary>
		public void SyncUser()
		{
			if (User != null)
				SendMessage(9, User.Export());
		}

		public void Horn(byte[] data)
		{
			SendMessage(8, data);
		}

		/// <summary>
		/// Wraps the type and the arguments into one DData and sends it under id 8, the same id the
		/// byte-array overload uses.
		/// </summary>
		public void Horn(int type, params object[] args)
		{
			var d = new DData(2);
			d.Set("type", type);
			d.Set("data", args);
			SendMessage(8, d);
		}
		
		public bool IsLogined => User != null;

		/// <summary>
		/// Tears down in order: the session is disposed and dropped, then the Role, then the User
		/// link and the RPC cache are cleared. Afterwards IsConnected and IsLogined both read
		/// false.
		/// </summary>
		protected override void OnDisposed()
		{
			base.OnDisposed();

			Initialized = false;
			Session?.Dispose();
			Session = null;
			
			Role?.Dispose();
			Role = null;
			User = null;

			ClearProcessedRpcCommand();
		}

		#region 心跳

		/// <summary>
		/// Minimum gap between automatic heartbeats, in the units of DateMgr.Game.Now, shared by
		/// every Player.
		/// </summary>
		public static int INTERVAL_HEART_BEAT = 30;
		
		//秒
		public long LastHeartBeatTime { get; set; }

		/// <summary>
		/// Always publishes with true and resets the mark, so the next TryTriggerHeartBeat waits a
		/// full interval.
		/// </summary>
		public ETTask TriggerHeartBeatManual()
		{
			LastHeartBeatTime = DateMgr.Game.Now;
			return AsyncEvent.HeartBeat.Publish(this, true);
		}

		/// <summary>
		/// With the last heartbeat at 100 and an interval of 30, a call at 129 returns without
		/// publishing. A call at 130 moves the mark to 130 and publishes with false.
		/// </summary>
		public async ETTask TryTriggerHeartBeat()
		{
			var now = DateMgr.Game.Now;
			if (now - LastHeartBeatTime < INTERVAL_HEART_BEAT)
				return;
			
			LastHeartBeatTime = now;
			await AsyncEvent.HeartBeat.Publish(this, false);
		}

		public static Action<Player, bool> RecycleInactiveProxy;

		/// <summary>
		/// Hands off to the static hook; with none assigned, nothing is recycled.
		/// </summary>
		public void RecycleIfInactive(bool save = false)
		{
			RecycleInactiveProxy?.Invoke(this, save);
		}
		#endregion

		/// <summary>
		/// The doubled braces print literal braces. Name and Level read through Role, so this needs
		/// a Role to be set.
		/// </summary>
		public override string ToString()
		{
			return $"{{ Guid:{Guid}, Name:{Name}, Level:{Level}, Account:{Account}, Connected:{IsConnected} }}";
		}

		public long ActorId => Id;

		public string Guid { get; set; }
		public string Account => User?.Index;
		public string AccountR => User?.UserId;
		public string Channel => User?.Channel;
		public GameChannel ChannelType => User.ChannelType;
		/// <summary>
		/// Falls back to 0 when there is no User. The string getters below fall back to an empty
		/// string, while Account, AccountR and Channel give null.
		/// </summary>
		public int ChannelId => User?.ChannelId ?? 0;
		public string Media => User !=null? User.Media : string.Empty;
		public string OSType => User !=null? User.OSType : string.Empty;
		public string OSVersion => User !=null? User.OSVersion : string.Empty;
		public string DeviceId => User !=null? User.DeviceId : string.Empty;
		public string DeviceModel => User !=null? User.DeviceModel : string.Empty;
		public string Manufacturer => User !=null? User.Manufacturer : string.Empty;
		public string UniqueId => User !=null? User.UniqueId : string.Empty;
		public string MacAddress => User !=null? User.MacAddress : string.Empty;
		public string Imei => User !=null? User.Imei : string.Empty;
		public string AdvertId => User !=null? User.AdvertId : string.Empty;
		/// <summary>
		/// True only when a User is set, the app is in review, and that user has IsLimitReview set.
		/// </summary>
		public bool IsInReviewHide => User != null && (App.IsInReview && User.IsLimitReview);
		/// <summary>
		/// This getter, and every getter from Profile down, reads Role directly, so each one
		/// requires a Role to be set.
		/// </summary>
		public long CreateTime => Role.CreateTime;
		public long CreateDayStartTime => Role.CreateDayStartTime;
		/// <summary>
		/// Adds one to the day span from creation, so a span of 0 gives day 1.
		/// </summary>
		public int CreateDay => DateMgr.Game.GetDayStartSpan(CreateTime) + 1;

		// 是否在线
		public bool IsConnected => Session != null && Session.IsConnected;

		public bool Initialized { get; set; }

		public void Bind(PlayerSession session)
		{
			Session = session;
		}

		/// <summary>
		/// Clears the session only if it is the one bound now, so a late unbind from an older
		/// session leaves a newer binding in place.
		/// </summary>
		public void Unbind(PlayerSession session)
		{
			if (Session == session)
			{
				Session = null;
				Logout();
			}
		}

		public void Login(User user)
		{
			User = user;
		}

		public void Logout()
		{
		}

		/// <summary>
		/// While the player is not connected, the message is dropped without notice and is not kept
		/// for later delivery.
		/// </summary>
		public void SendMessage(ushort msgId, DData data)
		{
			if (IsConnected)
				Session.SendMessage(msgId, data);
		}

		public void SendMessage(ushort msgId, byte[] data)
		{
			if (IsConnected)
				Session.SendMessage(msgId, data);
		}

		/// <summary>
		/// Prefixes the text with Guid and Name, and Name reads Role, so a Role must be set.
		/// </summary>
		public void LogInfo(string message)
		{
			Log.Info($"[{Guid}-{Name}]: {message}");
		}

		public void LogWarning(string message)
		{
			Log.Warning($"[{Guid}-{Name}]: {message}");
		}

		public void LogError(string message)
		{
			Log.Error($"[{Guid}-{Name}]: {message}");
		}

		public PlayerProfile Profile => Role.Profile;				// 个人信息
		public FigureInfo Figure => Role.Figure;					// [废弃]形象信息:在形象数值化后可以直接装备计算，就不要小花样了
		public DailyData Daily => Role.Daily;						// 日常数据
		public WeeklyData Weekly => Role.Weekly;					// 周日常
		public MonthlyData Monthly => Role.Monthly;					// 月日常
		public ChargeData Charge => Role.Charge;					// 充值商品
		public ActivityContainer Activities => Role.Activities;		// 活动容器
		public ShopContainer Shops => Role.Shops;					// 商店信息
		public LadderInfo LadderInfo => Role.LadderInfo;			// 天梯信息
		public ResonanceInfo ResonanceInfo => Role.ResonanceInfo;	// 共鸣信息
		public TaskInfo TaskInfo => Role.Task;						// 任务数据
		public ProfitData ProfitData => Role.ProfitData;			// 收益数据

		public UnitContainer UnitContainer => Role.UnitContainer;	// 角色英雄容器
		public EquipContainer Equips => Role.Equips;				// 角色装备信息
		public HeroEquipContainer HeroEquips => Role.HeroEquips;	// 角色英雄装备信息
		public ItemContainer ItemContainer => Role.Items;			// 角色道具信息
		public RewardBoardContainer RewardBoard => Role.RewardBoard;// 角色奖励版容器

		public TeamContainer TeamContainer => Role.Teams;			// 角色队伍容器
		public CollectionContainer Collections => Role.Collections;	// 角色图鉴容器 

		public ExploreInfo ExploreInfo => Role.Explore;				// 角色探险功能
		public SecretMapInfo SecretMapInfo => Role.SecretMapInfo;	// 角色秘境功能
		public LegionInfo Legion => Role.Legion;					// 角色军团功能信息
		public DrawInfo DrawInfo => Role.DrawInfo;					// 角色抽卡功能
		public TrialInfo Trial => Role.Trial;						// 角色试炼功能接口
		public ZodiacInfo Zodiac => Role.Zodiac;					// 角色黄道功能接口
		public DiamondAdventure DiamondAdventure => Role.DiamondAdventure; // 角色钻石冒险计划
		public CastlePeakInfo CastlePeakInfo => Role.CastlePeakInfo;// 角色巅峰之战信息
		public CastleTrainCampInfo CastleTrainCampInfo => Role.CastleTrainCampInfo; // 角色之城训练营数据
		public ZoneDanInfo ZoneDanInfo => Role.ZoneDanInfo;			// 角色区服排行信息
		
		public TohnoInfo TohnoInfo => Role.TohnoInfo; // 托管推图
		public HomeGuardInfo HomeGuardInfo => Role.HomeGuardInfo;	// 家园守卫
		public TrialTowerInfo TrialTowerInfo => Role.TrialTowerInfo;
		public FishingInfo FishingInfo => Role.FishingInfo;
		public JobTrialInfo JobTrialInfo => Role.JobTrialInfo;
		
		public MazeInfo MazeInfo => Role.MazeInfo;                 // 角色迷宫信息
		public MazeNodeContainer MazeNodeContainer => Role.MazeNodeContainer;  // 角色迷宫节点容器		
		public RelicContainer Relics => Role.Relics;               // 角色圣物容器
		public TrialNodeContainer TrialNodeContainer => Role.TrialNodeContainer; // 角色挑战缔造者节点容器
		public SecretMapNodeContainer SecretMapNodeContainer => Role.SecretMapNodeContainer;
		public SecretMapAssignContainer SecretMapAssignContainer => Role.SecretMapAssignContainer;
		public ShapeContainer ShapeContainer => Role.ShapeContainer;

		public HolyItemContainer HolyItems => Role.HolyItems;
		public LodeContainer Lodes => Role.Lodes;
		public ThroneContainer Thrones => Role.Thrones;
		public SpecialUnitContainer SpecialUnit => Role.SpecialUnit;
		public AppellationContainer Appellation => Role.Appellation;

		public HookBattleContainer HookBattles => Role.HookBattles; //角色挂机战容器
		public EmblemContainer Emblems => Role.Emblems;				// 角色徽章容器
		public FishContainer Fishs => Role.Fishs;

		public UnitEns Castle => Role.Castle;//城堡的英雄
		public PowerChip PowerChip => Role.PowerChip;//动力芯片功能容器
		
		public DiceMapInfo DiceMapInfo => Role.DiceMapInfo;
		public DiceMapNodeContainer DiceMapNodeContainer => Role.DiceMapNodeContainer;
		public GodFallInfo GodFallInfo => Role.GodFallInfo;

		public DailyBossInfo DailyBossInfo => Role.DailyBossInfo;

		public GloryJourneyInfo GloryJourneyInfo => Role.GloryJourneyInfo;
		public GloryJourneyNodeContainer GloryJourneyNodeContainer => Role.GloryJourneyNodeContainer;

		public AbyssInfo AbyssInfo => Role.AbyssInfo;
		
		public ChallengeDungeonInfo ChallengeDungeonInfo => Role.ChallengeDungeonInfo; // 角色挑战本功能接口

		public EngineTalentInfo EngineTalentInfo => Role.EngineTalentInfo; // 角色天赋机械功能接口
		public HeroPoetryInfo HeroPoetryInfo => Role.HeroPoetryInfo; // 角色诗歌功能接口

		public HeroSpiritContainer HeroSpiritContainer => Role.HeroSpiritContainer; //角色之灵容器
		public CollectionStele CollectionStele => Role.CollectionStele; //图鉴石碑
		public HeroSpiritInfo HeroSpiritInfo => Role.HeroSpiritInfo;//角色之灵功能接口
		
		public long Exp => Role.Exp;					// 战斗经验
		public string Name => Role.Name;				// 角色名字
		public int Level => Role.Level;					// 角色等级
		public int Icon => Role.Icon;					// 角色图标：头像
		public int Frame => Role.Frame;					// 角色图标：头像框
		public long MaxPower => Role.MaxPower;			// 角色最高战力
		public int TotalPassLevel => Role.TotalPassLevel;// 角色最高通关
		public int TotalCheckLevel=> Role.TotalCheckLevel;//角色最高检查点关卡
		public int Title => Role.Title;					//称号

		/// <summary>
		/// Status flags are kept on Role, and these three methods only forward to it.
		/// </summary>
		public bool CheckStatus(int no)
		{
			return Role.CheckStatus(no);
		}

		public void SetStatus(int no, bool flag = true)
		{
			Role.SetStatus(no, flag);
		}

		public bool TrySetStatus(int no)
		{
			return Role.TrySetStatus(no);
		}

	}
}
