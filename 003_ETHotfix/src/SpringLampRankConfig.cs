/*
 * Defines the lamp rank reward table. SpringLampRankConfigCategory extends
 * RankGroupBonusConfigCategory and binds SpringLampRankConfig to "Theme/SpringLampRankConfig",
 * publishing itself as Instance after EndInit. Each SpringLampRankConfig row loads lazily through
 * Initialize, which reads Group, Max, Min and five BonusId/BonusNum pairs as ints and then calls
 * base.Initialize. Group, Max and Min override RankBonusConfig members, so the base category can
 * work with them without knowing this type.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Unlike the theme categories, this flag omits bit 31: (1 &lt;&lt; 30) | (1 &lt;&lt; 8) is
	/// 1073741824 + 256 = 1073742080, a positive int.
	/// </summary>
	[Config((int) ((1 << 30) | (1 << 8)))]
	public class SpringLampRankConfigCategory : RankGroupBonusConfigCategory
	{
		/// <summary>
		/// Assigned only after base.EndInit succeeds; each later EndInit overwrites it.
		/// </summary>
		public static SpringLampRankConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringLampRankConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringLampRankConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// Rank row: Group, Max and Min come from the base type's overrides, the five bonus pairs are
	/// declared here.
	/// </summary>
	public class SpringLampRankConfig: RankBonusConfig
    {
		protected int m_Group;
		public override int Group
        {
			get { Initialize(); return  m_Group; }
			protected set { m_Group = value; }
		}
		
		/// <summary>
		/// Max is stored as read; nothing here checks it against Min.
		/// </summary>
		protected int m_Max;
		public override int Max
        {
			get { Initialize(); return  m_Max; }
			protected set { m_Max = value; }
		}
		
		protected int m_Min;
		public override int Min
        {
			get { Initialize(); return  m_Min; }
			protected set { m_Min = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		
		protected int m_BonusId4;
		public int BonusId4
        {
			get { Initialize(); return  m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
        {
			get { Initialize(); return  m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}
		
		protected int m_BonusId5;
		public int BonusId5
        {
			get { Initialize(); return  m_BonusId5; }
			protected set { m_BonusId5 = value; }
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
        {
			get { Initialize(); return  m_BonusNum5; }
			protected set { m_BonusNum5 = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to true before any column is loaded.
        /// </summary>
        public SpringLampRankConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false once initialized; otherwise fills thirteen fields in declaration order and
		/// returns base.Initialize's result, which no getter uses.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Group = QueryInt("Group");
			this.Max = QueryInt("Max");
			this.Min = QueryInt("Min");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			this.BonusId5 = QueryInt("BonusId5");
			this.BonusNum5 = QueryInt("BonusNum5");
			return base.Initialize();
		}		
	}
}
