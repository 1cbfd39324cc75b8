/*
 * Defines the EmblemPoolConfig row type: an integer Group, an integer array Skills and an integer
 * Weight. Any property read first runs Initialize. On the first call, Initialize copies the three
 * columns into fields through setters and defers to the base. After that it returns false and the
 * stored values are served.
 */
using ETModel;
using System;

namespace ETHotfix
{

    /// <summary>
    /// 纹章池子
    /// </summary>
    public class EmblemPoolConfig : IConfig
    {

        protected Int32 m_Group;

        protected Int32[] m_Skills;

        protected Int32 m_Weight;

        public Int32 Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            protected set
            {
                this.m_Group = value;
            }
        }

        /// <summary>
        /// Returns the stored array reference, not a copy, so changes a caller makes to its
        /// elements remain in the row.
        /// </summary>
        public Int32[] Skills
        {
            get
            {
                this.Initialize();
                return this.m_Skills;
            }
            protected set
            {
                this.m_Skills = value;
            }
        }

        public Int32 Weight
        {
            get
            {
                this.Initialize();
                return this.m_Weight;
            }
            protected set
            {
                this.m_Weight = value;
            }
        }


        /// <summary>
        /// Turns m_HasBonus off before any Initialize call can run.
        /// </summary>
        public EmblemPoolConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Setters write fields without calling Initialize, which keeps this one-time fill from
        /// recursing. The base step runs after all three fields are set.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Group = this.QueryInt("Group");
            this.Skills = (this.QueryIntArrayS("Skills"));
            this.Weight = this.QueryInt("Weight");

            return base.Initialize();

        }

    }
}
