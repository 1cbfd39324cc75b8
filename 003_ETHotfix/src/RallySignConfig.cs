/*
 * Holds one row of a theme sign table: Group, No, Cond, a Desc text and three bonus id and count
 * pairs. The properties load lazily: each getter calls Initialize, and the first effective run
 * fills every field by column name, then defers to base Initialize for the return value.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RallySignConfig : ThemeConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		/// <summary>
		/// Desc is the only text column here and is read with QueryString; the other columns go
		/// through QueryInt.
		/// </summary>
		protected string m_Desc;

		// 奖励一
		protected int m_BonusId1;
		
		protected int m_BonusNum1;
	
		// 奖励二
		protected int m_BonusId2;
		
		protected int m_BonusNum2;
	
		// 奖励三
		protected int m_BonusId3;
		
		protected int m_BonusNum3;
		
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
		
		public RallySignConfig()
		{
			// Set in the constructor, so the flag already holds before any property is read.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// This guard turns every call after loading into a no-op that returns false.
			if (m_Initialized)
				return false;

			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");

			// 奖励一
			BonusId1 = QueryInt("BonusId1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			// 奖励二
			BonusId2 = QueryInt("BonusId2");
			
			BonusNum2 = QueryInt("BonusNum2");
	
			// 奖励三
			BonusId3 = QueryInt("BonusId3");
			
			BonusNum3 = QueryInt("BonusNum3");
			// Reached only on the loading run, and its return value is passed through unchanged.
			return base.Initialize();
		}

		
	}
}
