/*
 * Loads rows of "HeroBattleTestLevelConfig" through an ACategory of this row type and publishes
 * that category through a static Instance. Each row is a set of ten integer columns, such as
 * CastleLv and AwakenLv. Every getter calls Initialize before it returns its field, so the first
 * read of any column runs the guarded query for the whole row.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroBattleTestLevelConfigCategory: ACategory<HeroBattleTestLevelConfig>
	{
		public static HeroBattleTestLevelConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HeroBattleTestLevelConfig); }
		}
		public override string ConfigFile
		{
			get { return "HeroBattleTestLevelConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Instance stays null until base.EndInit has returned and this line runs. A later
			// category instance would overwrite it.
			Instance = this;
		}
	}

	public class HeroBattleTestLevelConfig: IConfig
	{
		
		/// <summary>
		/// Each property pairs a protected field with a getter that calls Initialize first and a
		/// protected setter that writes only the field. Because the setter skips that call, the
		/// assignments in Initialize do not recurse.
		/// </summary>
		protected int m_CastleLv;
		public  int CastleLv
		{
			get
			{
				Initialize();
				return m_CastleLv;
			}

			protected set
			{
				m_CastleLv = value;
			}

		}
		
		
		protected int m_GuardLv;
		public  int GuardLv
		{
			get
			{
				Initialize();
				return m_GuardLv;
			}

			protected set
			{
				m_GuardLv = value;
			}

		}
		
		
		protected int m_GuardQuality;
		public  int GuardQuality
		{
			get
			{
				Initialize();
				return m_GuardQuality;
			}

			protected set
			{
				m_GuardQuality = value;
			}

		}
		
		
		protected int m_ChargerLv;
		public  int ChargerLv
		{
			get
			{
				Initialize();
				return m_ChargerLv;
			}

			protected set
			{
				m_ChargerLv = value;
			}

		}
		
		
		protected int m_ChargerQuality;
		public  int ChargerQuality
		{
			get
			{
				Initialize();
				return m_ChargerQuality;
			}

			protected set
			{
				m_ChargerQuality = value;
			}

		}
		
		
		protected int m_ArmyQuality;
		public  int ArmyQuality
		{
			get
			{
				Initialize();
				return m_ArmyQuality;
			}

			protected set
			{
				m_ArmyQuality = value;
			}

		}
		
		
		protected int m_TurretQuality;
		public  int TurretQuality
		{
			get
			{
				Initialize();
				return m_TurretQuality;
			}

			protected set
			{
				m_TurretQuality = value;
			}

		}
		
		
		protected int m_ArmorQuality;
		public  int ArmorQuality
		{
			get
			{
				Initialize();
				return m_ArmorQuality;
			}

			protected set
			{
				m_ArmorQuality = value;
			}

		}
		
		
		protected int m_HolyItemLv;
		public  int HolyItemLv
		{
			get
			{
				Initialize();
				return m_HolyItemLv;
			}

			protected set
			{
				m_HolyItemLv = value;
			}

		}
		
		
		protected int m_AwakenLv;
		public  int AwakenLv
		{
			get
			{
				Initialize();
				return m_AwakenLv;
			}

			protected set
			{
				m_AwakenLv = value;
			}

		}
		
		
		public HeroBattleTestLevelConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// When m_Initialized is set, this returns false and performs no queries. Otherwise it
		/// fills all ten columns with QueryInt, keyed by names that must match the table exactly,
		/// and returns base.Initialize's value.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			CastleLv = QueryInt("CastleLv");
			GuardLv = QueryInt("GuardLv");
			GuardQuality = QueryInt("GuardQuality");
			ChargerLv = QueryInt("ChargerLv");
			ChargerQuality = QueryInt("ChargerQuality");
			ArmyQuality = QueryInt("ArmyQuality");
			TurretQuality = QueryInt("TurretQuality");
			ArmorQuality = QueryInt("ArmorQuality");
			HolyItemLv = QueryInt("HolyItemLv");
			AwakenLv = QueryInt("AwakenLv");
			
			return base.Initialize();
		}
	}
}
