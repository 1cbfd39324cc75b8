/*
 * Sets up the carnival sign-in table. The category binds Theme/CarnivalSignConfig to
 * CarnivalSignConfig and is published through Instance. Each row reads group, number, condition, a
 * description string and three bonus id/count pairs on its first property access.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CarnivalSignConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Stays null until EndInit completes on a category of this type.
		/// </summary>
		public static CarnivalSignConfigCategory Instance;

		public override Type ConfigType => typeof(CarnivalSignConfig);

		public override string ConfigFile => "Theme/CarnivalSignConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CarnivalSignConfig : ThemeConfig
	{
		/// <summary>
		/// Unlike the other carnival rows, this one has no Loops column; Group is read first
		/// instead.
		/// </summary>
		protected int m_Group;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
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
		protected string m_Desc;
		/// <summary>
		/// Desc is read with QueryString and is the only text column in this row.
		/// </summary>
		public override string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			protected set { m_Desc = value; }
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
		
		public CarnivalSignConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Repeat calls return false. On a first call, the result comes from base.Initialize
			// after all columns are stored.
			if (m_Initialized)
			{
				return false;
			}
			
			// Values go through setters rather than getters, since a getter would call back into
			// Initialize.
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
