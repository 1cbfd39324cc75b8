/*
 * Holds one row of the dice map score shop: a selection weight and up to three rewards, each an id
 * and a value. Every getter calls Initialize, which reads all seven fields on first access and
 * returns early once m_Initialized is true. The constructor flags the row as carrying bonus
 * columns.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 骰子地图积分商店配置
	/// </summary>
	public class DiceMapScoreShopConfig : IConfig
	{
		/// <summary>权重</summary>
		protected int m_Weight;
		
		/// <summary>奖励1</summary>
		protected int m_BonusId1;
		
		/// <summary>奖励1数值</summary>
		protected int m_BonusNum1;
		
		/// <summary>奖励2</summary>
		protected int m_BonusId2;
		
		/// <summary>奖励2数值</summary>
		protected int m_BonusNum2;
		
		/// <summary>奖励3</summary>
		protected int m_BonusId3;
		
		/// <summary>奖励3数值</summary>
		protected int m_BonusNum3;
		
				
		/// <summary>权重</summary>
		public int Weight
		{
			// Calling Initialize before the return makes the first read of any property load the
			// whole row.
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set => m_Weight = value;
		}

				
        /// <summary>奖励1</summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set => m_BonusId1 = value;
		}

				
        /// <summary>奖励1数值</summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set => m_BonusNum1 = value;
		}

				
        /// <summary>奖励2</summary>
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set => m_BonusId2 = value;
		}

				
        /// <summary>奖励2数值</summary>
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set => m_BonusNum2 = value;
		}

				
        /// <summary>奖励3</summary>
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set => m_BonusId3 = value;
		}

				
        /// <summary>奖励3数值</summary>
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set => m_BonusNum3 = value;
		}
		
		public DiceMapScoreShopConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false if the row is already loaded. Otherwise it fills the fields through the
		/// setters and returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Weight is the value GetRandomScoreShop uses to pick rows.
			Weight = QueryInt("Weight");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
