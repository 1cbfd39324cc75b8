/*
 * Holds one row of the trial tower reward table: a storey, a single/all flag, a group tip and
 * three bonus lists. Each getter calls Initialize first, so the row is read lazily on first
 * access. TrialTowerRewardConfigCategory groups and indexes these rows by IsSingle and Storey.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class TrialTowerRewardConfig : IConfig
	{
		protected int m_Storey;

		protected bool m_IsSingle;

		protected MessageTip m_GroupTips;

		protected List<BonusInfo> m_BonusInfos1;

		protected List<BonusInfo> m_BonusInfos2;

		protected List<BonusInfo> m_BonusInfos3;

		public int Storey
		{
			get
			{
				Initialize();
				return m_Storey;
			}
			protected set { m_Storey = value; }
		}

		public bool IsSingle
		{
			get
			{
				Initialize();
				return m_IsSingle;
			}
			protected set { m_IsSingle = value; }
		}

		public MessageTip GroupTips
		{
			get
			{
				Initialize();
				return m_GroupTips;
			}
			protected set { m_GroupTips = value; }
		}

		public List<BonusInfo> BonusInfos1
		{
			get
			{
				Initialize();
				return m_BonusInfos1;
			}
			protected set { m_BonusInfos1 = value; }
		}

		public List<BonusInfo> BonusInfos2
		{
			get
			{
				Initialize();
				return m_BonusInfos2;
			}
			protected set { m_BonusInfos2 = value; }
		}

		public List<BonusInfo> BonusInfos3
		{
			get
			{
				Initialize();
				return m_BonusInfos3;
			}
			protected set { m_BonusInfos3 = value; }
		}

		public TrialTowerRewardConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Storey = this.QueryInt("Storey");
			IsSingle = this.QueryBoolean("IsSingle");
			// The tip is built from this row with the GroupTip key, and the three bonus lists come
			// from the Reward1 to Reward3 columns through QueryBonus.
			GroupTips = new MessageTip(this, "GroupTip");
			BonusInfos1 = this.QueryBonus("Reward1");
			BonusInfos2 = this.QueryBonus("Reward2");
			BonusInfos3 = this.QueryBonus("Reward3");
			return base.Initialize();
		}
	}
}
