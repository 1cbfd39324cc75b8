/*
 * Holds one row's BossId integer list, which QueryIntArrayS loads in Initialize; the BossId getter
 * calls Initialize first, so the list is read on first access.
 */
namespace ETHotfix
{
	public class VoidClashBattleConfig : ETModel.IConfig
	{
		protected int[] m_BossId;
		public int[] BossId
		{
			get
			{
				Initialize();
				return m_BossId;
			}
			protected set { m_BossId = value; }
		}
		public VoidClashBattleConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			BossId = QueryIntArrayS("BossId");
			return base.Initialize();
		}
	}
}
