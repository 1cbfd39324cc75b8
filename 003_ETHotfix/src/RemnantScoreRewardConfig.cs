/*
 * Holds one row of a remnant score reward table: a Score value and a single bonus triple of
 * ItemType, count and id. Each getter calls Initialize first. The first effective run reads Score,
 * BonusNum1 and BonusId1 with QueryInt and BonusType1 with QueryEnum<ItemType>.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RemnantScoreRewardConfig : IConfig
	{
		// 达到积分
		protected int m_Score;
		
		// 奖励类型1
		protected ItemType m_BonusType1;
		
		protected int m_BonusNum1;
	
		protected int m_BonusId1;
		
		public int Score
		{
			get
			{ 
				Initialize();
				return m_Score;
			}
			protected set
			{
				m_Score = value;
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
		
		public RemnantScoreRewardConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Once loaded, the row is never read again, and this returns false.
			if (m_Initialized)
				return false;

			// 达到积分
			Score = QueryInt("Score");

			// 奖励类型1
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			BonusId1 = QueryInt("BonusId1");
			// On the loading run, the base result is returned as this method's result.
			return base.Initialize();
		}

		
	}
}
