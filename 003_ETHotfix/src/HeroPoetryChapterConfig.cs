/*
 * Loads rows of "HeroPoetryChapterConfig" through an ACategory of this row type and publishes that
 * category through a static Instance. Each row holds six integer columns plus three integer
 * arrays: UnlockLevel, RewardIds and RewardNums. Every getter calls Initialize before returning
 * its field. The protected setters only store values, so Initialize can assign through them
 * without recursion.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroPoetryChapterConfigCategory: ACategory<HeroPoetryChapterConfig>
	{
		public static HeroPoetryChapterConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HeroPoetryChapterConfig); }
		}
		public override string ConfigFile
		{
			get { return "HeroPoetryChapterConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Instance is assigned after base.EndInit, so it is null before that point and holds
			// the last category to run this line.
			Instance = this;
		}
	}

	public class HeroPoetryChapterConfig: IConfig
	{
		
		protected int m_UnitId;
		public  int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}

			protected set
			{
				m_UnitId = value;
			}

		}
		
		
		protected int m_Level;
		public  int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}

			protected set
			{
				m_Level = value;
			}

		}
		
		
		protected int m_Quality;
		public  int Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}

			protected set
			{
				this.m_Quality = value;
			}

		}
		
		
		protected int m_Awaken;
		public  int Awaken
		{
			get
			{
				Initialize();
				return m_Awaken;
			}

			protected set
			{
				m_Awaken = value;
			}

		}
		
		
		protected int m_holyItem;
		public  int holyItem
		{
			get
			{
				Initialize();
				return m_holyItem;
			}

			protected set
			{
				m_holyItem = value;
			}

		}
		
		
		protected int m_Cost;
		public  int Cost
		{
			get
			{
				Initialize();
				return m_Cost;
			}

			protected set
			{
				m_Cost = value;
			}

		}
		
		
		/// <summary>
		/// The array getters return the stored array itself, so every caller shares one instance
		/// and an element written by one caller is seen by all. The arrays are read independently;
		/// nothing here checks that RewardIds and RewardNums have the same length.
		/// </summary>
		protected int[] m_UnlockLevel;
		public  int[] UnlockLevel
		{
			get
			{
				Initialize();
				return m_UnlockLevel;
			}

			protected set
			{
				m_UnlockLevel = value;
			}

		}
		
		
		protected int[] m_RewardIds;
		public  int[] RewardIds
		{
			get
			{
				Initialize();
				return m_RewardIds;
			}

			protected set
			{
				m_RewardIds = value;
			}

		}
		
		
		protected int[] m_RewardNums;
		public  int[] RewardNums
		{
			get
			{
				Initialize();
				return m_RewardNums;
			}

			protected set
			{
				m_RewardNums = value;
			}

		}
		
		
		public HeroPoetryChapterConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false when m_Initialized is already set. Otherwise it reads the six ints with
		/// QueryInt and the three arrays with QueryIntArrayS, then returns base.Initialize's
		/// result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			UnitId = QueryInt("UnitId");
			Level = QueryInt("Level");
			this.Quality = QueryInt("Quality");
			Awaken = QueryInt("Awaken");
			holyItem = QueryInt("holyItem");
			Cost = QueryInt("Cost");
			UnlockLevel = QueryIntArrayS("UnlockLevel");
			RewardIds = QueryIntArrayS("RewardIds");
			RewardNums = QueryIntArrayS("RewardNums");
			
			return base.Initialize();
		}
	}
}
