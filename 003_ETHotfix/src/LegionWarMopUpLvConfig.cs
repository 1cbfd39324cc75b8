/*
 * Loads the legion-war mop-up level table. The category names the resource path and the row type,
 * and publishes itself as Instance after loading. Each row reads Atk, Hp, Def and Res as Fix64
 * values the first time any property is read.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LegionWarMopUpLvConfigCategory: ACategory<LegionWarMopUpLvConfig>
	{
		public static LegionWarMopUpLvConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LegionWarMopUpLvConfig);}}
			
		public override string ConfigFile { get { return "Legion/LegionWarMopUpLvConfig"; } }
		
		/// <summary>
		/// Instance is assigned only after base.EndInit() returns, so it stays null until the
		/// category has finished its own setup.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LegionWarMopUpLvConfig: IConfig
	{
		protected global::Fix64 m_Atk;
		protected global::Fix64 m_Hp;
		protected global::Fix64 m_Def;
		protected global::Fix64 m_Res;

		/// <summary>
		/// 攻击力
		/// </summary>
		public global::Fix64 Atk { get { Initialize(); return m_Atk; } protected set { m_Atk = value; } }
		
		/// <summary>
		/// 生命
		/// </summary>
		public global::Fix64 Hp { get { Initialize(); return m_Hp; } protected set { m_Hp = value; } }
		
		/// <summary>
		/// 物抗
		/// </summary>
		public global::Fix64 Def { get { Initialize(); return m_Def; } protected set { m_Def = value; } }
		
		/// <summary>
		/// 法抗
		/// </summary>
		public global::Fix64 Res { get { Initialize(); return m_Res; } protected set { m_Res = value; } }
		
		
		public LegionWarMopUpLvConfig()
		{
			// This row has no bonus columns, so m_HasBonus is false.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// QueryFix64 keeps these stats in the Fix64 type rather than float; the literal key
			// strings, not the property names, choose the column.
			Atk = QueryFix64("Atk");
			Hp = QueryFix64("Hp");
			Def = QueryFix64("Def");
			Res = QueryFix64("Res");
			
			return base.Initialize();
		}
	}
}
