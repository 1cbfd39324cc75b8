/*
 * Holds one row of a stele map grid: Group names the map the row belongs to, and X_0 to X_19 hold
 * the node type in each column, with 0 for an empty cell. Every getter calls Initialize, so the
 * first read loads all 21 columns at once. CollectionSteleMapConfigCategory groups these rows by
 * map and reads the cells straight from the row by the same X_ names, taking the row's Id % 100 as
 * each cell's Y.
 */
using ETModel;

namespace ETHotfix
{
    public class CollectionSteleMapConfig : IntGroupConfig
    {
        /// <summary>
        /// Map id of this row, exposed through the Group override of IntGroupConfig; the category
        /// builds one map from the rows of that group.
        /// </summary>
        protected int m_Group;
        /// <summary>
        /// Backing fields for the cell columns. A nonzero value must be a node type id found in the
        /// stele node table, or the category stops loading that map with an error.
        /// </summary>
        protected int m_X_0;
        protected int m_X_1;
        protected int m_X_2;
        protected int m_X_3;
        protected int m_X_4;
        protected int m_X_5;
        protected int m_X_6;
        protected int m_X_7;
        protected int m_X_8;
        protected int m_X_9;
        protected int m_X_10;
        protected int m_X_11;
        protected int m_X_12;
        protected int m_X_13;
        protected int m_X_14;
        protected int m_X_15;
        protected int m_X_16;
        protected int m_X_17;
        protected int m_X_18;
        protected int m_X_19;


        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        /// <summary>
        /// X_n is column n of the row: in a row whose Id ends in 07, a value of 2 in X_3 becomes a
        /// type-2 node at (3, 7).
        /// </summary>
        public int X_0
        {
            get
            {
                Initialize();
                return m_X_0;
            }
            protected set
            {
                m_X_0 = value;
            }
        }

        public int X_1
        {
            get
            {
                Initialize();
                return m_X_1;
            }
            protected set
            {
                m_X_1 = value;
            }
        }

        public int X_2
        {
            get
            {
                Initialize();
                return m_X_2;
            }
            protected set
            {
                m_X_2 = value;
            }
        }

        public int X_3
        {
            get
            {
                Initialize();
                return m_X_3;
            }
            protected set
            {
                m_X_3 = value;
            }
        }

        public int X_4
        {
            get
            {
                Initialize();
                return m_X_4;
            }
            protected set
            {
                m_X_4 = value;
            }
        }

        public int X_5
        {
            get
            {
                Initialize();
                return m_X_5;
            }
            protected set
            {
                m_X_5 = value;
            }
        }

        public int X_6
        {
            get
            {
                Initialize();
                return m_X_6;
            }
            protected set
            {
                m_X_6 = value;
            }
        }

        public int X_7
        {
            get
            {
                Initialize();
                return m_X_7;
            }
            protected set
            {
                m_X_7 = value;
            }
        }

        public int X_8
        {
            get
            {
                Initialize();
                return m_X_8;
            }
            protected set
            {
                m_X_8 = value;
            }
        }

        public int X_9
        {
            get
            {
                Initialize();
                return m_X_9;
            }
            protected set
            {
                m_X_9 = value;
            }
        }

        public int X_10
        {
            get
            {
                Initialize();
                return m_X_10;
            }
            protected set
            {
                m_X_10 = value;
            }
        }

        public int X_11
        {
            get
            {
                Initialize();
                return m_X_11;
            }
            protected set
            {
                m_X_11 = value;
            }
        }

        public int X_12
        {
            get
            {
                Initialize();
                return m_X_12;
            }
            protected set
            {
                m_X_12 = value;
            }
        }

        public int X_13
        {
            get
            {
                Initialize();
                return m_X_13;
            }
            protected set
            {
                m_X_13 = value;
            }
        }

        public int X_14
        {
            get
            {
                Initialize();
                return m_X_14;
            }
            protected set
            {
                m_X_14 = value;
            }
        }

        public int X_15
        {
            get
            {
                Initialize();
                return m_X_15;
            }
            protected set
            {
                m_X_15 = value;
            }
        }

        public int X_16
        {
            get
            {
                Initialize();
                return m_X_16;
            }
            protected set
            {
                m_X_16 = value;
            }
        }

        public int X_17
        {
            get
            {
                Initialize();
                return m_X_17;
            }
            protected set
            {
                m_X_17 = value;
            }
        }

        public int X_18
        {
            get
            {
                Initialize();
                return m_X_18;
            }
            protected set
            {
                m_X_18 = value;
            }
        }

        /// <summary>
        /// X_19 is the last column this class declares, while the category's scan asks the row for
        /// keys up to X_39 by name.
        /// </summary>
        public int X_19
        {
            get
            {
                Initialize();
                return m_X_19;
            }
            protected set
            {
                m_X_19 = value;
            }
        }


        public CollectionSteleMapConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once m_Initialized is set. Otherwise it reads Group and then each cell
        /// column by name before deferring to the base Initialize.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            Group = this.QueryInt("Group");
            X_0 = this.QueryInt("X_0");
            X_1 = this.QueryInt("X_1");
            X_2 = this.QueryInt("X_2");
            X_3 = this.QueryInt("X_3");
            X_4 = this.QueryInt("X_4");
            X_5 = this.QueryInt("X_5");
            X_6 = this.QueryInt("X_6");
            X_7 = this.QueryInt("X_7");
            X_8 = this.QueryInt("X_8");
            X_9 = this.QueryInt("X_9");
            X_10 = this.QueryInt("X_10");
            X_11 = this.QueryInt("X_11");
            X_12 = this.QueryInt("X_12");
            X_13 = this.QueryInt("X_13");
            X_14 = this.QueryInt("X_14");
            X_15 = this.QueryInt("X_15");
            X_16 = this.QueryInt("X_16");
            X_17 = this.QueryInt("X_17");
            X_18 = this.QueryInt("X_18");
            X_19 = this.QueryInt("X_19");
            return base.Initialize();
        }
    }
}
