/*
 * Defines the chapter-table row types and their loaders for several theme displays. Each Category
 * class names its row type and a resource path under Theme/. When EndInit runs, it calls the base
 * first and then publishes itself through a static Instance. Each row loads lazily: every public
 * getter first calls Initialize. Unless the inherited m_Initialized flag is set, Initialize reads
 * each column by name through QueryInt, QueryString or QueryBoolean, stores it through a protected
 * setter, and then hands over to base.Initialize. The four row classes share the same fifteen
 * columns and the same code; only the type name differs.
 */
namespace ETHotfix
{
	/// <summary>
	/// One row of a chapter table. Nine of its fifteen columns override base-type properties; the
	/// three bonus id/count pairs are declared only here. No column holds its table value until
	/// Initialize has run once, and every getter makes sure it has.
	/// </summary>
	public class ThemeDisplayChapterConfig_1130 : ThemeDisplayBaseChapterConfig
	{
		/// <summary>
		/// The backing fields are filled only by Initialize, through the protected setters. Until
		/// then they keep their defaults: 0 for ints, false for Repeat and null for Name.
		/// </summary>
		protected int m_Chapter;

		protected int m_Level;

		protected int m_No;

		protected string m_Name;

		protected int m_Map;

		protected int m_Self;

		protected int m_Enemy;

		protected bool m_Repeat;

		protected int m_Delay;

		/// <summary>
		/// The bonus columns form three id/count pairs, and BonusIdN goes with BonusNumN. Both are
		/// read as plain ints, and nothing here checks that an id has a matching nonzero count.
		/// </summary>
		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 章ID
		/// </summary>
		public override int Chapter
		{
			// The getter runs the lazy load before returning its field. The first read of any
			// property loads the whole row; later reads only pay for the m_Initialized check
			// inside Initialize.
			get
			{
				Initialize();
				return m_Chapter;
			}
			// The setter writes the field directly and never calls Initialize. That is what lets
			// Initialize assign through the setters without calling back into itself.
			protected set
			{
				m_Chapter = value;
			}
		}

		/// <summary>
		/// 难度
		/// </summary>
		public override int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}

		/// <summary>
		/// 关卡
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
		/// 名称
		/// </summary>
		public override string Name
		{
			// Name is the only string column. The getter returns whatever QueryString produced for
			// this row, including null or empty, without substituting a default.
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// 地图
		/// </summary>
		public override int Map
		{
			get
			{
				Initialize();
				return m_Map;
			}
			protected set
			{
				m_Map = value;
			}
		}

		/// <summary>
		/// 自方
		/// </summary>
		public override int Self
		{
			get
			{
				Initialize();
				return m_Self;
			}
			protected set
			{
				m_Self = value;
			}
		}

		/// <summary>
		/// 敌方
		/// </summary>
		public override int Enemy
		{
			get
			{
				Initialize();
				return m_Enemy;
			}
			protected set
			{
				m_Enemy = value;
			}
		}

		/// <summary>
		/// 可重复挑战
		/// </summary>
		public override bool Repeat
		{
			// Repeat is the only boolean column, so it is filled by QueryBoolean rather than
			// QueryInt.
			get
			{
				Initialize();
				return m_Repeat;
			}
			protected set
			{
				m_Repeat = value;
			}
		}

		/// <summary>
		/// 免费复活
		/// </summary>
		public override int Delay
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{
				m_Delay = value;
			}
		}

