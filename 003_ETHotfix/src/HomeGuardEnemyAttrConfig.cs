/*
 * One row of enemy stats for the home guard mode, keyed by MonsterType, giving a starting value
 * and an increase value for both Hp and Atk. Getters call Initialize first, so the columns are
 * read once and later calls return early while m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
	public class HomeGuardEnemyAttrConfig: IConfig
	{
		protected int m_MonsterType;
		protected int m_StartHp;
		protected int m_UpHp;
		protected int m_StartAtk;
		protected int m_UpAtk;

		public int MonsterType { get { Initialize(); return m_MonsterType; } protected set { m_MonsterType = value; } }
		public int StartHp { get { Initialize(); return m_StartHp; } protected set { m_StartHp = value; } }
		public int UpHp { get { Initialize(); return m_UpHp; } protected set { m_UpHp = value; } }
		public int StartAtk { get { Initialize(); return m_StartAtk; } protected set { m_StartAtk = value; } }
		public int UpAtk { get { Initialize(); return m_UpAtk; } protected set { m_UpAtk = value; } }

		
		public HomeGuardEnemyAttrConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			this.MonsterType = QueryInt("MonsterType");
			this.StartHp = QueryInt("StartHp");
			this.UpHp = QueryInt("UpHp");
			this.StartAtk = QueryInt("StartAtk");
			this.UpAtk = QueryInt("UpAtk");
			
			return base.Initialize();
		}
	}
}
