/*
 * Links a charge category to ThemeChargedConfig rows. Each row holds a loop count, a number, a
 * condition value and three bonus id/amount pairs. Any getter loads the full row through
 * Initialize, which fills all nine fields before calling the base Initialize. The category is kept
 * in the static Instance once the base EndInit has run.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeChargedConfigCategory : ThemeConfigCategory
	{
		public static ThemeChargedConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Set after the base call, so a failure in base.EndInit leaves Instance as it was.
			Instance = this;
		}
	}

	public class ThemeChargedConfig : ThemeConfig
	{
		/// <summary>
		/// Loops, No and Cond override base members, so base logic that reads them gets this row's
		/// lazily loaded values.
		/// </summary>
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}

		protected int m_No;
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

		protected int m_Cond;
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
		/// Three pairs follow, and BonusIdN goes with BonusNumN. Reading any one of them loads
		/// every field in the row.
		/// </summary>
		protected int m_BonusId1;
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

		protected int m_BonusNum1;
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

		protected int m_BonusId2;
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

		protected int m_BonusNum2;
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

		protected int m_BonusId3;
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

		protected int m_BonusNum3;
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

		/// <summary>
		/// Reads Loops, No, Cond and the three pairs in one pass, then returns the base Initialize
		/// result. Once m_Initialized is true, it returns false with no queries.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Cond = this.QueryInt("Cond");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			return base.Initialize();
		}

		/// <summary>
		/// The base constructor runs first, so true is the value these rows keep.
		/// </summary>
		public ThemeChargedConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
