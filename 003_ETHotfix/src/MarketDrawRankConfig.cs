/*
 * Defines a rank reward table. MarketDrawRankConfigCategory names MarketDrawRankConfig as its row
 * type and Theme/MarketDrawRankConfig as its file path, and publishes itself in a static Instance.
 * Each row holds Group, a Min/Max pair and five BonusId/BonusNum slots. Rows load lazily: every
 * property getter first calls Initialize, which queries all fields by name on the first call and
 * returns false on later ones.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(1073742080)]
	public class MarketDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static MarketDrawRankConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MarketDrawRankConfig);}}
		public override string ConfigFile {get {return "Theme/MarketDrawRankConfig";}}

		/// <summary>
		/// Instance is assigned only after base.EndInit() completes, so it stays null until this
		/// category has finished initializing. A second category object would overwrite it.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketDrawRankConfig : RankBonusConfig
	{
		protected int m_Group;
		public override int Group { get {Initialize();return m_Group;} protected set {m_Group = value;}}
		protected int m_Max;
		public override int Max { get {Initialize();return m_Max;} protected set {m_Max = value;}}
		protected int m_Min;
		public override int Min { get {Initialize();return m_Min;} protected set {m_Min = value;}}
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
		protected int m_BonusId4;
		public int BonusId4 { get {Initialize();return m_BonusId4;} protected set {m_BonusId4 = value;}}
		protected int m_BonusNum4;
		public int BonusNum4 { get {Initialize();return m_BonusNum4;} protected set {m_BonusNum4 = value;}}
		protected int m_BonusId5;
		public int BonusId5 { get {Initialize();return m_BonusId5;} protected set {m_BonusId5 = value;}}
		protected int m_BonusNum5;
		public int BonusNum5 { get {Initialize();return m_BonusNum5;} protected set {m_BonusNum5 = value;}}
	
		/// <summary>
		/// The inherited m_HasBonus flag is set in the constructor, so it already holds before any
		/// field is queried.
		/// </summary>
		public MarketDrawRankConfig(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// Each assignment goes through the protected setter. That setter writes the field
			// directly and does not call Initialize, so filling the row cannot recurse into
			// itself.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");

			return base.Initialize();
		}
	}
}
