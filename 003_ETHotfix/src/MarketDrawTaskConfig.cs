/*
 * Defines a task table for the draw theme. The category derives from ThemeTaskConfigCategory,
 * names MarketDrawTaskConfig as its row type and Theme/MarketDrawTaskConfig as its path, and
 * stores itself in Instance after EndInit. A row holds Group, TaskId, Cond and three
 * BonusId/BonusNum pairs. All of these are queried by name on the first property read.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketDrawTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static MarketDrawTaskConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketDrawTaskConfig);}}
		public override string ConfigFile {get {return "Theme/MarketDrawTaskConfig";}}

		/// <summary>
		/// Instance is set after base.EndInit(), and only once this method is called, so it is null
		/// before then.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketDrawTaskConfig : ThemeTaskConfig
	{
		protected int m_Group;
		public override int Group { get {Initialize();return m_Group;} protected set {m_Group = value;}}
		protected int m_TaskId;
		public override int TaskId { get {Initialize();return m_TaskId;} protected set {m_TaskId = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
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
		/// The constructor only sets m_HasBonus to true. Field values arrive later, on the first
		/// getter call.
		/// </summary>
		public MarketDrawTaskConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// Group, TaskId and Cond override ThemeTaskConfig members, so base-class code that
			// reads them also triggers this lazy load.
			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			return base.Initialize();
		}
	}
}
