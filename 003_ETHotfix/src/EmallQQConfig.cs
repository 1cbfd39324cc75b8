/*
 * Declares a config category, reachable through its static Instance, together with the
 * EmallQQConfig row type it lists. The category reports its row type and a fixed path, and it
 * stores itself in Instance once the base EndInit finishes. Each row fills all of its fields from
 * named columns the first time any property getter runs Initialize, and afterwards returns only
 * the stored values. The row carries four bonus id/amount slots and sets m_HasBonus in its
 * constructor.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// A category of EmallQQConfig rows built on EmallConfigCategory. It adds only the row type,
	/// the path and the Instance hookup.
	/// </summary>
	[Config(4095)]
	public class EmallQQConfigCategory : EmallConfigCategory
	{
		/// <summary>
		/// Public and static. The shown code assigns it only in EndInit, so it is null until the
		/// first EndInit and afterwards points at the category that finished most recently.
		/// </summary>
		public static EmallQQConfigCategory Instance;

		/// <summary>
		/// Tells the base category which row class this table is made of.
		/// </summary>
		public override Type ConfigType
        {
			get { return typeof(EmallQQConfig); }
		}

        /// <summary>
        /// Fixed path string this category reports as its config source.
        /// </summary>
        public override string ConfigFile
        {
			get { return "Cluster/Config/EmallQQConfig"; }
		}

        /// <summary>
        /// The base EndInit runs first and only then is this object published. While the base step
        /// runs, Instance still holds its earlier value (null on a first load). A later EndInit on
        /// another object replaces it.
        /// </summary>
        public override void EndInit()
		{
			base.EndInit();
			Instance = this;

		}
	}

    /// <summary>
    /// QQ商城
    /// </summary>
    public class EmallQQConfig : EmallConfig
    {

        protected string m_ProductId;

        protected bool m_IsVoucher;

        protected bool m_Disable;

        protected int m_Type;

        protected int m_Limit;

        /// <summary>
        /// Filled by QueryIntArrayS. The WeekDays getter returns this same array reference, not a
        /// copy.
        /// </summary>
        protected int[] m_WeekDays;

        protected int m_Require;

        protected int m_Price;

        protected string m_Name;

        protected string m_Title;

        protected string m_Content;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        protected int m_BonusId4;

        protected int m_BonusNum4;


        /// <summary>
        /// Each getter runs the one-time column read before returning its field. Reading ProductId
        /// first therefore also fills Price, Name, the bonus slots and every other field of the
        /// row.
        /// </summary>
        public override string ProductId
        {
            get
            {
                this.Initialize();
                return this.m_ProductId;
            }
            // The setter assigns only the field and skips Initialize, which is why Initialize can
            // assign through properties without looping back into itself.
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
        /// The bonus id and amount properties come in pairs matched by their suffix number. For
        /// example, BonusId2 and BonusNum2 are read from the columns BonusId2 and BonusNum2.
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
        /// Slot 4 adds a fourth id/amount pair to the three pairs that the EmallKRConfig and
        /// EmallZKConfig rows carry.
        /// </summary>
        public Int32 BonusId4
        {
            get
            {
                this.Initialize();
                return this.m_BonusId4;
            }
            protected set
            {
                this.m_BonusId4 = value;
            }
        }

        public Int32 BonusNum4
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum4;
            }
            protected set
            {
                this.m_BonusNum4 = value;
            }
        }


        /// <summary>
        /// Runs before any getter, so m_HasBonus is already true when Initialize first hands over
        /// to the base class.
        /// </summary>
        public EmallQQConfig()
        {
            this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false with no change when the row is already loaded. Otherwise it reads every
        /// column and returns the result of base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Only setters are used here. A getter would call Initialize again before anything
            // marks the row loaded, and that would recurse.
            this.ProductId = this.QueryString("ProductId");
            this.IsVoucher = (this.QueryBoolean("IsVoucher"));
            this.Disable = (this.QueryBoolean("Disable"));
            this.Type = (this.QueryInt("Type"));
            this.Limit = (this.QueryInt("Limit"));
            this.WeekDays = (this.QueryIntArrayS("WeekDays"));
            this.Require = (this.QueryInt("Require"));
            this.Price = this.QueryInt("Price");
            this.Name = this.QueryString("Name");
            this.Title = this.QueryString("Title");
            this.Content = this.QueryString("Content");
            this.BonusId1 = (this.QueryInt("BonusId1"));
            this.BonusNum1 = (this.QueryInt("BonusNum1"));
            this.BonusId2 = (this.QueryInt("BonusId2"));
            this.BonusNum2 = (this.QueryInt("BonusNum2"));
            this.BonusId3 = (this.QueryInt("BonusId3"));
            this.BonusNum3 = (this.QueryInt("BonusNum3"));
            this.BonusId4 = (this.QueryInt("BonusId4"));
            this.BonusNum4 = (this.QueryInt("BonusNum4"));

            // The base step runs after all of this class's fields are filled.
            return base.Initialize();

        }

    }
}
