/*
 * Registers a category that names its row type and resource path, and gives the rows a lazily
 * loaded set of nine integer columns. When the category finishes EndInit, it publishes itself in a
 * static Instance field. Each ThemeVipPassGroupConfig row reads Loops, No, Cond and three bonus id
 * and count pairs on the first read of any property.
 */
using ETModel;
using System;


namespace ETHotfix
{
	/// <summary>
	/// The attribute argument is passed unchanged and matches the one on every category in these
	/// files.
	/// </summary>
	[Config(-1073741568)]
	public class ThemeVipPassGroupConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Stays null until some instance completes EndInit. A later EndInit on another instance
		/// replaces it.
		/// </summary>
		public static ThemeVipPassGroupConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemeVipPassGroupConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeVipPassGroupConfig";
			}
		}

		public override void EndInit()
		{
			// The base EndInit runs first, so Instance points here only after the base step has
			// finished. If that step throws, Instance keeps its previous value.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeVipPassGroupConfig: ThemeConfig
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

		/// <summary>
		/// As with every getter here, this loads all nine columns on first use. The protected
		/// setter stores the value without loading.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return this.m_Loops;
			}
			protected set
			{
				this.m_Loops = value;
			}
		}

		public override int No
		{
			get
			{
				Initialize();
				return this.m_No;
			}
			protected set
			{
				this.m_No = value;
			}
		}

		public override int Cond
		{
			get
			{
				Initialize();
				return this.m_Cond;
			}
			protected set
			{
				this.m_Cond = value;
			}
		}

		public int BonusId1
		{
			get
			{
				Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}

		public int BonusNum1
		{
			get
			{
				Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}

		public int BonusId2
		{
			get
			{
				Initialize();
				return this.m_BonusId2;
			}
			protected set
			{
				this.m_BonusId2 = value;
			}
		}

		public int BonusNum2
		{
			get
			{
				Initialize();
				return this.m_BonusNum2;
			}
			protected set
			{
				this.m_BonusNum2 = value;
			}
		}

		public int BonusId3
		{
			get
			{
				Initialize();
				return this.m_BonusId3;
			}
			protected set
			{
				this.m_BonusId3 = value;
			}
		}

		public int BonusNum3
		{
			get
			{
				Initialize();
				return this.m_BonusNum3;
			}
			protected set
			{
				this.m_BonusNum3 = value;
			}
		}

		public ThemeVipPassGroupConfig()
		{
			   m_HasBonus = true;
		}

		/// <summary>
		/// Returns false once m_Initialized is true. Otherwise it fills the fields through the
		/// setters and returns the base result, with no getter called during the reads.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Cond = QueryInt("Cond");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
