/*
 * Loads the Theme/YummyPassConfig table as theme rows filled on demand. The category stores itself
 * in the static Instance after base EndInit. Each row overrides Loops, No and Cond and adds four
 * bonus id/count pairs. Every getter calls Initialize, which on its first call reads these eleven
 * columns with QueryInt and returns the base Initialize result.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyPassConfigCategory : ThemeConfigCategory
    {
		/// <summary>
		/// Null until EndInit completes. The last instance to finish EndInit is kept.
		/// </summary>
		public static YummyPassConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyPassConfig);
		public override string ConfigFile => "Theme/YummyPassConfig";
			
		public override void EndInit()
		{
			// Base setup runs before Instance is assigned.
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyPassConfig : ThemeConfig
    {
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;

		public override int Loops
		{
			get
			{
				// The first read of any property loads all eleven fields at once.
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}

		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}

		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
			}
		}

		/// <summary>
		/// The bonuses come in four id/count pairs, from BonusId1/BonusNum1 through
		/// BonusId4/BonusNum4.
		/// </summary>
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

		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		public YummyPassConfig()
		{
            // Every row is flagged as carrying bonus data.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Repeat calls return false without re-reading, so only the first call returns the
			// base result.
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			// Each BonusNumN is read right after its BonusIdN.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			// Runs after every column is stored.
			return base.Initialize();
		}
    }
}
