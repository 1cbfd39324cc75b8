/*
 * Defines a shop table. MarketShopConfigCategory names MarketShopConfig as its row type and
 * Theme/MarketShopConfig as its path, and publishes itself in Instance after base.EndInit(). A row
 * holds Loops, No, Group, Reset, Cond, Icon, Worth, two integer arrays and one BonusId/BonusNum
 * pair. Each getter calls Initialize first, so the row is queried on its first read.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MarketShopConfigCategory : ThemeConfigCategory
	{
		public static MarketShopConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketShopConfig);}}
		public override string ConfigFile {get {return "Theme/MarketShopConfig";}}

		/// <summary>
		/// Instance is published only after base.EndInit() returns, so it is null before this
		/// category finishes initializing.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketShopConfig : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops { get {Initialize();return m_Loops;} protected set {m_Loops = value;}}
		protected int m_No;
		public override int No { get {Initialize();return m_No;} protected set {m_No = value;}}
		protected int m_Group;
		public override int Group { get {Initialize();return m_Group;} protected set {m_Group = value;}}
		protected int m_Reset;
		public override int Reset { get {Initialize();return m_Reset;} protected set {m_Reset = value;}}
		protected int m_Cond;
		public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;}}
		protected string m_Icon;
		public override string Icon { get {Initialize();return m_Icon;} protected set {m_Icon = value;}}
		protected int m_Worth;
		public override int Worth { get {Initialize();return m_Worth;} protected set {m_Worth = value;}}
		/// <summary>
		/// The CostItems and CostNums getters return the stored array reference, not a copy. Any
		/// write into the returned array changes the row itself.
		/// </summary>
		protected int[] m_CostItems;
		public override int[] CostItems { get {Initialize();return m_CostItems;} protected set {m_CostItems = value;}}
		protected int[] m_CostNums;
		public override int[] CostNums { get {Initialize();return m_CostNums;} protected set {m_CostNums = value;}}
		protected int m_BonusId1;
		public int BonusId1 { get {Initialize();return m_BonusId1;} protected set {m_BonusId1 = value;}}
		protected int m_BonusNum1;
		public int BonusNum1 { get {Initialize();return m_BonusNum1;} protected set {m_BonusNum1 = value;}}
	
		/// <summary>
		/// m_HasBonus is set to true in the constructor, before any field is loaded.
		/// </summary>
		public MarketShopConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Icon = QueryString("Icon");
			Worth = QueryInt("Worth");
			// CostItems and CostNums come from QueryIntArrayS, while every other field is a single
			// value. Each array is queried under its own key, independently of the other.
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

			// base.Initialize() runs after all fields, including both arrays, have been assigned,
			// and its result is returned.
			return base.Initialize();
		}
	}
}
