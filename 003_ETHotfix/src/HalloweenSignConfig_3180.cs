/*
 * Loads rows of the theme table at "Theme/HalloweenSignConfig_3180". The category class tells the
 * loader the row type and file path, and publishes itself through the static Instance once its
 * EndInit runs. Each row object holds ten columns: Group, No, Cond, Desc and three
 * BonusId/BonusNum pairs. Every getter calls Initialize before it returns its backing field. The
 * protected setters write only the field, so Initialize can assign through them without calling
 * back into itself.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HalloweenSignConfig_3180Category: ThemeConfigCategory
	{
		public static HalloweenSignConfig_3180Category Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HalloweenSignConfig_3180); }
		}
		public override string ConfigFile
		{
			get { return "Theme/HalloweenSignConfig_3180"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Instance is assigned only after base.EndInit returns, so code that reads it earlier
			// sees null. If a second category object reaches this line, it replaces the first one.
			Instance = this;
		}
	}

	public class HalloweenSignConfig_3180: ThemeConfig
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
		
		
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}

			protected set
			{
				m_Cond = value;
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
		/// The BonusId and BonusNum members are declared here rather than overriding ThemeConfig
		/// members. Code that holds only a ThemeConfig reference has to cast to this type to read
		/// them.
		/// </summary>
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
		
		
		public HalloweenSignConfig_3180()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// When m_Initialized is already set, this returns false and queries nothing. Otherwise it
		/// reads each column by its exact key and returns whatever base.Initialize returns. The
		/// getters ignore that result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");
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
