/*
 * Holds a theme boss reward row for a Group and Step, with up to eleven reward columns. After
 * load, OnInitialized turns the first ThemeBossFills.Length columns into bonus lists, counted the
 * same way as the ThemeBossTargetConfig damage thresholds. GetBonus hands out one list per index.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class ThemeBossTargetRewardConfig : IConfig
	{
		protected int m_Group;
		protected int m_Step;
		protected int[] m_Reward1;
		protected int[] m_Reward2;
		protected int[] m_Reward3;
		protected int[] m_Reward4;
		protected int[] m_Reward5;
		protected int[] m_Reward6;
		protected int[] m_Reward7;
		protected int[] m_Reward8;
		protected int[] m_Reward9;
		protected int[] m_Reward10;
		protected int[] m_Reward11;

		public List<List<BonusInfo>> BonusInfosList
		{
			get; private set;
		}

		protected override void OnInitialized()
        {
            base.OnInitialized();

			BonusInfosList = new List<List<BonusInfo>>();
			int count = CommonConfig.ThemeBossFills.Length;
			for(int i = 0; i < count; i++)
            {
				// Column names are built as Reward1, Reward2 and so on, one per fill entry.
				var data = QueryIntArrayS("Reward" + (i + 1));
				List<BonusInfo> bonusInfos = new List<BonusInfo>();
				// Values are read in pairs passed to BonusInfo.Build; an odd trailing value is
				// dropped, e.g. [1001, 5, 1002, 3, 7] gives two bonuses and ignores 7.
				for(int j = 0; j < data.Length; j += 2)
                {
					if (j == data.Length - 1) break;
					bonusInfos.Add(BonusInfo.Build(data[j], data[j + 1]));
                }
				BonusInfosList.Add(bonusInfos);
			}
		}

		/// <summary>
		/// Returns null for a negative or too-large index, or before OnInitialized has built the
		/// lists, so -1 from GetBonusIndex gives null.
		/// </summary>
		public List<BonusInfo> GetBonus(int index)
        {
			if (BonusInfosList == null ||
				index < 0 ||
				BonusInfosList.Count <= index)
				return null;
			return BonusInfosList[index];
        }

		public ThemeBossTargetRewardConfig()
		{
			this.m_HasBonus = false;
		}
		
		/// <summary>
		/// Reads the raw reward arrays once; the getters call it lazily.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			this.Group = this.QueryInt("Group");
			this.Step = this.QueryInt("Step");
			this.Reward1 = this.QueryIntArrayS("Reward1");
			this.Reward2 = this.QueryIntArrayS("Reward2");
			this.Reward3 = this.QueryIntArrayS("Reward3");
			this.Reward4 = this.QueryIntArrayS("Reward4");
			this.Reward5 = this.QueryIntArrayS("Reward5");
			this.Reward6 = this.QueryIntArrayS("Reward6");
			this.Reward7 = this.QueryIntArrayS("Reward7");
			this.Reward8 = this.QueryIntArrayS("Reward8");
			this.Reward9 = this.QueryIntArrayS("Reward9");
			this.Reward10 = this.QueryIntArrayS("Reward10");
			this.Reward11 = this.QueryIntArrayS("Reward11");
			return base.Initialize();
		}

		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		public int Step
		{
			get
			{
				Initialize();
				return m_Step;
			}
			protected set
			{
				m_Step = value;
			}
		}

		public int[] Reward1
		{
			get
			{
				Initialize();
				return m_Reward1;
			}
			protected set
			{
				m_Reward1 = value;
			}
		}

		public int[] Reward2
		{
			get
			{
				Initialize();
				return m_Reward2;
			}
			protected set
			{
				m_Reward2 = value;
			}
		}

		public int[] Reward3
		{
			get
			{
				Initialize();
				return m_Reward3;
			}
			protected set
			{
				m_Reward3 = value;
			}
		}

		public int[] Reward4
		{
			get
			{
				Initialize();
				return m_Reward4;
			}
			protected set
			{
				m_Reward4 = value;
			}
		}

		public int[] Reward5
		{
			get
			{
				Initialize();
				return m_Reward5;
			}
			protected set
			{
				m_Reward5 = value;
			}
		}

		public int[] Reward6
		{
			get
			{
				Initialize();
				return m_Reward6;
			}
			protected set
			{
				m_Reward6 = value;
			}
		}

		public int[] Reward7
		{
			get
			{
				Initialize();
				return m_Reward7;
			}
			protected set
			{
				m_Reward7 = value;
			}
		}

		public int[] Reward8
		{
			get
			{
				Initialize();
				return m_Reward8;
			}
			protected set
			{
				m_Reward8 = value;
			}
		}

		public int[] Reward9
		{
			get
			{
				Initialize();
				return m_Reward9;
			}
			protected set
			{
				m_Reward9 = value;
			}
		}

		public int[] Reward10
		{
			get
			{
				Initialize();
				return m_Reward10;
			}
			protected set
			{
				m_Reward10 = value;
			}
		}

		public int[] Reward11
		{
			get
			{
				Initialize();
				return m_Reward11;
			}
			protected set
			{
				m_Reward11 = value;
			}
		}
	}
}
