/*
 * Mirrors MarketDrawRankConfig with its own category, row class and the
 * Theme/MarketDrawRankConfig_2 path. The category stores itself in its own static Instance after
 * EndInit. Each row carries Group, Min, Max and five BonusId/BonusNum pairs. The pairs are fetched
 * lazily the first time any getter runs Initialize.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(1073742080)]
	public class MarketDrawRankConfig_2Category : RankGroupBonusConfigCategory
	{
		public static MarketDrawRankConfig_2Category Instance;
		public override Type ConfigType {get {return typeof(MarketDrawRankConfig_2);}}
		public override string ConfigFile {get {return "Theme/MarketDrawRankConfig_2";}}

		/// <summary>
		/// base.EndInit() runs before Instance is published, so code that reads Instance never sees
		/// a half-initialized category. Before this point Instance is null.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class MarketDrawRankConfig_2 : RankBonusConfig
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
		/// m_HasBonus is set true here for every row, regardless of what the queried bonus slots
		/// contain.
		/// </summary>
		public MarketDrawRankConfig_2(){m_HasBonus = true;}

		public override bool Initialize()
		{
			if (m_Initialized) return false;

			// The query keys must match the column names exactly. Group, Max and Min are overrides
			// of RankBonusConfig members, while the ten bonus properties exist only on this class.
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

			// All derived fields are filled before base.Initialize() runs, and its result becomes
			// this call's return value. A repeat call never reaches this line because of the early
			// return.
			return base.Initialize();
		}
	}
}
