/*
 * Loads rows of "HeroBattleTestUnitConfig" through an ACategory of this row type and publishes the
 * category as Instance after EndInit. Each row holds DpsGroup, GuardId, GuardSlot, ChargerId and
 * ChargerSlot. Every getter calls Initialize before returning its field, and the protected setters
 * only write their fields.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroBattleTestUnitConfigCategory: ACategory<HeroBattleTestUnitConfig>
	{
		public static HeroBattleTestUnitConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HeroBattleTestUnitConfig); }
		}
		public override string ConfigFile
		{
			get { return "HeroBattleTestUnitConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Assigned after base.EndInit, so Instance is null before that and holds the last
			// category to reach this line.
			Instance = this;
		}
	}

	public class HeroBattleTestUnitConfig: IConfig
	{
		
		protected int m_DpsGroup;
		public  int DpsGroup
		{
			get
			{
				Initialize();
				return m_DpsGroup;
			}

			protected set
			{
				m_DpsGroup = value;
			}

		}
		
		
		protected int m_GuardId;
		public  int GuardId
		{
			get
			{
				Initialize();
				return m_GuardId;
			}

			protected set
			{
				m_GuardId = value;
			}

		}
		
		
		protected int m_GuardSlot;
		public  int GuardSlot
		{
			get
			{
				Initialize();
				return m_GuardSlot;
			}

			protected set
			{
				m_GuardSlot = value;
			}

		}
		
		
		protected int m_ChargerId;
		public  int ChargerId
		{
			get
			{
				Initialize();
				return m_ChargerId;
			}

			protected set
			{
				m_ChargerId = value;
			}

		}
		
		
		protected int m_ChargerSlot;
		public  int ChargerSlot
		{
			get
			{
				Initialize();
				return m_ChargerSlot;
			}

			protected set
			{
				m_ChargerSlot = value;
			}

		}
		
		
		public HeroBattleTestUnitConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false when m_Initialized is already set. Otherwise it reads all five integer
		/// columns and returns base.Initialize's value.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			DpsGroup = QueryInt("DpsGroup");
			GuardId = QueryInt("GuardId");
			GuardSlot = QueryInt("GuardSlot");
			ChargerId = QueryInt("ChargerId");
			ChargerSlot = QueryInt("ChargerSlot");
			
			return base.Initialize();
		}
	}
}
