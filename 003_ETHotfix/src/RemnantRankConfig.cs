/*
 * Holds one rank row of a remnant table: Max and Min overrides of RankBonusConfig, plus three
 * bonus triples of ItemType, count and id. Every getter calls Initialize. Its first effective run
 * reads Max, Min and each count and id with QueryInt and each type with QueryEnum<ItemType>, then
 * hands back base.Initialize's result. Unlike the rally rank row, this class does not override
 * Group.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RemnantRankConfig : RankBonusConfig
	{
		/// <summary>
		/// Backing fields for the overridden Max and Min, copied from their columns exactly as
		/// read.
		/// </summary>
		protected int m_Max;
		protected int m_Min;

		/// <summary>
		/// Each triple is stored as type, count, id, and Initialize fills it in that same order.
		/// </summary>
		protected ItemType m_BonusType1;
		
		protected int m_BonusNum1;
	
		protected int m_BonusId1;
		
		protected ItemType m_BonusType2;
		
		protected int m_BonusNum2;
	
		protected int m_BonusId2;
		
		protected ItemType m_BonusType3;
		
		protected int m_BonusNum3;
	
		protected int m_BonusId3;
		
		public override int Max
		{
			get
			{ 
				// Any property read loads the whole row through Initialize, so reading Max also
				// fills all three bonus triples.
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
		
		public RemnantRankConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// After the first load this returns false at once and leaves every field as it is.
			if (m_Initialized)
				return false;

			Max = QueryInt("Max");
			Min = QueryInt("Min");

			BonusType1 = QueryEnum<ItemType>("BonusType1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			BonusId1 = QueryInt("BonusId1");
			
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			
			BonusNum2 = QueryInt("BonusNum2");
	
			BonusId2 = QueryInt("BonusId2");
			
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			
			BonusNum3 = QueryInt("BonusNum3");
	
			BonusId3 = QueryInt("BonusId3");
			return base.Initialize();
		}

		
	}
}
