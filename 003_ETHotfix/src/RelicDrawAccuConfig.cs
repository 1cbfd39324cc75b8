/*
 * Holds one row of a relic draw table with a Count value and three bonus triples of ItemType,
 * count and id. Each getter calls Initialize first. Its first effective run reads Count and every
 * count and id with QueryInt and each bonus type with QueryEnum<ItemType>, then returns the base
 * result.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RelicDrawAccuConfig : IConfig
	{
		protected int m_Count;

		// 奖励类型1
		protected ItemType m_BonusType1;
		
		/// <summary>
		/// Each triple is declared and read as type, then count, then id, which differs from the
		/// id-then-count order in the rally rows.
		/// </summary>
		protected int m_BonusNum1;
	
		protected int m_BonusId1;
		
		// 奖励类型2
		protected ItemType m_BonusType2;
		
		protected int m_BonusNum2;
	
		protected int m_BonusId2;
		
		// 奖励类型3
		protected ItemType m_BonusType3;
		
		protected int m_BonusNum3;
	
		protected int m_BonusId3;
		
		public int Count
		{
			get
			{ 
				Initialize();
				return m_Count;
			}
			protected set
			{
				m_Count = value;
			}
		}
			
		/// <summary>
		/// Typed as ItemType rather than int, so its column is parsed through QueryEnum instead of
		/// QueryInt.
		/// </summary>
		public ItemType BonusType1
		{
			get
			{ 
				Initialize();
				return m_BonusType1;
			}
			protected set
			{
				m_BonusType1 = value;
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
			
		public ItemType BonusType2
		{
			get
			{ 
				Initialize();
				return m_BonusType2;
			}
			protected set
			{
				m_BonusType2 = value;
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
			
		public ItemType BonusType3
		{
			get
			{ 
				Initialize();
				return m_BonusType3;
			}
			protected set
			{
				m_BonusType3 = value;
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
		
		/// <summary>
		/// Flags the row as carrying a bonus via m_HasBonus before any column is loaded.
		/// </summary>
		public RelicDrawAccuConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Returns false without touching any field when loading has already happened.
			if (m_Initialized)
				return false;

			Count = QueryInt("Count");

			// 奖励类型1
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			BonusId1 = QueryInt("BonusId1");
			
			// 奖励类型2
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			
			BonusNum2 = QueryInt("BonusNum2");
	
			BonusId2 = QueryInt("BonusId2");
			
			// 奖励类型3
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			
			BonusNum3 = QueryInt("BonusNum3");
	
			BonusId3 = QueryInt("BonusId3");
			return base.Initialize();
		}

		
	}
}
