/*
 * Represents one dungeon row of a theme table that loads itself on first use. Every getter calls
 * Initialize first. A run past the m_Initialized guard reads all thirteen columns, three bonus id
 * and count pairs among them, then returns base.Initialize's result.
 */
namespace ETHotfix
{
	public class CarnivalDungeonConfig_2: CarnivalDungeonConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Cond;
		protected long m_Damage;
		protected int m_Group;
		protected int m_AddDegree;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}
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
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}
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
		public override long Damage
		{
			get
			{
				Initialize();
				return m_Damage;
			}
			protected set
			{
				m_Damage = value;
			}
		}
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
		public override int AddDegree
		{
			get
			{
				Initialize();
				return m_AddDegree;
			}
			protected set
			{
				m_AddDegree = value;
			}
		}
		/// <summary>
		/// These bonus properties carry no override, so a CarnivalDungeonConfig reference does not
		/// see them through virtual dispatch; the concrete CarnivalDungeonConfig_2 type is needed.
		/// </summary>
		public int BonusId1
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
		public int BonusNum1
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
		public int BonusId2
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
		public int BonusNum2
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
		public int BonusId3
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
		public int BonusNum3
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

		public CarnivalDungeonConfig_2()
		{
			// Bonus columns are present, so the inherited m_HasBonus flag is set to true.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public override bool Initialize()
		{	
			// Once m_Initialized is set, this returns false immediately and the cached fields stay
			// as they are.
			if (m_Initialized)
			{	
				return false;
			}
			// Loading assigns through protected setters that only store fields, so it never
			// re-enters Initialize via a getter.
			Loops = this.QueryInt("Loops");
			No = this.QueryInt("No");
			Name = this.QueryString("Name");
			Cond = this.QueryInt("Cond");
			// Damage alone uses QueryLong and a long field; the other numeric columns are ints.
			Damage = this.QueryLong("Damage");
			Group = this.QueryInt("Group");
			AddDegree = this.QueryInt("AddDegree");
			BonusId1 = this.QueryInt("BonusId1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusId2 = this.QueryInt("BonusId2");
			BonusNum2 = this.QueryInt("BonusNum2");
			BonusId3 = this.QueryInt("BonusId3");
			BonusNum3 = this.QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
