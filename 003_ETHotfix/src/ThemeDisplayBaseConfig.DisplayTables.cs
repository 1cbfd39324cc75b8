/*
 * Defines display-reward row types and their loaders. Each Category class names a row type and a
 * resource path under Theme/, and stores itself in a static Instance once base.EndInit returns.
 * Rows load lazily: any getter calls Initialize, which reads the columns by name once, behind the
 * inherited m_Initialized flag, and then defers to the base. ThemeDisplayConfig has ten columns;
 * the 1010, 1020 and 1030 rows add a Dress column for eleven.
 */
namespace ETHotfix
{
	/// <summary>
	/// 一本奖励表
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayConfigCategory : ThemeDisplayBaseConfigCategory
	{
		/// <summary>
		/// Static handle to the loaded table. It stays null until EndInit runs, and any later
		/// instance of this category that finishes EndInit replaces it.
		/// </summary>
		public static ThemeDisplayConfigCategory Instance;
		public override System.Type ConfigType
		{
			// Row class the loader builds for each record of this table.
			get { return typeof(ThemeDisplayConfig); }
		}
		
		public override string ConfigFile
		{
			// Path of this table's data, handed to the loader.
			get { return "Theme/ThemeDisplayConfig"; }
		}

		public override void EndInit()
		{
			// base.EndInit completes before Instance is set, so code reading Instance only sees a
			// category whose base end-of-load step has returned.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Display row with ten columns. No, Cond, UnitId and Heroes override base properties; the
	/// three bonus id/count pairs are declared only here. All are filled on the first property
	/// read.
	/// </summary>
	public class ThemeDisplayConfig : ThemeDisplayBaseConfig
	{
		protected int m_No;

		protected int m_Cond;

		protected int m_UnitId;

		/// <summary>
		/// Heroes is the one array-valued column.
		/// </summary>
		protected int[] m_Heroes;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 序号
		/// </summary>
		public override int No
		{
			get
			{
				// Every getter calls Initialize first, so the first read loads the whole row and
				// later reads only hit the guard.
				Initialize();
				return m_No;
			}
			// The setter writes the field without calling Initialize, which lets Initialize assign
			// through it without recursion.
			protected set
			{
				m_No = value;
			}
		}

		/// <summary>
		/// 解锁条件
		/// </summary>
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
		/// 奖励ID
		/// </summary>
		public override int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{
				m_UnitId = value;
			}
		}

		/// <summary>
		/// 召唤之墙
		/// </summary>
		public override int[] Heroes
		{
			// The getter returns the stored array itself, not a copy. Every caller shares it, so a
			// change to its elements is seen by all later reads of this row.
			get
			{
				Initialize();
				return m_Heroes;
			}
			protected set
			{
				m_Heroes = value;
			}
		}

		/// <summary>
		/// id1
		/// </summary>
		public int BonusId1
		{
			// The bonus properties are not overrides, so code typed as the base class must cast to
			// this type to read them.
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

		/// <summary>
		/// 数量1
		/// </summary>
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

		/// <summary>
		/// id2
		/// </summary>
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

		/// <summary>
		/// 数量2
		/// </summary>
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

		/// <summary>
		/// id3
		/// </summary>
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

		/// <summary>
		/// 数量3
		/// </summary>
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
		/// Sets the inherited m_HasBonus flag at construction, before and independent of loading.
		/// </summary>
		public ThemeDisplayConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// If m_Initialized is already set, returns false with no work. Otherwise it reads the ten
		/// columns in order and returns base.Initialize's result, which the getters ignore.
		/// </summary>
		public override bool Initialize()
		{
			// m_Initialized is inherited and never written in this class; this check is what keeps
			// repeated getter calls from reloading the row.
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			UnitId = QueryInt("UnitId");
			// Heroes is read with QueryIntArrayS. Whatever it returns, including for an empty
			// cell, is stored as is, with no fallback to an empty array.
			Heroes = QueryIntArrayS("Heroes");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base step runs only after every column is stored.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 主石纪念币
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayConfig_1010Category : ThemeDisplayBaseConfigCategory
	{
		/// <summary>
		/// Static handle for the 1010 table, null until EndInit has run.
		/// </summary>
		public static ThemeDisplayConfig_1010Category Instance;
		public override System.Type ConfigType
		{
			get { return typeof(ThemeDisplayConfig_1010); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table under Theme/.
			get { return "Theme/ThemeDisplayConfig_1010"; }
		}

		public override void EndInit()
		{
			// Published after the base end-of-load step, as with the other categories.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Display row with eleven columns: the ten of ThemeDisplayConfig plus Dress, read between
	/// Heroes and the bonus pairs.
	/// </summary>
	public class ThemeDisplayConfig_1010 : ThemeDisplayBaseConfig
	{
		protected int m_No;

		protected int m_Cond;

		protected int m_UnitId;

		protected int[] m_Heroes;

		/// <summary>
		/// Dress overrides a base property, unlike the bonus fields that follow it.
		/// </summary>
		protected int m_Dress;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 编号
		/// </summary>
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

		/// <summary>
		/// 激活条件
		/// </summary>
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
		/// 奖励ID
		/// </summary>
		public override int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{
				m_UnitId = value;
			}
		}

		/// <summary>
		/// 召唤之墙
		/// </summary>
		public override int[] Heroes
		{
			get
			{
				Initialize();
				return m_Heroes;
			}
			protected set
			{
				m_Heroes = value;
			}
		}

		/// <summary>
		/// 装扮ID
		/// </summary>
		public override int Dress
		{
			// Lazy getter like the others; reading Dress first loads the whole row.
			get
			{
				Initialize();
				return m_Dress;
			}
			protected set
			{
				m_Dress = value;
			}
		}

		/// <summary>
		/// 奖励1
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

		/// <summary>
		/// 数量1
		/// </summary>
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

		/// <summary>
		/// 奖励2
		/// </summary>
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

		/// <summary>
		/// 数量2
		/// </summary>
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

		/// <summary>
		/// 奖励3
		/// </summary>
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

		/// <summary>
		/// 数量3
		/// </summary>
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
		/// The bonus flag is set at construction.
		/// </summary>
		public ThemeDisplayConfig_1010()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Guarded one-time load of all eleven columns, ending with the base step.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			UnitId = QueryInt("UnitId");
			Heroes = QueryIntArrayS("Heroes");
			// Dress is read as a plain int between Heroes and the bonus pairs.
			Dress = QueryInt("Dress");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Returns the base result only after all columns are filled.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 子运建材
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayConfig_1020Category : ThemeDisplayBaseConfigCategory
	{
		/// <summary>
		/// Static handle for the 1020 table, null until EndInit and replaced by any later instance.
		/// </summary>
		public static ThemeDisplayConfig_1020Category Instance;
		public override System.Type ConfigType
		{
			get { return typeof(ThemeDisplayConfig_1020); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table.
			get { return "Theme/ThemeDisplayConfig_1020"; }
		}

		public override void EndInit()
		{
			// Instance is assigned after the base has finished.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Same eleven columns and load order as the 1010 row.
	/// </summary>
	public class ThemeDisplayConfig_1020 : ThemeDisplayBaseConfig
	{
		protected int m_No;

		protected int m_Cond;

		protected int m_UnitId;

		protected int[] m_Heroes;

		protected int m_Dress;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 编号
		/// </summary>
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

		/// <summary>
		/// 激活条件
		/// </summary>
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
		/// 奖励ID
		/// </summary>
		public override int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{
				m_UnitId = value;
			}
		}

		/// <summary>
		/// 召唤之墙
		/// </summary>
		public override int[] Heroes
		{
			get
			{
				Initialize();
				return m_Heroes;
			}
			protected set
			{
				m_Heroes = value;
			}
		}

		/// <summary>
		/// 装扮ID
		/// </summary>
		public override int Dress
		{
			// The Dress getter also triggers the full row load on first use.
			get
			{
				Initialize();
				return m_Dress;
			}
			protected set
			{
				m_Dress = value;
			}
		}

		/// <summary>
		/// 奖励1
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

		/// <summary>
		/// 数量1
		/// </summary>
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

		/// <summary>
		/// 奖励2
		/// </summary>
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

		/// <summary>
		/// 数量2
		/// </summary>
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

		/// <summary>
		/// 奖励3
		/// </summary>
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

		/// <summary>
		/// 数量3
		/// </summary>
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

		public ThemeDisplayConfig_1020()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false once loaded; otherwise reads all eleven columns and defers to the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			UnitId = QueryInt("UnitId");
			Heroes = QueryIntArrayS("Heroes");
			// Dress is read after Heroes, as in the other eleven-column rows.
			Dress = QueryInt("Dress");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base runs after every column is stored.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 忠诚奖牌
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayConfig_1030Category : ThemeDisplayBaseConfigCategory
	{
		/// <summary>
		/// Static handle for the 1030 table, null until EndInit.
		/// </summary>
		public static ThemeDisplayConfig_1030Category Instance;
		public override System.Type ConfigType
		{
			get { return typeof(ThemeDisplayConfig_1030); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table under Theme/.
			get { return "Theme/ThemeDisplayConfig_1030"; }
		}

		public override void EndInit()
		{
			// Base first, then publish.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Eleven-column row with the same layout as the 1010 and 1020 rows.
	/// </summary>
	public class ThemeDisplayConfig_1030 : ThemeDisplayBaseConfig
	{
		protected int m_No;

		protected int m_Cond;

		protected int m_UnitId;

		protected int[] m_Heroes;

		protected int m_Dress;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 序号
		/// </summary>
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

		/// <summary>
		/// 激活条件
		/// </summary>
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
		/// 奖励ID
		/// </summary>
		public override int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{
				m_UnitId = value;
			}
		}

		/// <summary>
		/// 召唤之墙
		/// </summary>
		public override int[] Heroes
		{
			get
			{
				Initialize();
				return m_Heroes;
			}
			protected set
			{
				m_Heroes = value;
			}
		}

		/// <summary>
		/// 装扮ID
		/// </summary>
		public override int Dress
		{
			get
			{
				Initialize();
				return m_Dress;
			}
			protected set
			{
				m_Dress = value;
			}
		}

		/// <summary>
		/// 奖励1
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

		/// <summary>
		/// 奖励1
		/// </summary>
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

		/// <summary>
		/// 奖励2
		/// </summary>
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

		/// <summary>
		/// 奖励2
		/// </summary>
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

		/// <summary>
		/// 奖励3
		/// </summary>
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

		/// <summary>
		/// 奖励3
		/// </summary>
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
		/// Sets m_HasBonus at construction, before any column is read.
		/// </summary>
		public ThemeDisplayConfig_1030()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// One-time guarded load of all eleven columns.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			UnitId = QueryInt("UnitId");
			Heroes = QueryIntArrayS("Heroes");
			Dress = QueryInt("Dress");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Defers to the base after the columns are stored.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 周年纪念奖章
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayConfig_1050Category : ThemeDisplayBaseConfigCategory
	{
		/// <summary>
		/// Static handle for the 1050 table, null until EndInit has run.
		/// </summary>
		public static ThemeDisplayConfig_1050Category Instance;
		public override System.Type ConfigType
		{
			// The row class named here is the type the loader creates for each record.
			get { return typeof(ThemeDisplayConfig_1050); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table.
			get { return "Theme/ThemeDisplayConfig_1050"; }
		}

		public override void EndInit()
		{
			// The base end-of-load step completes before Instance is published.
			base.EndInit();
			Instance = this;
		}
	}
}
