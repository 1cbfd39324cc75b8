/*
 * Loads the Theme/YummyDrawTaskConfig table as task rows filled on first access. The category
 * records itself in the static Instance after base EndInit. Each row overrides Cond and adds three
 * bonus id/count pairs. Every getter calls Initialize, which reads these seven columns with
 * QueryInt on the first call and then defers to the base Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyDrawTaskConfigCategory : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Null until EndInit has run. A later EndInit on another instance replaces it.
		/// </summary>
		public static YummyDrawTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyDrawTaskConfig);
		public override string ConfigFile => "Theme/YummyDrawTaskConfig";
			
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyDrawTaskConfig : ThemeTaskConfig
    {
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		public override int Cond
		{
			get
			{
				// The first read of any property loads all seven columns at once.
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

		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}

		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}

		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		public YummyDrawTaskConfig()
		{
            // Bonus data is flagged present for every row of this table.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// The guard makes Initialize a no-op that returns false once loading is done. Only the
			// first call returns the base result.
			if (m_Initialized)
			{
				return false;
			}

			Cond = QueryInt("Cond");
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
