/*
 * Loads rows of "HeroBattleTestDpsConfig" through an ACategory of this row type and publishes the
 * category as Instance once EndInit has run. Each row holds BossId, Level, Count, MaxHp and FixHp.
 * Every getter calls Initialize first, and the protected setters let Initialize fill the fields
 * without recursion.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroBattleTestDpsConfigCategory: ACategory<HeroBattleTestDpsConfig>
	{
		public static HeroBattleTestDpsConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HeroBattleTestDpsConfig); }
		}
		public override string ConfigFile
		{
			get { return "HeroBattleTestDpsConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			Instance = this;
		}
	}

	public class HeroBattleTestDpsConfig: IConfig
	{
		
		protected int m_BossId;
		public  int BossId
		{
			get
			{
				Initialize();
				return m_BossId;
			}

			protected set
			{
				m_BossId = value;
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
		
		
		protected int m_Count;
		public  int Count
		{
			get
			{
				Initialize();
				return m_Count;
			}

			protected set
			{
				m_Count = value;
			}

		}
		
		
		/// <summary>
		/// MaxHp is the one long column, read with QueryLong. It can therefore hold values beyond
		/// int.MaxValue (2147483647) that an int column such as FixHp cannot.
		/// </summary>
		protected long m_MaxHp;
		public  long MaxHp
		{
			get
			{
				Initialize();
				return m_MaxHp;
			}

			protected set
			{
				m_MaxHp = value;
			}

		}
		
		
		protected int m_FixHp;
		public  int FixHp
		{
			get
			{
				Initialize();
				return m_FixHp;
			}

			protected set
			{
				m_FixHp = value;
			}

		}
		
		
		public HeroBattleTestDpsConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false when already initialized. Otherwise it reads the five columns and returns
		/// base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			BossId = QueryInt("BossId");
			Level = QueryInt("Level");
			Count = QueryInt("Count");
			MaxHp = QueryLong("MaxHp");
			FixHp = QueryInt("FixHp");
			
			return base.Initialize();
		}
	}
}
