/*
 * Declares a config category, reachable through its static Instance, and the EmallZKConfig row
 * type it lists. The category reports its row type and a fixed path, and it publishes itself in
 * Instance after the base EndInit completes. Each row loads lazily: the first property read calls
 * Initialize, which copies every named column into its backing field through protected setters and
 * then calls base.Initialize. Later reads return the stored values unchanged. Beyond the shared
 * shop columns, a row carries five extra integer price columns and three bonus id/amount pairs.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// A category of EmallZKConfig rows built on EmallConfigCategory. It contributes only the row
	/// type, the path and the Instance assignment.
	/// </summary>
	[Config(4095)]
	public class EmallZKConfigCategory : EmallConfigCategory
	{
		/// <summary>
		/// Public and static. It is null until the first EndInit and afterwards refers to whichever
		/// category ran EndInit most recently.
		/// </summary>
		public static EmallZKConfigCategory Instance;

		public override Type ConfigType
        {
			// Tells the base category which row class makes up this table.
			get { return typeof(EmallZKConfig); }
		}

        public override string ConfigFile
        {
			// Fixed path string this category reports as its config source.
			get { return "Cluster/Config/EmallZKConfig"; }
		}

        /// <summary>
        /// The base EndInit completes before Instance is set, so during the base step Instance
        /// still holds its previous value.
        /// </summary>
        public override void EndInit()
		{
			base.EndInit();
			Instance = this;

		}
	}

    /// <summary>
    /// ZK商城
    /// </summary>
    public class EmallZKConfig : EmallConfig
    {

        protected string m_ProductId;

        protected bool m_IsVoucher;

        protected bool m_Disable;

        protected int m_Type;

        protected int m_Limit;

        /// <summary>
        /// Filled by QueryIntArrayS. The WeekDays getter returns this array itself, so changes made
        /// by a caller to its elements persist in the row.
        /// </summary>
        protected int[] m_WeekDays;

        protected int m_Require;

        protected int m_Price;

        protected int m_Voucher;

        /// <summary>
        /// TWD, HKD, USD, SGD and MYR are stored next to Price and Voucher as independent integers.
        /// Each is read from its own column and none is computed from another.
        /// </summary>
        protected int m_TWD;

        protected int m_HKD;

        protected int m_USD;
        protected int m_SGD;
        protected int m_MYR;

        protected string m_Name;

        protected string m_Title;

        protected string m_Content;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Every getter calls Initialize before returning its field. Reading any one property
        /// therefore loads the entire row, and the later calls are cheap guard checks.
        /// </summary>
        public override string ProductId
        {
            get
            {
                this.Initialize();
                return this.m_ProductId;
            }
            // Assigns the field without calling Initialize, which is what lets Initialize write
            // through properties without recursing.
            protected set
            {
                this.m_ProductId = value;
            }
        }

        public override bool IsVoucher
        {
            get
            {
                this.Initialize();
                return this.m_IsVoucher;
            }
            protected set
            {
                this.m_IsVoucher = value;
            }
        }

        public override bool Disable
        {
            get
            {
                this.Initialize();
                return this.m_Disable;
            }
            protected set
            {
                this.m_Disable = value;
            }
        }

        public override int Type
        {
            get
            {
                this.Initialize();
                return this.m_Type;
            }
            protected set
            {
                this.m_Type = value;
            }
        }

        public override int Limit
        {
            get
            {
                this.Initialize();
                return this.m_Limit;
            }
            protected set
            {
                this.m_Limit = value;
            }
        }

        /// <summary>
        /// 周几购买
        /// </summary>
        public override int[] WeekDays
        {
            get
            {
                this.Initialize();
                return this.m_WeekDays;
            }
            protected set
            {
                this.m_WeekDays = value;
            }
        }

        public override int Require
        {
            get
            {
                this.Initialize();
                return this.m_Require;
            }
            protected set
            {
                this.m_Require = value;
            }
        }

        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set
            {
                this.m_Price = value;
            }
        }

        public override int Voucher
        {
            get
            {
                this.Initialize();
                return this.m_Voucher;
            }
            protected set
            {
                this.m_Voucher = value;
            }
        }

        /// <summary>
        /// TWD and the four price properties after it are new members, not overrides. Code that
        /// holds the row as an EmallConfig has to cast to EmallZKConfig to read them.
        /// </summary>
        public Int32 TWD
        {
            get
            {
                this.Initialize();
                return this.m_TWD;
            }
            protected set
            {
                this.m_TWD = value;
            }
        }

        /// <summary>
        /// 港币
        /// </summary>
        public Int32 HKD
        {
            get
            {
                this.Initialize();
                return this.m_HKD;
            }
            protected set
            {
                this.m_HKD = value;
            }
        }

        public Int32 USD
        {
            get
            {
                this.Initialize();
                return this.m_USD;
            }
            protected set
            {
                this.m_USD = value;
            }
        }

        public Int32 SGD
        {
            get
            {
                this.Initialize();
                return this.m_SGD;
            }
            protected set
            {
                this.m_SGD = value;
            }
        }
        public Int32 MYR
        {
            get
            {
                this.Initialize();
                return this.m_MYR;
            }
            protected set
            {
                this.m_MYR = value;
            }
        }



        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }

        public override string Title
        {
            get
            {
                this.Initialize();
                return this.m_Title;
            }
            protected set
            {
                this.m_Title = value;
            }
        }

        public override string Content
        {
            get
            {
                this.Initialize();
                return this.m_Content;
            }
            protected set
            {
                this.m_Content = value;
            }
        }

        /// <summary>
        /// The three bonus pairs are matched only by their suffix number. BonusId1 goes with
        /// BonusNum1, read from the columns of those same names.
        /// </summary>
        public Int32 BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set
            {
                this.m_BonusId1 = value;
            }
        }

        public Int32 BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set
            {
                this.m_BonusNum1 = value;
            }
        }

        public Int32 BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set
            {
                this.m_BonusId2 = value;
            }
        }

        public Int32 BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set
            {
                this.m_BonusNum2 = value;
            }
        }

        public Int32 BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set
            {
                this.m_BonusId3 = value;
            }
        }

        public Int32 BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set
            {
                this.m_BonusNum3 = value;
            }
        }


        /// <summary>
        /// Sets m_HasBonus before any getter can run Initialize, so the flag is in place when the
        /// base step executes.
        /// </summary>
        public EmallZKConfig()
        {
            this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false and leaves the fields untouched once the row is loaded. Otherwise it reads
        /// every column and returns the base result.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Only setters appear in this body. Calling a getter here would re-enter Initialize
            // before the row counts as loaded and would recurse without end.
            this.ProductId = this.QueryString("ProductId");
            this.IsVoucher = (this.QueryBoolean("IsVoucher"));
            this.Disable = (this.QueryBoolean("Disable"));
            this.Type = (this.QueryInt("Type"));
            this.Limit = (this.QueryInt("Limit"));
            this.WeekDays = (this.QueryIntArrayS("WeekDays"));
            this.Require = (this.QueryInt("Require"));
            this.Price = this.QueryInt("Price");
            this.Voucher = this.QueryInt("Voucher");
            // Each of these five columns is read with QueryInt under a name identical to its
            // property. Renaming a property therefore also means changing the string here.
            this.TWD = (this.QueryInt("TWD"));
            this.HKD = (this.QueryInt("HKD"));
            this.USD = (this.QueryInt("USD"));
            this.SGD = (this.QueryInt("SGD"));
            this.MYR = (this.QueryInt("MYR"));

            this.Name = this.QueryString("Name");
            this.Title = this.QueryString("Title");
            this.Content = this.QueryString("Content");
            this.BonusId1 = (this.QueryInt("BonusId1"));
            this.BonusNum1 = (this.QueryInt("BonusNum1"));
            this.BonusId2 = (this.QueryInt("BonusId2"));
            this.BonusNum2 = (this.QueryInt("BonusNum2"));
            this.BonusId3 = (this.QueryInt("BonusId3"));
            this.BonusNum3 = (this.QueryInt("BonusNum3"));

            // The base step runs only after all of this class's fields hold their column values.
            return base.Initialize();

        }

    }

}
