/*
 * Registers a category for the ThemeShapeForgeConfig_4000 table and defines its row type, which
 * loads thirteen columns lazily: Loops, No, two conditions, Product and four bonus pairs. Each
 * getter calls Initialize, which fills the protected fields by key through QueryInt and
 * QueryString and then defers to the base Initialize. The category publishes itself in the static
 * Instance after the base EndInit has run.
 */
using System;
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeShapeForgeConfig_4000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; a later EndInit on another instance replaces it.
		/// </summary>
		public static ThemeShapeForgeConfig_4000Category Instance;
		/// <summary>
		/// These overrides name the row type and the resource path string that this category hands
		/// to the base class.
		/// </summary>
		public override Type ConfigType => typeof (ThemeShapeForgeConfig_4000);
		public override string ConfigFile => "Theme/ThemeShapeForgeConfig_4000";
		/// <summary>
		/// Instance is assigned after base.EndInit so that it never points at a category whose base
		/// end-of-init step has not run.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}




/// <summary>
/// Unlike the gift rows, this row type overrides Cond2 and has no Name, Reset, Price or Icon.
/// </summary>
public class ThemeShapeForgeConfig_4000 : ThemeConfig {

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

	public override int Cond {
		get {
			this.Initialize();
            return this.m_Cond;
        }
		protected set {
			this.m_Cond = value;
		}
	}

	public override int Cond2 {
		get {
			this.Initialize();
            return this.m_Cond2;
        }
		protected set {
			this.m_Cond2 = value;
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

	/// <summary>
	/// The bonus pairs are new members, reachable only through this concrete type.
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

    /// <summary>
    /// The bonus flag is set before any lazy load takes place.
    /// </summary>
    public ThemeShapeForgeConfig_4000()
        : base() {
        this.m_HasBonus = true;
    }

    public override bool Initialize() {
        // The early return depends on m_Initialized, which this class never assigns.
        if (m_Initialized) {
            return false;
        }
		// Setters write fields without calling Initialize; a getter here would recurse. Keys must
		// match the column names.
		this.Loops = this.QueryInt("Loops");
		this.No = this.QueryInt("No");
		this.Cond = this.QueryInt("Cond");
		this.Cond2 = this.QueryInt("Cond2");
		this.Product = this.QueryString("Product");
		this.BonusId1 = this.QueryInt("BonusId1");
		this.BonusNum1 = this.QueryInt("BonusNum1");
		this.BonusId2 = this.QueryInt("BonusId2");
		this.BonusNum2 = this.QueryInt("BonusNum2");
		this.BonusId3 = this.QueryInt("BonusId3");
		this.BonusNum3 = this.QueryInt("BonusNum3");
		this.BonusId4 = this.QueryInt("BonusId4");
		this.BonusNum4 = this.QueryInt("BonusNum4");
        // A first load returns the base result.
        return base.Initialize();
    }
}
}
