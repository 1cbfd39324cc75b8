/*
 * Holds one row of a red-packet random table: a Total and up to ten R_ values, each loaded from
 * the row the first time a property is read. GetRandomList collects the R_ values in order up to
 * the first one that is zero or negative. GetCount maps a zero-based index to the matching R_
 * column. Both methods query the row directly, while the properties return the cached fields that
 * Initialize fills once per instance.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class LegionRedPacketRandomConfig : IConfig
    {
        protected int m_Total;
        protected int m_R_1;
        protected int m_R_2;
        protected int m_R_3;
        protected int m_R_4;
        protected int m_R_5;
        protected int m_R_6;
        protected int m_R_7;
        protected int m_R_8;
        protected int m_R_9;
        protected int m_R_10;

        /// <summary>
        /// Queries R_1, R_2, … straight from the row rather than through the cached fields,
        /// stopping at the first column whose value is zero or less. Example: R_1=5, R_2=3, R_3=0
        /// gives [5, 3]; if R_1 is 0 the list is empty. Positive values after the first gap are not
        /// collected.
        /// </summary>
        public List<int> GetRandomList()
        {
            List<int> tempList = new List<int>();

            int index = 0;
            // The loop has no bound of its own and ends only when QueryInt returns a value of zero
            // or less for the next R_ name.
            for (; ; )
            {
                index++;
                string config = "R_" + index;
                if (QueryInt(config) <= 0)
                {
                    break;
                }
                else
                {
                    tempList.Add(QueryInt(config));
                }
            }

            return tempList;
        }

        /// <summary>
        /// Converts a zero-based index to the one-based column name: index 0 reads R_1 and index 9
        /// reads R_10. The result is whatever QueryInt returns for that name.
        /// </summary>
        public int GetCount(int index)
        {
            string config = "R_" + (index + 1);
            return QueryInt(config);
        }

        /// <summary>
        /// Each getter below calls Initialize before returning its field, so reading any one
        /// property fills all eleven fields. The protected setters exist for Initialize to store
        /// values.
        /// </summary>
        public int Total
        {
            get
            {
                Initialize();
                return this.m_Total;
            }
            protected set
            {
                this.m_Total = value;
            }
        }
        public int R_1
        {
            get
            {
                Initialize();
                return this.m_R_1;
            }
            protected set
            {
                this.m_R_1 = value;
            }
        }
        public int R_2
        {
            get
            {
                Initialize();
                return this.m_R_2;
            }
            protected set
            {
                this.m_R_2 = value;
            }
        }
        public int R_3
        {
            get
            {
                Initialize();
                return this.m_R_3;
            }
            protected set
            {
                this.m_R_3 = value;
            }
        }
        public int R_4
        {
            get
            {
                Initialize();
                return this.m_R_4;
            }
            protected set
            {
                this.m_R_4 = value;
            }
        }
        public int R_5
        {
            get
            {
                Initialize();
                return this.m_R_5;
            }
            protected set
            {
                this.m_R_5 = value;
            }
        }
        public int R_6
        {
            get
            {
                Initialize();
                return this.m_R_6;
            }
            protected set
            {
                this.m_R_6 = value;
            }
        }
        public int R_7
        {
            get
            {
                Initialize();
                return this.m_R_7;
            }
            protected set
            {
                this.m_R_7 = value;
            }
        }
        public int R_8
        {
            get
            {
                Initialize();
                return this.m_R_8;
            }
            protected set
            {
                this.m_R_8 = value;
            }
        }
        public int R_9
        {
            get
            {
                Initialize();
                return this.m_R_9;
            }
            protected set
            {
                this.m_R_9 = value;
            }
        }
        public int R_10
        {
            get
            {
                Initialize();
                return this.m_R_10;
            }
            protected set
            {
                this.m_R_10 = value;
            }
        }

        public LegionRedPacketRandomConfig()
        {
            // m_HasBonus is set false here, as in every config in this document except
            // LegionWarStarConfig.
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false without touching the fields once m_Initialized is set. Otherwise it copies
        /// Total and R_1..R_10 from the row and returns base.Initialize's result. It assigns
        /// through the setters, which do not call Initialize, so it does not recurse.
        /// </summary>
        public override bool Initialize()
        {
            if (this.m_Initialized)
                return false;

            this.Total = QueryInt("Total");
            this.R_1 = QueryInt("R_1");
            this.R_2 = QueryInt("R_2");
            this.R_3 = QueryInt("R_3");
            this.R_4 = QueryInt("R_4");
            this.R_5 = QueryInt("R_5");
            this.R_6 = QueryInt("R_6");
            this.R_7 = QueryInt("R_7");
            this.R_8 = QueryInt("R_8");
            this.R_9 = QueryInt("R_9");
            this.R_10 = QueryInt("R_10");
            return base.Initialize();
        }
    }

}
