/*
 * Holds one row of a legion-achievement table: a Times count plus three item-id and quantity
 * pairs. Every public getter calls Initialize first, so a row's columns are read through QueryInt
 * on first access rather than at construction. Once m_Initialized is set, later calls return at
 * once.
 */
using ETModel;

namespace ETHotfix
{
	public class LegionWarLegionAchieveConfig: IConfig
	{
		protected int m_Times;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		/// <summary>
		/// 仗达成次数
		/// </summary>
		public int Times { get { Initialize(); return m_Times; } protected set { m_Times = value; } }
		
		/// <summary>
		/// 道具1
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 道具1数量
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		/// <summary>
		/// 道具2
		/// </summary>
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		
		/// <summary>
		/// 道具2数量
		/// </summary>
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		
		/// <summary>
		/// 道具3
		/// </summary>
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		
		/// <summary>
		/// 道具3数量
		/// </summary>
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		
		/// <summary>
		/// Sets the inherited m_HasBonus flag to true, as the other rows with bonus columns do;
		/// rows without bonus columns set it to false.
		/// </summary>
		public LegionWarLegionAchieveConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false when the row is already loaded; on the first call it reads all seven
		/// columns and returns whatever base.Initialize() gives.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// Assignments go through the protected setters, which write the fields without calling
			// Initialize. Reading a property inside this method would re-enter Initialize while
			// m_Initialized is still false.
			Times = QueryInt("Times");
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
