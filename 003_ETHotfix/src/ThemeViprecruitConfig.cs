/*
 * Pairs a category, which supplies the row type and the resource path Theme/ThemeViprecruitConfig,
 * with a row class of nine lazily read integer columns. After its base EndInit completes, the
 * category stores itself in the static Instance. Each row loads all of its columns the first time
 * any property getter runs.
 */
using ETModel;
using System;


namespace ETHotfix
{
	/// <summary>
	/// The same attribute argument is used on every category shown here.
	/// </summary>
	[Config(-1073741568)]
	public class ThemeViprecruitConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null before any EndInit completes. The last instance to finish EndInit is the one held
		/// here.
		/// </summary>
		public static ThemeViprecruitConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemeViprecruitConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeViprecruitConfig";
			}
		}

		public override void EndInit()
		{
			// The order matters: Instance is assigned only after the base step returns normally.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeViprecruitConfig: ThemeConfig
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
		/// Every getter triggers Initialize first, so fields never appear unloaded to callers. The
		/// setters skip that step.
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

		/// <summary>
		/// Id and Num columns are read side by side for the indices 1 to 3. These properties exist
		/// only on this type and are not part of ThemeConfig.
		/// </summary>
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

		public ThemeViprecruitConfig()
		{
			   m_HasBonus = true;
		}

		/// <summary>
		/// A repeat call returns false without re-reading. The column keys are fixed strings,
		/// independent of the property names.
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
