/*
 * Holds one harvest row from a config table. Any getter first calls Initialize, which, unless
 * m_Initialized is already set, reads TrainId, ChlidId, Score and Fruit by column name through
 * QueryInt and QueryFix64 and then defers to base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
    public class CastleTrainCampHarvestConfig : IConfig
    {
		protected int m_TrainId;
		// 子女ID
		protected int m_ChlidId;
		// 每分钟获得的分数
		protected Fix64 m_Score;
		// 每分钟产生的果实数
		protected Fix64 m_Fruit;


		public int TrainId
		{
			get
			{
				Initialize();
				return m_TrainId;
			}
			protected set
			{
				m_TrainId = value;
			}
		}

		// 子女ID
		public int ChlidId
		{
			get
			{
				Initialize();
				return m_ChlidId;
			}
			protected set
			{
				m_ChlidId = value;
			}
		}

		// 每分钟获得的分数
		public Fix64 Score
		{
			get
			{
				Initialize();
				return m_Score;
			}
			protected set
			{
				m_Score = value;
			}
		}

		// 每分钟产生的果实数
		public Fix64 Fruit
		{
			get
			{
				Initialize();
				return m_Fruit;
			}
			protected set
			{
				m_Fruit = value;
			}
		}

        public CastleTrainCampHarvestConfig()
        {
			// False because this row has no bonus item columns, unlike the rank and chain-gift
			// rows in this document.
			m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

			TrainId = QueryInt("TrainId");
			ChlidId = QueryInt("ChlidId");
			Score = QueryFix64("Score");
			Fruit = QueryFix64("Fruit");
            return base.Initialize();
        }
    }
}
