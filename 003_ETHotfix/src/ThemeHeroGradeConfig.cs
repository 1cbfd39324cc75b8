/*
 * Describes a theme hero grade table as a category and a record class. The category registers the
 * record type and its table path, and it becomes the static Instance after EndInit. Each record
 * holds a loop count, a number, two conditions, one text column and five bonus id/count pairs. All
 * of these load in one Initialize pass, which every getter calls before returning its field.
 */
using System;
using Newtonsoft.Json;

// 此文件为机器生成，请勿直接修改其内容

namespace ETHotfix
{
    /// <summary>
    /// The category extends ThemeConfigCategory, not the task category base, and it only names its
    /// record type and file.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeHeroGradeConfigCategory: ThemeConfigCategory
	{
		public static ThemeHeroGradeConfigCategory Instance;

		public override Type ConfigType { get { return typeof(ThemeHeroGradeConfig); } }
		public override string ConfigFile { get { return "Theme/ThemeHeroGradeConfig"; } }
		/// <summary>
		/// Instance is published after base.EndInit returns, so readers see null until the category
		/// is fully set up.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// The record derives from ThemeConfig, so Loops, No, Cond, Cond2 and Product override base
	/// members and still trigger this lazy load through a base-typed reference.
	/// </summary>
	public class ThemeHeroGradeConfig: ThemeConfig
	{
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
		public override int Cond2
		{
			get
			{
				Initialize();
				return this.m_Cond2;
			}
			protected set
			{
				this.m_Cond2 = value;
			}
		}
		/// <summary>
		/// Product is the only text-valued property; its field is null until Initialize has run.
		/// </summary>
		public override string Product
		{
			get
			{
				Initialize();
				return this.m_Product;
			}
			protected set
			{
				this.m_Product = value;
			}
		}
		/// <summary>
		/// Bonus slots one to five come in id/count pairs, and each value is read only from its own
		/// column.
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
		public int BonusId4
		{
			get
			{
				Initialize();
				return this.m_BonusId4;
			}
			protected set
			{
				this.m_BonusId4 = value;
			}
		}
		public int BonusNum4
		{
			get
			{
				Initialize();
				return this.m_BonusNum4;
			}
			protected set
			{
				this.m_BonusNum4 = value;
			}
		}
		public int BonusId5
		{
			get
			{
				Initialize();
				return this.m_BonusId5;
			}
			protected set
			{
				this.m_BonusId5 = value;
			}
		}
		public int BonusNum5
		{
			get
			{
				Initialize();
				return this.m_BonusNum5;
			}
			protected set
			{
				this.m_BonusNum5 = value;
			}
		}
		/// <summary>
		/// Backing fields for the properties above; the getters read them only after calling
		/// Initialize.
		/// </summary>
		protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_Cond2;
        protected string m_Product;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        protected int m_BonusId5;
        protected int m_BonusNum5;
        /// <summary>
        /// Sets the inherited m_HasBonus flag; no column is read during construction.
        /// </summary>
        public ThemeHeroGradeConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false once m_Initialized is true, and this class never sets that flag itself.
		/// The first pass fills fourteen integer fields with QueryInt and Product with QueryString,
		/// all through setters that do not call Initialize, so there is no recursion. Example: the
		/// first read of BonusNum5 loads the whole row, then returns m_BonusNum5.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Loops = base.QueryInt("Loops");
			No = base.QueryInt("No");
			Cond = base.QueryInt("Cond");
			Cond2 = base.QueryInt("Cond2");
			Product = base.QueryString("Product");
			BonusId1 = base.QueryInt("BonusId1");
			BonusNum1 = base.QueryInt("BonusNum1");
			BonusId2 = base.QueryInt("BonusId2");
			BonusNum2 = base.QueryInt("BonusNum2");
			BonusId3 = base.QueryInt("BonusId3");
			BonusNum3 = base.QueryInt("BonusNum3");
			BonusId4 = base.QueryInt("BonusId4");
			BonusNum4 = base.QueryInt("BonusNum4");
			BonusId5 = base.QueryInt("BonusId5");
			BonusNum5 = base.QueryInt("BonusNum5");

			// The final return value comes from the base after all fifteen fields are set.
			return base.Initialize();
		}
	}
}
