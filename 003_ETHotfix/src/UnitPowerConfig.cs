/*
 * Holds one unit's power row: an int for each quality column from Purple to Red4, plus arrays of
 * floats for Hp, Atk and Def. UnitPowerConfigCategory reads the int columns by the quality's enum
 * name and indexes the arrays by a quality's position in its part-quality list. Column names and
 * array order must therefore match those two. Every getter runs Initialize first, so all fields
 * are filled once, on first access.
 */
using ETModel;
namespace ETHotfix
{
    public class UnitPowerConfig : IConfig
    {
        protected int m_Purple;
        protected int m_Orange;
        protected int m_OrangePlus;
        protected int m_Orange2;
        protected int m_RedPlus;
        protected int m_Red2;
        protected int m_Red3;
        protected int m_Red4;
        protected float[] m_Hp;
        protected float[] m_Atk;
        protected float[] m_Def;


        public int Purple
        {
            get
            {
                Initialize();
                return m_Purple;
            }
            protected set { m_Purple = value; }
        }

        public int Orange
        {
            get
            {
                Initialize();
                return m_Orange;
            }
            protected set { m_Orange = value; }
        }

        public int OrangePlus
        {
            get
            {
                Initialize();
                return m_OrangePlus;
            }
            protected set { m_OrangePlus = value; }
        }

        public int Orange2
        {
            get
            {
                Initialize();
                return m_Orange2;
            }
            protected set { m_Orange2 = value; }
        }

        public int RedPlus
        {
            get
            {
                Initialize();
                return m_RedPlus;
            }
            protected set { m_RedPlus = value; }
        }

        public int Red2
        {
            get
            {
                Initialize();
                return m_Red2;
            }
            protected set { m_Red2 = value; }
        }

        public int Red3
        {
            get
            {
                Initialize();
                return m_Red3;
            }
            protected set { m_Red3 = value; }
        }

        public int Red4
        {
            get
            {
                Initialize();
                return m_Red4;
            }
            protected set { m_Red4 = value; }
        }

        public float[] Hp
        {
            get
            {
                Initialize();
                return m_Hp;
            }
            protected set { m_Hp = value; }
        }

        public float[] Atk
        {
            get
            {
                Initialize();
                return m_Atk;
            }
            protected set { m_Atk = value; }
        }

        public float[] Def
        {
            get
            {
                Initialize();
                return m_Def;
            }
            protected set { m_Def = value; }
        }


        public UnitPowerConfig()
        {
            // Marks the row as having no bonus.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Returns false at once when the row was already read, so the getters' repeated calls
            // do no work.
            if (m_Initialized)
                return false;

            this.Purple = base.QueryInt("Purple");
            this.Orange = base.QueryInt("Orange");
            this.OrangePlus = base.QueryInt("OrangePlus");
            this.Orange2 = base.QueryInt("Orange2");
            this.RedPlus = base.QueryInt("RedPlus");
            this.Red2 = base.QueryInt("Red2");
            this.Red3 = base.QueryInt("Red3");
            this.Red4 = base.QueryInt("Red4");
            // Position i in each array belongs to the i-th entry of UnitPowerConfigCategory's
            // part-quality list, starting with Blue at 0.
            this.Hp = base.QueryFloatArrayS("Hp");
            this.Atk = base.QueryFloatArrayS("Atk");
            this.Def = base.QueryFloatArrayS("Def");

            return base.Initialize();
        }
    }
}
