/*
 * Holds one picture reward tier: its level, the picture score it needs, and one bonus item given
 * as type, count and id. Every getter calls Initialize first, so the columns are read once on
 * first access, and the type column is parsed into ItemType.
 */
using ETModel;
namespace ETHotfix
{
    public class UnitPictureRewardConfig : IConfig
    {
        protected int m_Lv;
        protected int m_NeedScore;

        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }

        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set { m_BonusType1 = value; }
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

        public int NeedScore
        {
            get
            {
                Initialize();
                return m_NeedScore;
            }
            protected set { m_NeedScore = value; }
        }

        public UnitPictureRewardConfig()
        {
            // Marks the row as carrying a bonus, unlike the picture stat rows, which set this flag
            // to false.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
                return false;

            // Fields are written through the plain protected setters, so reading a column here
            // never calls Initialize again.
            this.Lv = base.QueryInt("Lv");
            this.NeedScore = base.QueryInt("NeedScore");
            this.BonusType1 = base.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId1 = base.QueryInt("BonusId1");

            return base.Initialize();
        }
    }
}
