/*
 * Holds one row of a rank bonus table: Group, Max and Min overrides of RankBonusConfig, plus five
 * bonus id and count pairs. Nothing is read at construction. Every public getter first calls
 * Initialize, whose first effective run pulls each column by name through QueryInt into its
 * protected backing field. Once m_Initialized is true, getters return the stored values without
 * reading the row again.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RallyRushRankConfig : RankBonusConfig
	{
		// 排名组
		protected int m_Group;
		
		/// <summary>
		/// Backing fields for the overridden Max and Min, filled from the Max and Min columns
		/// exactly as read.
		/// </summary>
		protected int m_Max;
		protected int m_Min;

		// 奖励一
		protected int m_BonusId1;
		
		protected int m_BonusNum1;
	
		// 奖励二
		protected int m_BonusId2;
		
		protected int m_BonusNum2;
	
		// 奖励三
		protected int m_BonusId3;
		
		protected int m_BonusNum3;

		// 奖励四
		protected int m_BonusId4;
		
		protected int m_BonusNum4;
	
		// 奖励五
		protected int m_BonusId5;
		
		protected int m_BonusNum5;
		
		public override int Group
		{
			get
			{ 
				// This call makes loading lazy: the first read of any property fills every field
				// at once, so reading Group also loads all five bonus pairs.
				Initialize();
				return m_Group;
			}
			// The setter is protected and does not call Initialize, so Initialize can assign
			// through the property without recursing into itself.
			protected set
			{
				m_Group = value;
			}
		}
			
		public override int Max
		{
			get
			{ 
				Initialize();
				return m_Max;
			}
			protected set
			{
				m_Max = value;
			}
		}
			
		public override int Min
		{
			get
			{ 
				Initialize();
				return m_Min;
			}
			protected set
			{
				m_Min = value;
			}
		}
			
		public int BonusId1
		{
			get
			{ 
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}
			
		public int BonusNum1
		{
			get
			{ 
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}
			
		public int BonusId2
		{
			get
			{ 
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}
			
		public int BonusNum2
		{
			get
			{ 
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}
			
		public int BonusId3
		{
			get
			{ 
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}
			
		public int BonusNum3
		{
			get
			{ 
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}
			
		public int BonusId4
		{
			get
			{ 
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}
			
		public int BonusNum4
		{
			get
			{ 
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}
			
		public int BonusId5
		{
			get
			{ 
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}
			
		public int BonusNum5
		{
			get
			{ 
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}
		
		/// <summary>
		/// Marks the row as carrying a bonus through m_HasBonus, before any column has been read.
		/// </summary>
		public RallyRushRankConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false if the row was already initialized. Otherwise it reads Group, Max, Min and
		/// BonusId1/BonusNum1 through BonusId5/BonusNum5 in that order, then returns whatever
		/// base.Initialize returns.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			// 排名组
			Group = QueryInt("Group");
			
			Max = QueryInt("Max");
			Min = QueryInt("Min");

			// 奖励一
			BonusId1 = QueryInt("BonusId1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			// 奖励二
			BonusId2 = QueryInt("BonusId2");
			
			BonusNum2 = QueryInt("BonusNum2");
	
			// 奖励三
			BonusId3 = QueryInt("BonusId3");
			
			BonusNum3 = QueryInt("BonusNum3");

			// 奖励四
			BonusId4 = QueryInt("BonusId4");
			
			BonusNum4 = QueryInt("BonusNum4");
	
			// 奖励五
			BonusId5 = QueryInt("BonusId5");
			
			BonusNum5 = QueryInt("BonusNum5");
			// Reached only after all thirteen fields are filled; its result becomes this method's
			// result.
			return base.Initialize();
		}

		
	}
}
