/*
 * Holds one row of the unit picture table: the quality bucket and picture level it belongs to, the
 * quality it raises to, and the Hp, Atk, Def and Score it grants. Every property getter calls
 * Initialize first, so the columns are read lazily on first access.
 */
using ETModel;
namespace ETHotfix
{
    public class UnitPictureConfig : IConfig
    {
        protected int m_Quality;
        protected int m_Lv;
        protected int m_ToQuality;
        protected int m_Hp;
        protected int m_Atk;
        protected int m_Def;
        protected int m_Score;


        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set { m_Quality = value; }
        }

        public int Lv
        {
            get
            {
                Initialize();
                return m_Lv;
            }
            protected set { m_Lv = value; }
        }

        public int ToQuality
        {
            get
            {
                Initialize();
                return m_ToQuality;
            }
            protected set { m_ToQuality = value; }
        }

        public int Hp
        {
            get
            {
                Initialize();
                return m_Hp;
            }
            protected set { m_Hp = value; }
        }

        public int Atk
        {
            get
            {
                Initialize();
                return m_Atk;
            }
            protected set { m_Atk = value; }
        }

        public int Def
        {
            get
            {
                Initialize();
                return m_Def;
            }
            protected set { m_Def = value; }
        }

        public int Score
        {
            get
            {
                Initialize();
                return m_Score;
            }
            protected set { m_Score = value; }
        }


        public UnitPictureConfig()
        {
            // Marks the row as having no bonus, unlike UnitPictureRewardConfig, which sets this
            // flag to true.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Once m_Initialized is set, Initialize returns false without reading anything, which
            // makes the getters' repeated calls cheap.
            if (m_Initialized)
                return false;

            // Values are written through the protected setters, which only assign and never call
            // Initialize, so filling the fields cannot recurse.
            this.Quality = base.QueryInt("Quality");
            this.Lv = base.QueryInt("Lv");
            this.ToQuality = base.QueryInt("ToQuality");
            this.Hp = base.QueryInt("Hp");
            this.Atk = base.QueryInt("Atk");
            this.Def = base.QueryInt("Def");
            this.Score = base.QueryInt("Score");

            return base.Initialize();
        }
    }
}
