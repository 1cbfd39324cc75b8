/*
 * Pairs a category with its row type for one chain gift table. The category names the row class
 * (ConfigType) and the resource path (ConfigFile), and after base.EndInit it publishes itself in
 * the static Instance. Each row loads lazily: any property getter calls Initialize. On its first
 * unguarded run, Initialize reads all 19 columns by name with QueryInt or QueryString, stores them
 * through protected setters, and returns base.Initialize().
 */
using ETModel;

namespace ETHotfix
{
	[Config(AppType.ClientH | AppType.GameServer | AppType.ClientH | AppType.Robot)]
	public class ChainGiftConfig_3160Category : ChainGiftConfigCategory
	{
		/// <summary>
		/// Static and only written by EndInit, so it is null until loading completes. The last
		/// instance to run EndInit is the one kept.
		/// </summary>
		public static ChainGiftConfig_3160Category Instance;

		/// <summary>
		/// Refers to the row class defined below; the resource path uses the same class name under
		/// Theme/.
		/// </summary>
		public override System.Type ConfigType { get { return typeof(ChainGiftConfig_3160); } }
		public override string ConfigFile { get { return "Theme/ChainGiftConfig_3160"; } }

		public override void EndInit()
		{
			// The base runs first, so Instance is set only after base.EndInit returns normally. An
			// exception leaves Instance unchanged.
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// The protected fields read as 0 or null until Initialize has run; only the public getters
	/// trigger it.
	/// </summary>
	public class ChainGiftConfig_3160 : ChainGiftConfig
	{
		// Group
		protected int m_Group;
		// Loops
		protected int m_Loops;
		// No
		protected int m_No;
		// Name
		protected string m_Name;
		// Cond
		protected int m_Cond;
		// UnlockType
		protected int m_UnlockType;
		// Product
		protected string m_Product;
		// Price
		protected int m_Price;
		// Icon
		protected string m_Icon;
		// BonusId1
		protected int m_BonusId1;
		// BonusNum1
		protected int m_BonusNum1;
		// BonusId2
		protected int m_BonusId2;
		// BonusNum2
		protected int m_BonusNum2;
		// BonusId3
		protected int m_BonusId3;
		// BonusNum3
		protected int m_BonusNum3;
		// BonusId4
		protected int m_BonusId4;
		// BonusNum4
		protected int m_BonusNum4;
		// BonusId5
		protected int m_BonusId5;
		// BonusNum5
		protected int m_BonusNum5;

		public override int Group
		{
			// Any first property read runs Initialize, so all 19 fields are loaded together rather
			// than one at a time.
			get
			{
				Initialize();
				return m_Group;
			}
			// With no Initialize call here, the assignments made inside Initialize cannot recurse.
			protected set
			{
				m_Group = value;
			}
		}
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
		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			protected set
			{
				m_UnlockType = value;
			}
		}
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			protected set
			{
				m_Product = value;
			}
		}
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			protected set
			{
				m_Price = value;
			}
		}
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set
			{
				m_Icon = value;
			}
		}
		/// <summary>
		/// The bonus pairs are declared on this type, not overridden, so a ChainGiftConfig
		/// reference does not expose them.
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
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		/// <summary>
		/// The inherited m_HasBonus flag is set to true for every instance of this row class.
		/// </summary>
		public ChainGiftConfig_3160() {
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// This class never sets m_Initialized, so the guard only returns early after base code
			// has set it.
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			// Slots 1 to 5 are read as Id then Num pairs, for ten QueryInt calls.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
			// base.Initialize()'s result is returned only on a run past the guard; a guarded call
			// returns false.
			return base.Initialize();
		}
	}
}
