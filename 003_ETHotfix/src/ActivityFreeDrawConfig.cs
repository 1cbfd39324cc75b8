/*
 * Holds one activity record with a number, a condition and a single bonus item and count pair,
 * fetched by column name through QueryInt. Each getter calls Initialize first, and Initialize
 * assigns through protected setters that never call back into it, so loading cannot recurse.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFreeDrawConfig: ActivityConfig
	{
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int No 
		{
			get {
					Initialize();
					return m_No;
			}
			protected set {
					m_No = value;
			}
		}
			
		public override int Cond 
		{
			get {
					Initialize();
					return m_Cond;
			}
			protected set {
					m_Cond = value;
			}
		}
			
		/// <summary>
		/// 奖励物品1(type*100000+id)
		/// </summary>
		public int BonusId1 
		{
			get {
					Initialize();
					return m_BonusId1;
			}
			protected set {
					m_BonusId1 = value;
			}
		}
			
		/// <summary>
		/// 物品数量1
		/// </summary>
		public int BonusNum1 
		{
			get {
					Initialize();
					return m_BonusNum1;
			}
			protected set {
					m_BonusNum1 = value;
			}
		}
			

			/// <summary>
			/// Unlike the other records based on ActivityConfig, this one carries a bonus pair, so
			/// the flag is set to true.
			/// </summary>
			public ActivityFreeDrawConfig(): base() 
			{
				m_HasBonus = true;
			}

			public override bool Initialize()
			{
				// Returns false without re-reading once m_Initialized is set.
				if (m_Initialized)
				{
					return false;
				}

				No = QueryInt("No");
				Cond = QueryInt("Cond");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				
				// The fields are filled first, and the base result is returned.
				return base.Initialize();
			}
	}
}
