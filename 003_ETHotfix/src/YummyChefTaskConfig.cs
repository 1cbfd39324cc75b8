/*
 * Loads the Theme/YummyChefTaskConfig table as task rows whose columns are read on first use. The
 * category names the row type and file. After its base EndInit finishes, it stores itself in the
 * static Instance so other code can reach the table. Every public getter on a row calls Initialize
 * before returning its field. The first read of any property therefore fills TaskId, Cond and
 * three bonus id/count pairs through QueryInt, then returns the base Initialize result.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyChefTaskConfigCategory : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Stays null until EndInit has run. If more than one category object finishes EndInit, the
		/// last one wins.
		/// </summary>
		public static YummyChefTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyChefTaskConfig);
		public override string ConfigFile => "Theme/YummyChefTaskConfig";
			
		public override void EndInit()
		{
			// Base setup runs first, so Instance is published only after base.EndInit returns
			// without throwing.
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyChefTaskConfig : ThemeTaskConfig
    {
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		public override int TaskId
		{
			get
			{
				// Reading any property can trigger the full column load, so the first access pays
				// the cost for all eight fields.
				Initialize();
				return m_TaskId;
			}
			protected set
			{
				m_TaskId = value;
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

		public YummyChefTaskConfig()
		{
            // Flags rows of this table as carrying bonus data. It is set in the constructor,
            // before any lazy load can happen.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// A repeat call returns false and reads nothing, so callers can tell a repeat from a
			// fresh fill, whose result comes from base.Initialize.
			if (m_Initialized)
			{
				return false;
			}

			TaskId = QueryInt("TaskId");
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
