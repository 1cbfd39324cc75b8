/*
 * Loads team formation rows and turns them into battle team data. TeamConfigCategory builds a full
 * team record from a row and picks a guard unit from slot data, while TeamConfig holds the
 * numbered team constants, converts between team numbers and TeamType values, and reads per-team
 * rules from RoleTeamConfigCategory. Castle, Level and Other load on first access, and Create
 * makes an in-memory row that skips that load.
 */
using System;
using System.Collections.Generic;
using ETModel;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
	[ConfigAttribute(ETHotfix.ConfigType.Team)]
	public class TeamConfigCategory: ACategory<TeamConfig>
	{
		public static TeamConfigCategory Instance;

		/// <summary>
		/// Builds an outer record holding the ExtTeam fields copied from the row's Other data, with
		/// the formation nested under team as TeamType, SlotInfos and an optional Shape.
		/// </summary>
		public DData GetFullTeam(int configId, TeamType teamType = TeamType.Ring)
		{
			TeamConfig teamConfig = Get(configId);
			DData db = new DData();
			var team = new DData();
			team.Set("TeamType", teamType);
			team.Set("SlotInfos", BattleHelper.ExchangeDb(teamConfig));
			int shape = teamConfig.Other.QueryInt("Shape");
			// Shape is written only when positive, so a missing or zero value leaves the key out.
			if (shape > 0) team.SetInt("Shape" ,shape);

			DData extTeam = teamConfig.Other.QueryData("ExtTeam");
			if (extTeam != null)
				DDataHelper.CopyEx(db, extTeam);
			// Flags the record when the copied ExtTeam data supplied a Name.
			if(db.ContainsKey("Name"))
				db.SetBoolean("isLocalName", true);
			
			db.SetData("team", team);
			return db;
		}

		/// <summary>
		/// Scans SlotInfos in list order and returns the UnitId of the first slot numbered 101 to
		/// 106 inclusive; a null record, a missing or empty list, or no slot in range all give
		/// 12002. Example: slots 3, 104, 102 return the unit in slot 104.
		/// </summary>
		public int GetFirstGuard(DData teamDb)
        {
			if (teamDb == null) return 12002;
			List<DData> slotInfos = teamDb.QueryDataList("SlotInfos");
			if (slotInfos != null && slotInfos.Count > 0)
			{
				for (int i = 0; i < slotInfos.Count; i++)
				{
					var db = slotInfos[i];
					int slot = db.QueryInt("Slot");
					if (slot >= 101 && slot <= 106)
						return db.QueryInt("UnitId");
				}
			}
			return 12002;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(TeamConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "TeamConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// One team row plus the team number constants; numbers between Common and Revision map to
	/// TeamType values offset by 100.
	/// </summary>
	public class TeamConfig : IConfig
	{
		public const int Null = 0;

		#region Team1-1
		/// <summary>
		/// 默认队, 未登录，新玩家
		/// </summary>
		public const int Default = 1;
		#endregion

		#region Team30-99
		/// <summary>
		/// 普通助战
		/// </summary>
		public const int Common = 30;
		/// <summary>
		/// 远征PVP.
		/// </summary>
		public const int TeamPVP = 31;
		/// <summary>
		/// 试炼战场
		/// </summary>
		public const int Trial = 32;
		/// <summary>
		/// 主题关
		/// </summary>
		public const int ThemeHero = 33;
		/// <summary>
		/// 挑战Boss。
		/// </summary>
		public const int ExercisePve = 34;
		/// <summary>
		/// 挑战PlayerNPC。
		/// </summary>
		public const int ExercisePvp = 35;
		/// <summary>
		/// 秘境
		/// </summary>
		public const int SecretMap = 36;
		/// <summary>
		/// 公会战防守队
		/// </summary>
		public const int LegionWarDef = 37;
		/// <summary>
		/// 公会战进攻队
		/// </summary>
		public const int LegionWarAtk = 38;
		/// <summary>
		/// 试炼之塔
		/// </summary>
		public const int TrialTowerSingle = 39;
		/// <summary>
		/// 世界Boss复兴
		/// </summary>
		public const int BossRise = 40;
		/// <summary>
		/// 英雄吟
		/// </summary>
		public const int HeroPoetry = 41;
		/// <summary>
		/// 挑战副本
		/// </summary>
		public const int ChallengeDungeon1 = 42;
		public const int ChallengeDungeon2 = 43;
		public const int ChallengeDungeon3 = 44;
		/// <summary>
		/// 神秘宝物
		/// </summary>
		public const int HolyVault = 45;
		/// <summary>
		/// 神陨副本
		/// </summary>
		public const int GodFall1 = 46;
		public const int GodFall2 = 47;
		public const int GodFall3 = 48;
		/// <summary>
		/// 多重迷宫
		/// </summary>
		public const int Maze = 49;
		/// <summary>
		/// 职业试炼
		/// </summary>
		public const int JobTrial1 = 50;
		public const int JobTrial2 = 51;
		public const int JobTrial3 = 52;
		/// <summary>
		/// 虚空战场
		/// </summary>
		public const int VoidClash1 = 53;
		public const int VoidClash2 = 54;
		public const int VoidClash3 = 55;
		/// <summary>
		/// 神陨副本
		/// </summary>
		public const int GodFall4 = 56;
		public const int GodFall5 = 57;
		#endregion

		#region Team1000+
		/// <summary>
		/// 主角部署。
		/// </summary>
		public const int Revision = 1000;
		/// <summary>
		/// 引导编队。
		/// </summary>
		public const int ShapeGuide_Left = 5;
		/// <summary>
		/// 引导编队。
		/// </summary>
		public const int ShapeGuide_Right = 6;
		/// <summary>
		/// 首充编队。
		/// </summary>
		public const int FirstCharge = 7;
		public const int FirstCharge2 = 8;
		public const int FirstCharge3 = 9;
		/// <summary>
		/// 模拟器。
		/// </summary>
		public const int Simulate = 9999;
		/// <summary>
		/// 模拟器玩家方阵。
		/// </summary>
		public const int SimulatePlayer = 10001;
		public const int Narcissus = 10002;
		#endregion

		protected int m_Castle;
		protected int m_Level;
		protected DData m_Other;
		
		/// <summary>
		/// Makes a row with no table data behind it: m_Initialized is set, so Initialize returns
		/// early and the getters keep the given Castle and Level, while Other stays null.
		/// </summary>
		public static TeamConfig Create(int castleId, int level = 1)
		{
			return new TeamConfig { m_Initialized = true, Id = 0, Castle = castleId, Level = level};
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static TeamType GetTeamType(int teamNo)
		{
			// Numbers strictly between Common and Revision shift to 100 and up, e.g. 33 becomes
			// (TeamType)103; Common itself and every other number cast unchanged.
			if (teamNo > Common && teamNo < Revision) return (TeamType)(100 + (teamNo - Common));
			return (TeamType)teamNo;
		}

		/// <summary>
		/// 获取阵容id
		/// </summary>
		/// <param name="type">兼容以前使用type的存储方式</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int GetTeam(TeamType type)
		{
			// Inverse of GetTeamType: values 100 to 999 shift back, e.g. 103 gives 33 and 100
			// gives Common; zero or negative values give Default.
			if ((int)type >= 100 && (int)type < Revision) return Common + ((int)type - 100);
			int team = (int)type;
			if (team <= Null) return Default;
			return team;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsSpecial(int no)
        {
			// Any number above Common counts, including Revision and the simulator numbers.
			return no > Common;
        }

		/// <summary>
		/// Reinforcement is allowed unless a RoleTeam entry exists for the number and sets
		/// NoAssist.
		/// </summary>
		public static bool EnableReinforcement(int teamNo)
		{
			var conf = RoleTeamConfigCategory.Instance.Get(teamNo);
			if (conf != null && conf.NoAssist) return false;
			return true;
		}

		/// <summary>
		/// True only when a RoleTeam entry exists with CanEmpty set.
		/// </summary>
		public static bool CanAllGuardDown(int teamNo)
		{
			var conf = RoleTeamConfigCategory.Instance.GetConfig(teamNo);
			if (conf != null && conf.CanEmpty) return true;
			return false;
		}

		/// <summary>
		/// Defaults to true; a RoleTeam entry with either CanEmpty or NoAutoFill turns it off.
		/// </summary>
		public static bool ShouldAutoFill(int teamNo)
		{
			var conf = RoleTeamConfigCategory.Instance.GetConfig(teamNo);
			if (conf != null)
			{
				if (conf.CanEmpty || conf.NoAutoFill) return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsMultiSkillMutex(TeamType teamType)
		{
			// Converts the TeamType to a team number first, so TeamType values of 100 and up are
			// checked under their team number.
			return IsMultiSkillMutex(TeamConfig.GetTeam(teamType));
		}

		public static bool IsMultiSkillMutex(int teamNo)
		{
			var roleTeamConfig = RoleTeamConfigCategory.Instance.GetConfig(teamNo);
			if (roleTeamConfig != null && roleTeamConfig.SkillMutex) return true;
			return false;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsLinkNo(int no)
		{
			return no == SecretMap;
		}

		/// <summary>
		/// 获取主动技能数量
		/// </summary>
		/// <param name="teamType"></param>
		/// <returns></returns>
		public static int GetMaxShapeSkillCount(TeamType teamType)
		{
			// Starts from the shape factory slot count and lowers it to CastleSkill only when that
			// is positive and smaller, e.g. 4 slots with CastleSkill 2 gives 2, while 0 or 6 gives
			// 4.
			int maxCastle = ShapeFactoryConfigCategory.Instance.GetSlotCount();
			var roleTeamConfig = RoleTeamConfigCategory.Instance.GetConfig(teamType);
			if (roleTeamConfig != null && roleTeamConfig.CastleSkill > 0
				&& roleTeamConfig.CastleSkill < maxCastle) maxCastle = roleTeamConfig.CastleSkill;
		
			return maxCastle;
		}

		public static int GetMaxCollectSkillCount(TeamType teamType)
		{
			// Same capping rule as GetMaxShapeSkillCount, starting from the length of
			// CommonConfig.CollectionSlots.
			int maxSkill = CommonConfig.CollectionSlots.Length;
			var roleTeamConfig = RoleTeamConfigCategory.Instance.GetConfig(teamType);
			if (roleTeamConfig != null && roleTeamConfig.CollectSkill > 0
				&& roleTeamConfig.CollectSkill < maxSkill) maxSkill = roleTeamConfig.CollectSkill;

			return maxSkill;
		}

		public TeamConfig()
		{
			this.m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			this.Castle = this.QueryInt("Castle");
			this.Level = this.QueryInt("Level");
			// Other is a nested data block; GetFullTeam reads Shape and ExtTeam from it.
			this.Other = this.QueryDataS("Other");
			return base.Initialize();
		}

		public int Castle
		{
			get
			{
				Initialize();
				return m_Castle;
			}
			protected set
			{
				m_Castle = value;
			}
		}

		public int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}
		
		public DData Other
		{
			get
			{
				Initialize();
				return m_Other;
			}
			protected set
			{
				m_Other = value;
			}
		}
	}
}
