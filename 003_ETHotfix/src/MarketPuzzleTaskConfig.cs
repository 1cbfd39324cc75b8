/*
 * Defines puzzle tasks. MarketPuzzleTaskConfigCategory derives from ThemeTaskConfigCategory, names
 * MarketPuzzleTaskConfig as its row type and Theme/MarketPuzzleTaskConfig as its path, and stores
 * itself in Instance after EndInit. A row holds No, TaskId, Cond, TaskArg, Reset and three
 * BonusId/BonusNum pairs. All of these are queried by name when any property is first read.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketPuzzleTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static MarketPuzzleTaskConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketPuzzleTaskConfig);}}
		public override string ConfigFile {get {return "Theme/MarketPuzzleTaskConfig";}}

		/// <summary>
		/// base.EndInit() finishes before Instance is assigned, so Instance is null until then.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketPuzzleTaskConfig : ThemeTaskConfig
	{
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		protected int m_TaskId;
		public override int TaskId { get {Initialize();return m_TaskId;} protected set {m_TaskId = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
		protected int m_TaskArg;
		public override int TaskArg { get {Initialize();return m_TaskArg;} protected set {m_TaskArg = value;}}
		protected int m_Reset;
		public override int Reset { get {Initialize();return m_Reset;} protected set {m_Reset = value;}}
		protected int m_BonusId1;
		public int BonusId1 { get {Initialize();return m_BonusId1;} protected set {m_BonusId1 = value;}}
		protected int m_BonusNum1;
		public int BonusNum1 { get {Initialize();return m_BonusNum1;} protected set {m_BonusNum1 = value;}}
		protected int m_BonusId2;
		public int BonusId2 { get {Initialize();return m_BonusId2;} protected set {m_BonusId2 = value;}}
		protected int m_BonusNum2;
		public int BonusNum2 { get {Initialize();return m_BonusNum2;} protected set {m_BonusNum2 = value;}}
		protected int m_BonusId3;
		public int BonusId3 { get {Initialize();return m_BonusId3;} protected set {m_BonusId3 = value;}}
		protected int m_BonusNum3;
		public int BonusNum3 { get {Initialize();return m_BonusNum3;} protected set {m_BonusNum3 = value;}}
	
		/// <summary>
		/// m_HasBonus is set true at construction, before any query has run.
		/// </summary>
		public MarketPuzzleTaskConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// No, TaskId, Cond, TaskArg and Reset override ThemeTaskConfig members, so reading
			// them through the base type also triggers this load.
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			// base.Initialize() runs last, after every derived field is in place, and its result
			// is returned.
			return base.Initialize();
		}
	}
}
