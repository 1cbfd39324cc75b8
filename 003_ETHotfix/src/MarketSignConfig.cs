/*
 * Defines a sign-in table. MarketSignConfigCategory names MarketSignConfig as its row type and
 * Theme/MarketSignConfig as its path, and stores itself in Instance after EndInit. A row holds
 * Group, No, Cond, a Desc string and three BonusId/BonusNum pairs. All of these load lazily on the
 * first getter call through Initialize.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketSignConfigCategory : ThemeConfigCategory
	{
		public static MarketSignConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketSignConfig);}}
		public override string ConfigFile {get {return "Theme/MarketSignConfig";}}

		/// <summary>
		/// The assignment follows base.EndInit(), so Instance becomes non-null only after the base
		/// initialization completes.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketSignConfig : ThemeConfig
	{
		protected int m_Group;
		public override int Group { get {Initialize();return m_Group;} protected set {m_Group = value;}}
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
		protected string m_Desc;
		public override string Desc { get {Initialize();return m_Desc;} protected set {m_Desc = value;}}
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
		/// m_HasBonus is set to true for every row of this type.
		/// </summary>
		public MarketSignConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// Desc is read with QueryString, and the rest with QueryInt. Each key equals its
			// property name.
			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			// The derived fields are filled first, then base.Initialize() runs and its result is
			// returned.
			return base.Initialize();
		}
	}
}