		/// <summary>
		/// 奖励1
		/// </summary>
		public int BonusId1
		{
			// The bonus properties are not overrides, so they exist only on this concrete type.
			// Code that holds the row as the base type must cast to this class to read them.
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
		/// Marks the row as carrying bonus data through the inherited m_HasBonus flag. This is set
		/// at construction, before any column is read, so it holds even for a row whose Initialize
		/// never runs.
		/// </summary>
		public ThemeDisplayChapterConfig_1130()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Loads every column of the row. If m_Initialized is already set, it does nothing and
		/// returns false. Otherwise it reads all fifteen columns and returns whatever
		/// base.Initialize returns. The getters ignore this result.
		/// </summary>
		public override bool Initialize()
		{
			// This class never writes m_Initialized; the inherited flag is what stops the getters'
			// repeated Initialize calls from re-reading the columns.
			if (m_Initialized)
			{
				return false;
			}
			// Each Query string is the column's key in the table data, not the property name. When
			// the data's column headers or a property change, this key must still match the data
			// for the value to load.
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			No = QueryInt("No");
			Name = QueryString("Name");
			Map = QueryInt("Map");
			Self = QueryInt("Self");
			Enemy = QueryInt("Enemy");
			// Repeat goes through QueryBoolean; Name goes through QueryString; every other column
			// here goes through QueryInt.
			Repeat = QueryBoolean("Repeat");
			Delay = QueryInt("Delay");
			// The bonus pairs are read last, each id before its count, and all of them before the
			// base step.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base step runs only after every column is stored, so anything it reads from this
			// row sees the loaded values. Its return value becomes the result of Initialize.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 一本章节表
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayChapterConfig_1150Category : ThemeDisplayBaseChapterConfigCategory
	{
		/// <summary>
		/// Static handle to the loaded 1150 chapter table. It stays null until EndInit has run, and
		/// if another instance of this category completes EndInit later, that instance replaces it.
		/// </summary>
		public static ThemeDisplayChapterConfig_1150Category Instance;
		public override System.Type ConfigType
		{
			// Tells the loader which row class to create for each record of this table.
			get { return typeof(ThemeDisplayChapterConfig_1150); }
		}
		
		public override string ConfigFile
		{
			// Resource path handed to the loader for this table's data, under the shared Theme/
			// folder.
			get { return "Theme/ThemeDisplayChapterConfig_1150"; }
		}

		public override void EndInit()
		{
			// base.EndInit runs before Instance is assigned, so the static handle is published
			// only after the base has finished its own end-of-load step.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Same fifteen columns, lazy getters and load order as the 1130 row.
	/// ThemeDisplayChapterConfig_1150Category names this class as its row type.
	/// </summary>
	public class ThemeDisplayChapterConfig_1150 : ThemeDisplayBaseChapterConfig
	{
		protected int m_Chapter;

		protected int m_Level;

		protected int m_No;

		protected string m_Name;

		protected int m_Map;

		protected int m_Self;

		protected int m_Enemy;

		protected bool m_Repeat;

		protected int m_Delay;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 章ID
		/// </summary>
		public override int Chapter
		{
			// As in the other rows, reading any property loads the whole row on first use.
			get
			{
				Initialize();
				return m_Chapter;
			}
			protected set
			{
				m_Chapter = value;
			}
		}

		/// <summary>
		/// 难度
		/// </summary>
		public override int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}

		/// <summary>
		/// 关卡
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
		/// 名称
		/// </summary>
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// 地图
		/// </summary>
		public override int Map
		{
			get
			{
				Initialize();
				return m_Map;
			}
			protected set
			{
				m_Map = value;
			}
		}

		/// <summary>
		/// 自方
		/// </summary>
		public override int Self
		{
			get
			{
				Initialize();
				return m_Self;
			}
			protected set
			{
				m_Self = value;
			}
		}

		/// <summary>
		/// 敌方
		/// </summary>
		public override int Enemy
		{
			get
			{
				Initialize();
				return m_Enemy;
			}
			protected set
			{
				m_Enemy = value;
			}
		}

		/// <summary>
		/// 可重复挑战
		/// </summary>
		public override bool Repeat
		{
			get
			{
				Initialize();
				return m_Repeat;
			}
			protected set
			{
				m_Repeat = value;
			}
		}

		/// <summary>
		/// 免费复活
		/// </summary>
		public override int Delay
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{
				m_Delay = value;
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
		/// Sets the bonus flag before any column is read, as every chapter row here does.
		/// </summary>
		public ThemeDisplayChapterConfig_1150()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Same sequence as the other chapter rows: return false if already loaded, otherwise read
		/// all columns, then defer to the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			No = QueryInt("No");
			Name = QueryString("Name");
			Map = QueryInt("Map");
			Self = QueryInt("Self");
			Enemy = QueryInt("Enemy");
			Repeat = QueryBoolean("Repeat");
			Delay = QueryInt("Delay");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base is called only once all fifteen columns are stored.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 吉兆年画测试服章节表
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayChapterConfig_4000Category : ThemeDisplayBaseChapterConfigCategory
	{
		/// <summary>
		/// Static handle for the 4000 chapter table. It is null until EndInit and is replaced if
		/// another instance finishes loading later.
		/// </summary>
		public static ThemeDisplayChapterConfig_4000Category Instance;
		public override System.Type ConfigType
		{
			get { return typeof(ThemeDisplayChapterConfig_4000); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table, under the same Theme/ folder as the other chapter tables.
			get { return "Theme/ThemeDisplayChapterConfig_4000"; }
		}

		public override void EndInit()
		{
			// Base first, then publish, so Instance never points at a category whose base
			// end-of-load step has not returned.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Row type for the 4000 table, with the same columns and lazy loading as the other chapter
	/// rows.
	/// </summary>
	public class ThemeDisplayChapterConfig_4000 : ThemeDisplayBaseChapterConfig
	{
		protected int m_Chapter;

		protected int m_Level;

		protected int m_No;

		protected string m_Name;

		protected int m_Map;

		protected int m_Self;

		protected int m_Enemy;

		protected bool m_Repeat;

		protected int m_Delay;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 章ID
		/// </summary>
		public override int Chapter
		{
			// The first read of any property triggers the full load of this row.
			get
			{
				Initialize();
				return m_Chapter;
			}
			protected set
			{
				m_Chapter = value;
			}
		}

		/// <summary>
		/// 难度
		/// </summary>
		public override int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}

		/// <summary>
		/// 关卡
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
		/// 名称
		/// </summary>
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// 地图
		/// </summary>
		public override int Map
		{
			get
			{
				Initialize();
				return m_Map;
			}
			protected set
			{
				m_Map = value;
			}
		}

		/// <summary>
		/// 自方
		/// </summary>
		public override int Self
		{
			get
			{
				Initialize();
				return m_Self;
			}
			protected set
			{
				m_Self = value;
			}
		}

		/// <summary>
		/// 敌方
		/// </summary>
		public override int Enemy
		{
			get
			{
				Initialize();
				return m_Enemy;
			}
			protected set
			{
				m_Enemy = value;
			}
		}

		/// <summary>
		/// 可重复挑战
		/// </summary>
		public override bool Repeat
		{
			get
			{
				Initialize();
				return m_Repeat;
			}
			protected set
			{
				m_Repeat = value;
			}
		}

		/// <summary>
		/// 免费复活
		/// </summary>
		public override int Delay
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{
				m_Delay = value;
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
		/// The bonus flag is set at construction, independent of loading.
		/// </summary>
		public ThemeDisplayChapterConfig_4000()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Loads the row once and returns false on later calls. The first call returns the base
		/// result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			No = QueryInt("No");
			Name = QueryString("Name");
			Map = QueryInt("Map");
			Self = QueryInt("Self");
			Enemy = QueryInt("Enemy");
			Repeat = QueryBoolean("Repeat");
			Delay = QueryInt("Delay");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Runs after every column is assigned.
			return base.Initialize();
		}

	}
	/// <summary>
	/// 章节配置表
	/// </summary>
	[ETModel.Config(-1073741568)]
	public class ThemeDisplayChapterConfig_6000Category : ThemeDisplayBaseChapterConfigCategory
	{
		/// <summary>
		/// Static handle for the 6000 chapter table. It is null until EndInit has run.
		/// </summary>
		public static ThemeDisplayChapterConfig_6000Category Instance;
		public override System.Type ConfigType
		{
			get { return typeof(ThemeDisplayChapterConfig_6000); }
		}
		
		public override string ConfigFile
		{
			// Data path for this table; the loader uses it to find the records it turns into
			// ThemeDisplayChapterConfig_6000 rows.
			get { return "Theme/ThemeDisplayChapterConfig_6000"; }
		}

		public override void EndInit()
		{
			// Instance is assigned only after the base step completes.
			base.EndInit();
			Instance = this;
		}
	}
	/// <summary>
	/// Row type for the 6000 table, with the same columns and lazy loading as the other chapter
	/// rows.
	/// </summary>
	public class ThemeDisplayChapterConfig_6000 : ThemeDisplayBaseChapterConfig
	{
		protected int m_Chapter;

		protected int m_Level;

		protected int m_No;

		protected string m_Name;

		protected int m_Map;

		protected int m_Self;

		protected int m_Enemy;

		protected bool m_Repeat;

		protected int m_Delay;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		/// <summary>
		/// 章ID
		/// </summary>
		public override int Chapter
		{
			// The getter loads the row before returning, like every getter here.
			get
			{
				Initialize();
				return m_Chapter;
			}
			protected set
			{
				m_Chapter = value;
			}
		}

		/// <summary>
		/// 难度
		/// </summary>
		public override int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}

		/// <summary>
		/// 关卡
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
		/// 名称
		/// </summary>
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// 地图
		/// </summary>
		public override int Map
		{
			get
			{
				Initialize();
				return m_Map;
			}
			protected set
			{
				m_Map = value;
			}
		}

		/// <summary>
		/// 自方
		/// </summary>
		public override int Self
		{
			get
			{
				Initialize();
				return m_Self;
			}
			protected set
			{
				m_Self = value;
			}
		}

		/// <summary>
		/// 敌方
		/// </summary>
		public override int Enemy
		{
			get
			{
				Initialize();
				return m_Enemy;
			}
			protected set
			{
				m_Enemy = value;
			}
		}

		/// <summary>
		/// 可重复挑战
		/// </summary>
		public override bool Repeat
		{
			get
			{
				Initialize();
				return m_Repeat;
			}
			protected set
			{
				m_Repeat = value;
			}
		}

		/// <summary>
		/// 免费复活
		/// </summary>
		public override int Delay
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{
				m_Delay = value;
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
		public ThemeDisplayChapterConfig_6000()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Guarded single load of all fifteen columns, followed by the base step.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			No = QueryInt("No");
			Name = QueryString("Name");
			Map = QueryInt("Map");
			Self = QueryInt("Self");
			Enemy = QueryInt("Enemy");
			Repeat = QueryBoolean("Repeat");
			Delay = QueryInt("Delay");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base runs last, after the columns are filled.
			return base.Initialize();
		}

	}
}
