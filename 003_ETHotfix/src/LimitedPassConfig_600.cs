/*
 * Loads the limited-pass reward table from Theme/LimitedPassConfig_600. The category derives from
 * ThemeConfigCategory and each row from ThemeConfig. Loops, No, Cond and Effect override base
 * members, so theme-level code can read them, while the three item-id and quantity pairs exist
 * only on this class. Every getter calls Initialize, which reads all ten columns once and then
 * hands off to base.Initialize().
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// SingleTon registration; Instance is set in EndInit, after base.EndInit() returns.
	/// </summary>
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LimitedPassConfig_600Category: ThemeConfigCategory
	{
		public static LimitedPassConfig_600Category Instance;
	
		public override System.Type ConfigType { get { return typeof(LimitedPassConfig_600);}}
			
		public override string ConfigFile { get { return "Theme/LimitedPassConfig_600"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LimitedPassConfig_600: ThemeConfig
	{
		/// <summary>
		/// m_Loops, m_No, m_Cond and m_Effect back overridden ThemeConfig members; the bonus fields
		/// back members declared only here.
		/// </summary>
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected bool m_Effect;

		/// <summary>
		/// 循环周期
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
		
		/// <summary>
		/// 编号
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		
		/// <summary>
		/// 解锁条件
		/// </summary>
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		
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
		/// 特效
		/// </summary>
		public override bool Effect { get { Initialize(); return m_Effect; } protected set { m_Effect = value; } }
		
		
		public LimitedPassConfig_600()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Overrides the ThemeConfig initializer; once m_Initialized is set it returns false and
		/// leaves every field as it was first loaded.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// The reads follow the field order, but no value depends on another, so reordering
			// these lines does not change the results.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Effect is the only non-integer column and is read with QueryBoolean.
			Effect = QueryBoolean("Effect");
			
			return base.Initialize();
		}
	}
}
