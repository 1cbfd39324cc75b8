/*
 * Registers a category for the ThemeShopConfig_1002 table and defines its row type, which loads
 * ten columns lazily, including two integer arrays read through QueryIntArrayS. Each getter calls
 * Initialize, which fills the protected fields by key and defers to the base Initialize for the
 * result. The category places itself in the static Instance when EndInit completes.
 */
using System;
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeShopConfig_1002Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; each later EndInit replaces it with that instance.
		/// </summary>
		public static ThemeShopConfig_1002Category Instance;
		public override Type ConfigType => typeof (ThemeShopConfig_1002);
		public override string ConfigFile => "Theme/ThemeShopConfig_1002";
		/// <summary>
		/// The base step runs before Instance is published, so readers never see an unfinished
		/// category.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}




public class ThemeShopConfig_1002 : ThemeConfig {

	public override int Loops {
		get {
			this.Initialize();
            return this.m_Loops;
        }
		protected set {
			this.m_Loops = value;
		}
	}

	public override int No {
		get {
			this.Initialize();
            return this.m_No;
        }
		protected set {
			this.m_No = value;
		}
	}

	public override int Group {
		get {
			this.Initialize();
            return this.m_Group;
        }
		protected set {
			this.m_Group = value;
		}
	}

	public override int Reset {
		get {
			this.Initialize();
            return this.m_Reset;
        }
		protected set {
			this.m_Reset = value;
		}
	}

	public override int Cond {
		get {
			this.Initialize();
            return this.m_Cond;
        }
		protected set {
			this.m_Cond = value;
		}
	}

	public override string Icon {
		get {
			this.Initialize();
            return this.m_Icon;
        }
		protected set {
			this.m_Icon = value;
		}
	}

	/// <summary>
	/// The getter returns the cached array itself, not a copy, so changes a caller makes are seen
	/// by every later reader.
	/// </summary>
	public override int[] CostItems {
		get {
			this.Initialize();
            return this.m_CostItems;
        }
		protected set {
			this.m_CostItems = value;
		}
	}

	public override int[] CostNums {
		get {
			this.Initialize();
            return this.m_CostNums;
        }
		protected set {
			this.m_CostNums = value;
		}
	}

	/// <summary>
	/// The single bonus pair is declared here, not overridden.
	/// </summary>
	public int BonusId1 {
		get {
			this.Initialize();
            return this.m_BonusId1;
        }
		protected set {
			this.m_BonusId1 = value;
		}
	}

	public int BonusNum1 {
		get {
			this.Initialize();
            return this.m_BonusNum1;
        }
		protected set {
			this.m_BonusNum1 = value;
		}
	}

	protected int m_Loops;

    protected int m_No;

    protected int m_Group;

    protected int m_Reset;

    protected int m_Cond;

    protected string m_Icon;

    protected int[] m_CostItems;

    protected int[] m_CostNums;

    protected int m_BonusId1;

    protected int m_BonusNum1;

    public ThemeShopConfig_1002()
        : base() {
        this.m_HasBonus = true;
    }

    public override bool Initialize() {
        // This skips all queries once m_Initialized is true; the flag is never assigned in this
        // class.
        if (m_Initialized) {
            return false;
        }
		this.Loops = this.QueryInt("Loops");
		this.No = this.QueryInt("No");
		this.Group = this.QueryInt("Group");
		this.Reset = this.QueryInt("Reset");
		this.Cond = this.QueryInt("Cond");
		this.Icon = this.QueryString("Icon");
		// CostItems and CostNums are separate reads, with no check that their lengths agree.
		this.CostItems = this.QueryIntArrayS("CostItems");
		this.CostNums = this.QueryIntArrayS("CostNums");
		this.BonusId1 = this.QueryInt("BonusId1");
		this.BonusNum1 = this.QueryInt("BonusNum1");
        // The setters keep Initialize from recursing; a first load returns the base result.
        return base.Initialize();
    }
}
}
