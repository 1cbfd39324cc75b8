/*
 * Holds per-region reward rows of the castle peak mode from the CastlePeakRegionRewardConfig file.
 * Each row is four bonus id/count pairs, read lazily on first property access. The category is
 * published through Instance after EndInit.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastlePeakRegionRewardConfigCategory : ETModel.ACategory<CastlePeakRegionRewardConfig>
	{
		/// <summary>
		/// Null until EndInit runs, so reads before that point see no category.
		/// </summary>
		public static CastlePeakRegionRewardConfigCategory Instance;

		public override Type ConfigType => typeof(CastlePeakRegionRewardConfig);

		public override string ConfigFile => "CastlePeakRegionRewardConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastlePeakRegionRewardConfig : ETModel.IConfig
	{
		/// <summary>
		/// This row reads no column besides the four numbered id/count pairs. Each id goes with the
		/// count of the same number.
		/// </summary>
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
		
		public CastlePeakRegionRewardConfig()
		{
			// True, since every column of this row belongs to a bonus pair.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false and keep the stored pairs.
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters write the fields directly; calling the getters here would re-enter
			// Initialize.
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
