/*
 * Holds one row of a server achievement table: a long Cond value and one bonus id and count pair.
 * Getters call Initialize, and its first effective run fills every field before returning the base
 * result.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RankAchieveCollectConfig : ServerAchieveConfig
	{
		protected long m_Cond;

		// 奖励
		protected int m_BonusId1;
		
		protected int m_BonusNum1;
	
		public override long Cond
		{
			get
			{ 
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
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
		
		public RankAchieveCollectConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			// Cond is read with QueryLong because the overridden Cond property is typed long,
			// while the bonus columns use QueryInt.
			Cond = QueryLong("Cond");

			// 奖励
			BonusId1 = QueryInt("BonusId1");
			
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}

		
	}
}
