/*
 * Reads the castle peak task reward table from the CastlePeakTaskRewardConfig file. Each row ties
 * a region and a score to four bonus id/count pairs, all loaded on first property access. The
 * category is reachable through Instance after EndInit.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastlePeakTaskRewardConfigCategory : ETModel.ACategory<CastlePeakTaskRewardConfig>
	{
		public static CastlePeakTaskRewardConfigCategory Instance;

		public override Type ConfigType => typeof(CastlePeakTaskRewardConfig);

		public override string ConfigFile => "CastlePeakTaskRewardConfig";

		public override void EndInit()
		{
			// base.EndInit must finish before Instance is assigned, so the static only ever points
			// at a category that has gone through it.
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastlePeakTaskRewardConfig : ETModel.IConfig
	{
		/// <summary>
		/// Region and Score are the only non-bonus columns, and they come first in Initialize,
		/// ahead of the pairs.
		/// </summary>
		protected int m_Region;
		public int Region
		{
			get
			{
				Initialize();
				return m_Region;
			}
			protected set { m_Region = value; }
		}
		protected int m_Score;
		public int Score
		{
			get
			{
				Initialize();
				return m_Score;
			}
			protected set { m_Score = value; }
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
		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}
		
		public CastlePeakTaskRewardConfig()
		{
			// True, since four bonus pairs follow Region and Score.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// A loaded row returns false and skips all ten column reads.
			if (m_Initialized)
			{
				return false;
			}
			
			// Values are written through setters, not getters, because each getter calls
			// Initialize and would re-enter this method.
			Region = QueryInt("Region");
			Score = QueryInt("Score");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			
			return base.Initialize();
		}
	}
}
