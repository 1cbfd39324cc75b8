/*
 * Loads the personal legion-war achievement table. The singleton category registers through
 * ConfigAttribute, points at the Legion/LegionWarSelfAchieveConfig resource and exposes itself
 * through the static Instance once EndInit runs. Each row holds a Times count and three item-id
 * and quantity pairs, read lazily: any getter first calls Initialize, which fills all seven fields
 * in one pass.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LegionWarSelfAchieveConfigCategory: ACategory<LegionWarSelfAchieveConfig>
	{
		public static LegionWarSelfAchieveConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LegionWarSelfAchieveConfig);}}
			
		public override string ConfigFile { get { return "Legion/LegionWarSelfAchieveConfig"; } }
		
		/// <summary>
		/// base.EndInit() runs first, so Instance is never published before the base class has
		/// finished its setup.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LegionWarSelfAchieveConfig: IConfig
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
		
		
		public LegionWarSelfAchieveConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// A call made after m_Initialized is set returns false without touching the fields; the
		/// first call returns whatever base.Initialize() returns.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// Empty bonus slots hold whatever QueryInt yields for that column; this method neither
			// skips nor validates them.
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
