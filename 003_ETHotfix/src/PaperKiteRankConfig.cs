/*
 * Builds the Theme/PaperKiteRankConfig table as RankBonusConfig rows, each with Group, Max and Min
 * values and five bonus id and count pairs. Its category derives from RankGroupBonusConfigCategory
 * and keeps itself in a static Instance. Properties load lazily: the first getter call runs
 * Initialize, which fills all thirteen columns at once. Its ConfigAttribute argument differs from
 * the one used by the other categories in this set.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [ConfigAttribute(1073742080)]
    public class PaperKiteRankConfigCategory : RankGroupBonusConfigCategory
    {
        public static PaperKiteRankConfigCategory Instance;

        public override Type ConfigType => typeof(PaperKiteRankConfig);

        public override string ConfigFile => "Theme/PaperKiteRankConfig";

        /// <summary>
        /// base.EndInit finishes before Instance is assigned, and a later category object would
        /// replace it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class PaperKiteRankConfig : RankBonusConfig
    {
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        protected int m_BonusId4;

        protected int m_BonusNum4;

        protected int m_BonusId5;

        protected int m_BonusNum5;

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
        /// Max and Min override RankBonusConfig members, so rank code using the base type reaches
        /// these lazily loaded values; both are taken from the table as given.
        /// </summary>
        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        /// <summary>
        /// The five pairs BonusId1/BonusNum1 through BonusId5/BonusNum5 are separate properties
        /// rather than a list, so code that wants every reward has to read all ten.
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

        /// <summary>
        /// For example, if BonusId3 is the first property touched on a new row, its getter triggers
        /// all thirteen reads and then returns the freshly stored m_BonusId3. Whether the next
        /// getter repeats the reads depends on m_Initialized.
        /// </summary>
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
        /// m_HasBonus is true, matching the five bonus pairs.
        /// </summary>
        public PaperKiteRankConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false at once if m_Initialized is set. Otherwise it reads Group, Max, Min and
        /// the ten bonus columns in order, assigning through the protected setters so no getter
        /// re-enters this method part-way through. The flag is not set here; the return value comes
        /// from base.Initialize.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = this.QueryInt("Group");
            Max = this.QueryInt("Max");
            Min = this.QueryInt("Min");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId2 = this.QueryInt("BonusId2");
            BonusNum2 = this.QueryInt("BonusNum2");
            BonusId3 = this.QueryInt("BonusId3");
            BonusNum3 = this.QueryInt("BonusNum3");
            BonusId4 = this.QueryInt("BonusId4");
            BonusNum4 = this.QueryInt("BonusNum4");
            BonusId5 = this.QueryInt("BonusId5");
            BonusNum5 = this.QueryInt("BonusNum5");
            return base.Initialize();
        }
    }
}
