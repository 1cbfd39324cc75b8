/*
 * Holds one row of a shop price table and reads its columns only when first needed. Every public
 * property getter calls Initialize before returning its backing m_ field. On its first run,
 * Initialize pulls each named column through the inherited Query helpers and stores it through the
 * protected setters, then hands over to the base class. Once m_Initialized is true, Initialize
 * returns false at once, so later reads just return the stored fields. The constructor marks the
 * row as carrying bonuses before any getter can run.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// Shop row that overrides the shared EmallConfig columns and adds a KRW price column plus
    /// three bonus id/amount pairs.
    /// </summary>
    public class EmallKRConfig : EmallConfig
    {

        protected string m_ProductId;

        protected bool m_IsVoucher;

        protected bool m_Disable;

        protected int m_Type;

        protected int m_Limit;

        /// <summary>
        /// Holds the array returned by QueryIntArrayS. The WeekDays getter hands out this same
        /// array reference, so a caller that changes an element changes what every later reader of
        /// this row sees.
        /// </summary>
        protected int[] m_WeekDays;

        protected int m_Require;

        protected int m_Price;

        protected int m_Voucher;

        protected int m_KRW;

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
        /// Every getter below has the same shape: trigger the one-time column read, then return the
        /// field. Because of this, the first read of any single property fills all of the row's
        /// fields together.
        /// </summary>
        public override string ProductId
        {
            get
            {
                this.Initialize();
                return this.m_ProductId;
            }
            // The setter writes the field directly and never calls Initialize, which lets
            // Initialize assign through properties without re-entering itself. It is protected, so
            // only this class and its subclasses can replace a loaded value.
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
        /// 韩元
        /// </summary>
        public Int32 KRW
        {
            // KRW is a new member, not an override of EmallConfig, so code that holds only an
            // EmallConfig reference has to cast to EmallKRConfig to read it.
            get
            {
                this.Initialize();
                return this.m_KRW;
            }
            protected set
            {
                this.m_KRW = value;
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
        /// Bonus slots 1 to 3 are separate id and amount properties, read from the columns
        /// BonusId1/BonusNum1 through BonusId3/BonusNum3.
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
        /// Constructors run before any getter can call Initialize, so m_HasBonus is already true
        /// when the base initialization step runs.
        /// </summary>
        public EmallKRConfig()
        {
            this.m_HasBonus = true;
        }

        /// <summary>
        /// If the row was already loaded, returns false and leaves every field as it is. Otherwise
        /// it fills each field from the column of the same name and returns whatever
        /// base.Initialize returns.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Only setters may be used from here on. This method sets no flag before its reads, so
            // reading any property getter here would call Initialize again and recurse without
            // end.
            this.ProductId = this.QueryString("ProductId");
            this.IsVoucher = (this.QueryBoolean("IsVoucher"));
            this.Disable = (this.QueryBoolean("Disable"));
            this.Type = (this.QueryInt("Type"));
            this.Limit = (this.QueryInt("Limit"));
            this.WeekDays = (this.QueryIntArrayS("WeekDays"));
            this.Require = (this.QueryInt("Require"));
            this.Price = this.QueryInt("Price");
            this.Voucher = this.QueryInt("Voucher");
            this.KRW = (this.QueryInt("KRW"));
            this.Name = this.QueryString("Name");
            this.Title = this.QueryString("Title");
            this.Content = this.QueryString("Content");
            this.BonusId1 = (this.QueryInt("BonusId1"));
            this.BonusNum1 = (this.QueryInt("BonusNum1"));
            this.BonusId2 = (this.QueryInt("BonusId2"));
            this.BonusNum2 = (this.QueryInt("BonusNum2"));
            this.BonusId3 = (this.QueryInt("BonusId3"));
            this.BonusNum3 = (this.QueryInt("BonusNum3"));

            // The base step runs last, after every field of this class already holds its column
            // value.
            return base.Initialize();

        }

    }
}
