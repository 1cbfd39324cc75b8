/*
 * Defines the pass table of the carnival theme. A category object names the row type and the
 * Theme/CarnivalPassConfig file and publishes itself as a static singleton. A row class uses
 * getters to lazily fill the loop, number, condition and four bonus id/count pairs from named
 * columns on first access.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CarnivalPassConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run. If another category object of this type finishes EndInit, it
		/// replaces the previous one here.
		/// </summary>
		public static CarnivalPassConfigCategory Instance;

		public override Type ConfigType => typeof(CarnivalPassConfig);

		public override string ConfigFile => "Theme/CarnivalPassConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			// Assigned only after base.EndInit returns, so code reading Instance never sees the
			// category before the base step has completed.
			Instance = this;
		}
	}

	public class CarnivalPassConfig : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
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
		
		public CarnivalPassConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// A second or later call returns false and leaves the fields as they are.
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters are used because the getters call Initialize and would re-enter this method
			// mid-load.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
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
