/*
 * Builds the castle training camp child ranking table from the CastleTrainCampChildRankConfig file
 * on the shared RankBonusConfig types. Each row holds a Max and a Min bound plus three bonus
 * id/count pairs, loaded on first property read. The category exposes itself through Instance
 * after EndInit.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastleTrainCampChildRankConfigCategory : RankBonusConfigCategory
	{
		public static CastleTrainCampChildRankConfigCategory Instance;

		public override Type ConfigType => typeof(CastleTrainCampChildRankConfig);

		public override string ConfigFile => "CastleTrainCampChildRankConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastleTrainCampChildRankConfig : RankBonusConfig
	{
		/// <summary>
		/// Max and Min override the base rank properties. Both are taken as read, with no ordering
		/// check between them.
		/// </summary>
		protected int m_Max;
		public override int Max
		{
			get
			{
				Initialize();
				return m_Max;
			}
			protected set { m_Max = value; }
		}
		protected int m_Min;
		public override int Min
		{
			get
			{
				Initialize();
				return m_Min;
			}
			protected set { m_Min = value; }
		}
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
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		
		public CastleTrainCampChildRankConfig()
		{
			// True because of the three bonus pairs.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false without re-reading.
			if (m_Initialized)
			{
				return false;
			}
			
			// Values go through setters so that the getters, which call Initialize, are not
			// re-entered mid-load.
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			// A first load returns the result of base.Initialize.
			return base.Initialize();
		}
	}
}
