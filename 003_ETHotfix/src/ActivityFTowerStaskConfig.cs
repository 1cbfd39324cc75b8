/*
 * Holds one activity task record: a group, a number, a condition and two bonus item and count
 * pairs, each fetched by column name through QueryInt. Every getter calls Initialize before
 * returning its field, so the first property read starts the load. Initialize assigns through the
 * protected setters, and they never call Initialize, so the load does not re-enter.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFTowerStaskConfig: ActivityTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;

		public override int Group 
		{
			get {
					Initialize();
					return m_Group;
			}
			protected set {
					m_Group = value;
			}
		}
			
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
		/// 奖励物品2(type*100000+id)
		/// </summary>
		public int BonusId2 
		{
			get {
					Initialize();
					return m_BonusId2;
			}
			protected set {
					m_BonusId2 = value;
			}
		}
			
		/// <summary>
		/// 物品数量2
		/// </summary>
		public int BonusNum2 
		{
			get {
					Initialize();
					return m_BonusNum2;
			}
			protected set {
					m_BonusNum2 = value;
			}
		}
			

			/// <summary>
			/// Sets the inherited bonus flag to true for this record type before any column has
			/// been read.
			/// </summary>
			public ActivityFTowerStaskConfig(): base() 
			{
				m_HasBonus = true;
			}

			public override bool Initialize()
			{
				// Returns false at once when m_Initialized is already set, so later getter calls
				// only pay this check.
				if (m_Initialized)
				{
					return false;
				}

				Group = QueryInt("Group");
				No = QueryInt("No");
				Cond = QueryInt("Cond");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				
				// The base call comes after all fields are assigned, and its result is returned.
				return base.Initialize();
			}
	}
}
