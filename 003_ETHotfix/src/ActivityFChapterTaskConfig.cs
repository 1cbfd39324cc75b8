/*
 * Holds one activity task record: group, number, task id, condition and two bonus item and count
 * pairs, each fetched by column name through QueryInt. Every getter calls Initialize before
 * returning its backing field, so the first read of any property triggers the load. Initialize
 * assigns through the protected setters, which skip Initialize, so filling the fields does not
 * recurse.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFChapterTaskConfig: ActivityTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_TaskId;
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
			// Returns the stored number as is and does no splitting; with the encoding in the
			// summary, type 4 and id 12 would be stored as 400012.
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
			public ActivityFChapterTaskConfig(): base() 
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

				Group = QueryInt("Group");
				No = QueryInt("No");
				TaskId = QueryInt("TaskId");
				Cond = QueryInt("Cond");
				BonusId1 = QueryInt("BonusId1");
				BonusNum1 = QueryInt("BonusNum1");
				BonusId2 = QueryInt("BonusId2");
				BonusNum2 = QueryInt("BonusNum2");
				
				// The fields are filled first, then the base call runs and its result is passed
				// back.
				return base.Initialize();
			}
	}
}
