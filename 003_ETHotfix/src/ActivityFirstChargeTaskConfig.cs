/*
 * Holds one activity task record: a group, a number, a condition and four bonus slots, each slot
 * made of an item id, a count and a seed value. Every getter calls Initialize before returning its
 * backing field, so the first read of any property starts the load. Initialize fetches each column
 * by name through QueryInt and assigns through the protected setters. Those setters never call
 * Initialize, so the load does not re-enter itself. Getters hand back the raw integers; nothing
 * here decodes an id or uses a seed.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFirstChargeTaskConfig: ActivityTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		/// <summary>
		/// Each slot's seed sits right after that slot's id and count, matching the order of
		/// columns read in Initialize.
		/// </summary>
		protected int m_Seed1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_Seed2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_Seed3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_Seed4;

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
		/// 奖励物品1(type*1000000+id)
		/// </summary>
		public int BonusId1 
		{
			// The summary gives a factor of 1000000 here, so type 2 and id 15 would be stored as
			// 2000015, not 200015; the getter returns that number unsplit.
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
		/// 随机物流种子
		/// </summary>
		public int Seed1 
		{
			get {
					Initialize();
					return m_Seed1;
			}
			protected set {
					m_Seed1 = value;
			}
		}
			
		/// <summary>
		/// 奖励物品2(type*1000000+id)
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
		/// 随机物流种子
		/// </summary>
		public int Seed2 
		{
			get {
					Initialize();
					return m_Seed2;
			}
			protected set {
					m_Seed2 = value;
			}
		}
			
		/// <summary>
		/// 奖励物品3(type*1000000+id)
		/// </summary>
		public int BonusId3 
		{
			get {
					Initialize();
					return m_BonusId3;
			}
			protected set {
					m_BonusId3 = value;
			}
		}
			
		/// <summary>
		/// 物品数量3
		/// </summary>
		public int BonusNum3 
		{
			get {
					Initialize();
					return m_BonusNum3;
			}
			protected set {
					m_BonusNum3 = value;
			}
		}
			
		/// <summary>
		/// 随机物流种子
		/// </summary>
		public int Seed3 
		{
			get {
					Initialize();
					return m_Seed3;
			}
			protected set {
					m_Seed3 = value;
			}
		}
			
		/// <summary>
		/// 奖励物品4(type*1000000+id)
		/// </summary>
		public int BonusId4 
		{
			get {
					Initialize();
					return m_BonusId4;
			}
			protected set {
					m_BonusId4 = value;
			}
		}
			
		/// <summary>
		/// 物品数量4
		/// </summary>
		public int BonusNum4 
		{
			get {
					Initialize();
					return m_BonusNum4;
			}
			protected set {
					m_BonusNum4 = value;
			}
		}
			
		/// <summary>
		/// 随机物流种子
		/// </summary>
		public int Seed4 
		{
			get {
					Initialize();
					return m_Seed4;
			}
			protected set {
					m_Seed4 = value;
			}
		}
			

			/// <summary>
			/// Sets the inherited bonus flag to true for this record type before any column has
			/// been read.
			/// </summary>
			public ActivityFirstChargeTaskConfig(): base() 
			{
				m_HasBonus = true;
			}

			public override bool Initialize()
			{
				// Once m_Initialized is set, this returns false and keeps the values already
				// loaded, so repeated getter calls cost one check.
				if (m_Initialized)
				{
					return false;
				}

				Group = QueryInt("Group");
				No = QueryInt("No");
				Cond = QueryInt("Cond");
				// The columns are read as four triples, BonusIdN, BonusNumN and SeedN, for N from
				// 1 to 4, each through its own protected setter.
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				Seed1 = QueryInt("Seed1");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				Seed2 = QueryInt("Seed2");
				BonusId3 = QueryInt("BonusId3");
				BonusNum3 = QueryInt("BonusNum3");
				Seed3 = QueryInt("Seed3");
				BonusId4 = QueryInt("BonusId4");
				BonusNum4 = QueryInt("BonusNum4");
				Seed4 = QueryInt("Seed4");
				
				// All fifteen fields are assigned before the base call, and the base result
				// becomes the result of this method.
				return base.Initialize();
			}
	}
}
