/*
 * Registers a category for the ThemeSevenGiftConfig_16 table and defines its row type, whose
 * sixteen fields load lazily on first access. The category reports its row type and resource path
 * to the base class and stores itself in the static Instance when EndInit completes. Each row
 * getter calls Initialize, which reads every column by key through QueryInt or QueryString into
 * protected fields before handing the final result to the base Initialize.
 */
using System;
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeSevenGiftConfig_16Category : ThemeConfigCategory
	{
		/// <summary>
		/// Set only in EndInit, so it is null before that; the most recent instance to finish
		/// EndInit wins.
		/// </summary>
		public static ThemeSevenGiftConfig_16Category Instance;
		/// <summary>
		/// These overrides link this category to the ThemeSevenGiftConfig_16 row type and its
		/// resource path string.
		/// </summary>
		public override Type ConfigType => typeof (ThemeSevenGiftConfig_16);
		public override string ConfigFile => "Theme/ThemeSevenGiftConfig_16";
		/// <summary>
		/// The base step runs before Instance is assigned, so the static reference appears only
		/// after the base setup is complete.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}




/// <summary>
/// Each getter calls Initialize before returning its field, so the first property read of any kind
/// loads all columns together.
/// </summary>
public class ThemeSevenGiftConfig_16 : ThemeConfig {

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

	public override string Name {
		get {
			this.Initialize();
            return this.m_Name;
        }
		protected set {
			this.m_Name = value;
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

	public override string Product {
		get {
			this.Initialize();
            return this.m_Product;
        }
		protected set {
			this.m_Product = value;
		}
	}

	public override int Price {
		get {
			this.Initialize();
            return this.m_Price;
        }
		protected set {
			this.m_Price = value;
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
	/// BonusId1 through BonusNum4 are declared here, not inherited, so only code holding this
	/// concrete type can read them.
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

	public int BonusId2 {
		get {
			this.Initialize();
            return this.m_BonusId2;
        }
		protected set {
			this.m_BonusId2 = value;
		}
	}

	public int BonusNum2 {
		get {
			this.Initialize();
            return this.m_BonusNum2;
        }
		protected set {
			this.m_BonusNum2 = value;
		}
	}

	public int BonusId3 {
		get {
			this.Initialize();
            return this.m_BonusId3;
        }
		protected set {
			this.m_BonusId3 = value;
		}
	}

	public int BonusNum3 {
		get {
			this.Initialize();
            return this.m_BonusNum3;
        }
		protected set {
			this.m_BonusNum3 = value;
		}
	}

	public int BonusId4 {
		get {
			this.Initialize();
            return this.m_BonusId4;
        }
		protected set {
			this.m_BonusId4 = value;
		}
	}

	public int BonusNum4 {
		get {
			this.Initialize();
            return this.m_BonusNum4;
        }
		protected set {
			this.m_BonusNum4 = value;
		}
	}

	protected int m_Loops;

    protected int m_No;

    protected string m_Name;

    protected int m_Reset;

    protected int m_Cond;

    protected string m_Product;

    protected int m_Price;

    protected string m_Icon;

    protected int m_BonusId1;

    protected int m_BonusNum1;

    protected int m_BonusId2;

    protected int m_BonusNum2;

    protected int m_BonusId3;

    protected int m_BonusNum3;

    protected int m_BonusId4;

    protected int m_BonusNum4;

    /// <summary>
    /// m_HasBonus is true from construction on, whether or not the row has been loaded.
    /// </summary>
    public ThemeSevenGiftConfig_16()
        : base() {
        this.m_HasBonus = true;
    }

    public override bool Initialize() {
        // This class leaves m_Initialized unset itself, so repeated calls take this early return
        // only once the base class has marked the row loaded.
        if (m_Initialized) {
            return false;
        }
		// The setters are used because they skip Initialize; calling a getter here would re-enter
		// Initialize while the flag is false and never stop. Each key string has to equal its
		// column name.
		this.Loops = this.QueryInt("Loops");
		this.No = this.QueryInt("No");
		this.Name = this.QueryString("Name");
		this.Reset = this.QueryInt("Reset");
		this.Cond = this.QueryInt("Cond");
		this.Product = this.QueryString("Product");
		this.Price = this.QueryInt("Price");
		this.Icon = this.QueryString("Icon");
		this.BonusId1 = this.QueryInt("BonusId1");
		this.BonusNum1 = this.QueryInt("BonusNum1");
		this.BonusId2 = this.QueryInt("BonusId2");
		this.BonusNum2 = this.QueryInt("BonusNum2");
		this.BonusId3 = this.QueryInt("BonusId3");
		this.BonusNum3 = this.QueryInt("BonusNum3");
		this.BonusId4 = this.QueryInt("BonusId4");
		this.BonusNum4 = this.QueryInt("BonusNum4");
        // Returns the base result on a first load, and false on a repeat.
        return base.Initialize();
    }
}
}
