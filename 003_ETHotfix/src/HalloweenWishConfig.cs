/*
 * Loads rows of the theme table at "Theme/HalloweenWishConfig" and exposes the category through a
 * static Instance set at the end of EndInit. Each row carries Group, No, Desc, a HasLock flag and
 * three bonus id/count pairs. Every getter calls Initialize first, so whichever column is read
 * first triggers the guarded query of the whole row. The protected setters touch only their
 * fields, which keeps the assignments inside Initialize from re-entering it.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HalloweenWishConfigCategory: ThemeConfigCategory
	{
		public static HalloweenWishConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HalloweenWishConfig); }
		}
		public override string ConfigFile
		{
			get { return "Theme/HalloweenWishConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// The static Instance is published only after base.EndInit completes. Until then it
			// holds null, and a later category instance would overwrite it.
			Instance = this;
		}
	}

	public class HalloweenWishConfig: ThemeConfig
	{
		
		protected int m_Group;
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
		
		
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}

			protected set
			{
				m_No = value;
			}

		}
		
		
		protected string m_Desc;
		public override string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}

			protected set
			{
				m_Desc = value;
			}

		}
		
		
		/// <summary>
		/// HasLock is the only column here read with QueryBoolean; every other column goes through
		/// QueryInt or QueryString.
		/// </summary>
		protected bool m_HasLock;
		public  bool HasLock
		{
			get
			{
				Initialize();
				return m_HasLock;
			}

			protected set
			{
				m_HasLock = value;
			}

		}
		
		
		protected int m_BonusId1;
		public  int BonusId1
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
		
		
		protected int m_BonusNum1;
		public  int BonusNum1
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
		
		
		protected int m_BonusId2;
		public  int BonusId2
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
		
		
		protected int m_BonusNum2;
		public  int BonusNum2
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
		
		
		protected int m_BonusId3;
		public  int BonusId3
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
		
		
		protected int m_BonusNum3;
		public  int BonusNum3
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
		
		
		public HalloweenWishConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// The m_Initialized guard returns false before any query runs. On the query path, each of
		/// the ten keys must match its column name exactly, and the method's result is
		/// base.Initialize's.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			No = QueryInt("No");
			Desc = QueryString("Desc");
			HasLock = QueryBoolean("HasLock");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			return base.Initialize();
		}
	}
}
