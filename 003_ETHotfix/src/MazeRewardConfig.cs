/*
 * Holds one maze reward row as ints: a reward type, a storey value and up to four bonus item
 * id/count pairs. Each public getter calls Initialize before returning its field, so the row is
 * read lazily on first access. Initialize fills all ten fields by column name through QueryInt and
 * then defers to base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	public class MazeRewardConfig : IConfig
	{
		//#积分节通关奖励按当前层数#
		protected int m_RewardType;
		//#奖励档层数区间#
		protected int m_Storey;
		//#奖励道具1ID#
		protected int m_BonusId1;
		//#奖励道具1数量#
		protected int m_BonusNum1;
		//#奖励道具2ID#
		protected int m_BonusId2;
		//#奖励道具2数量#
		protected int m_BonusNum2;
		//#奖励道具3ID#
		protected int m_BonusId3;
		//#奖励道具3数量#
		protected int m_BonusNum3;
		//#奖励道具4ID#
		protected int m_BonusId4;
		//#奖励道具4数量#
		protected int m_BonusNum4;

		//#积分节通关奖励按当前层数#
		public int RewardType { get { Initialize(); return m_RewardType; } protected set => m_RewardType = value; }
		//#奖励档层数区间#
		public int Storey { get { Initialize(); return m_Storey; } protected set => m_Storey = value; }
		//#奖励道具1ID#
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
		//#奖励道具1数量#
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
		//#奖励道具2ID#
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
		//#奖励道具2数量#
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }
		//#奖励道具3ID#
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }
		//#奖励道具3数量#
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }
		//#奖励道具4ID#
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set => m_BonusId4 = value; }
		//#奖励道具4数量#
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set => m_BonusNum4 = value; }


		/// <summary>
		/// Sets the base flag m_HasBonus to true for this row type; ModelConfig below sets it to
		/// false.
		/// </summary>
		public MazeRewardConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// A row that is already initialized is not read again, and false is returned.
			if (m_Initialized) return false;
			// The protected setters only assign their fields and do not call Initialize, so these
			// assignments do not recurse back into this method.
			this.RewardType = QueryInt("RewardType");
			Storey = QueryInt("Storey");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			// base.Initialize runs only after all ten fields are filled, and its result is what
			// callers get back.
			return base.Initialize();
		}
	}
}
