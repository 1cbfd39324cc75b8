/*
 * Holds one activity task record: group, number, task id, condition and three bonus item and count
 * pairs, each fetched by column name through QueryInt. Every getter calls Initialize before
 * returning its backing field, so reading any property first starts the load. Initialize writes
 * through the protected setters, and those setters never call Initialize, so filling the fields
 * does not recurse. Getters return the stored integers exactly as read and do not decode the bonus
 * ids.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFTitleTaskConfig: ActivityTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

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
			
		public override int TaskId 
		{
			get {
					Initialize();
					return m_TaskId;
			}
			protected set {
					m_TaskId = value;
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
		/// 奖励物品3(type*100000+id)
		/// </summary>
		public int BonusId3 
		{
			// Per the summary, type 5 and id 30 would be stored as 500030; this getter returns
			// that number unsplit.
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
			/// Sets the inherited bonus flag to true for this record type before any column has
			/// been read.
			/// </summary>
			public ActivityFTitleTaskConfig(): base() 
			{
				m_HasBonus = true;
			}

			public override bool Initialize()
			{
				// Once m_Initialized is set, this returns false and keeps the values already
				// loaded.
				if (m_Initialized)
				{
					return false;
				}

				Group = QueryInt("Group");
				No = QueryInt("No");
				TaskId = QueryInt("TaskId");
				Cond = QueryInt("Cond");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				// The third pair is read last, after the first two pairs, each id before its
				// count.
				BonusId3 = QueryInt("BonusId3");
				BonusNum3 = QueryInt("BonusNum3");
				
				// All fields are filled before the base call, and its result becomes this method's
				// result.
				return base.Initialize();
			}
	}
}
