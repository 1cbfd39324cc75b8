/*
 * Holds one row of the Theme/ThemeHeroMonsterConfig troops table, loaded on first property access.
 * Each getter calls Initialize, which reads Group, Wave, UnitID, Level, Num, Delay, IsTeam, ShowLv
 * and Other and then returns base.Initialize(). The class derives from TroopsConfig and sets
 * m_HasBonus to false.
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeHeroMonsterConfig : TroopsConfig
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

		protected int m_Wave;
		public override int Wave
		{
			get 
			{ 
				Initialize();
				return m_Wave; 
			}
			protected set
			{
				m_Wave = value;
			}
		}

		protected int m_UnitID;
		public override int UnitID
		{
			get 
			{ 
				Initialize();
				return m_UnitID; 
			}
			protected set
			{
				m_UnitID = value;
			}
		}

		protected int m_Level;
		public override int Level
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

		protected int m_Num;
		public override int Num
		{
			get 
			{ 
				Initialize();
				return m_Num; 
			}
			protected set
			{
				m_Num = value;
			}
		}

		/// <summary>
		/// Delay and Other are reference types, so they are null before Initialize runs. The getter
		/// hands out the stored array itself, so changes to its elements show up in later reads.
		/// </summary>
		protected float[] m_Delay;
		public override float[] Delay
		{
			get 
			{ 
				Initialize();
				return m_Delay; 
			}
			protected set
			{
				m_Delay = value;
			}
		}

		protected bool m_IsTeam;
		public override bool IsTeam
		{
			get 
			{ 
				Initialize();
				return m_IsTeam; 
			}
			protected set
			{
				m_IsTeam = value;
			}
		}

		protected int m_ShowLv;
		public override int ShowLv
		{
			get 
			{ 
				Initialize();
				return m_ShowLv; 
			}
			protected set
			{
				m_ShowLv = value;
			}
		}

		protected DData m_Other;
		public override DData Other
		{
			get 
			{ 
				Initialize();
				return m_Other; 
			}
			protected set
			{
				m_Other = value;
			}
		}

		public ThemeHeroMonsterConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Later calls skip the QueryFloatArrayS and QueryDataS work and return false.
			if (m_Initialized) return false;
		
			Group = QueryInt("Group");
			Wave = QueryInt("Wave");
			UnitID = QueryInt("UnitID");
			Level = QueryInt("Level");
			Num = QueryInt("Num");
			Delay = QueryFloatArrayS("Delay");
			IsTeam = QueryBoolean("IsTeam");
			ShowLv = QueryInt("ShowLv");
			Other = QueryDataS("Other");

			return base.Initialize();
		}
	}
}
