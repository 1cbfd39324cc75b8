/*
 * One hero row for the home guard mode, giving a Unit id, an IsStar flag and a MainSkill id. The
 * category maps Unit to MainSkill. The columns load lazily through Initialize.
 */
using ETModel;

namespace ETHotfix
{
	public class HomeGuardHeroConfig: IConfig
	{
		protected int m_Unit;
		protected bool m_IsStar;
		protected int m_MainSkill;

		public int Unit { get { Initialize(); return m_Unit; } protected set { m_Unit = value; } }
		public bool IsStar { get { Initialize(); return m_IsStar; } protected set { m_IsStar = value; } }
		public int MainSkill { get { Initialize(); return m_MainSkill; } protected set { m_MainSkill = value; } }

		
		public HomeGuardHeroConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			this.Unit = QueryInt("Unit");
			this.IsStar = QueryBoolean("IsStar");
			this.MainSkill = QueryInt("MainSkill");
			
			return base.Initialize();
		}
	}
}
