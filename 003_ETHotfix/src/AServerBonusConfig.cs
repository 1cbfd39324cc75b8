/*
 * Exports m_BonusList into m_BonusDatas under the runtime type name when m_HasBonus holds;
 * GetBonusList initializes first.
 */
using ETModel;

namespace ETHotfix
{
	public class AServerBonusConfig: IConfig
	{
		protected DData[] m_BonusDatas;

		protected override void BuildBonus()
		{
			base.BuildBonus();
			if (m_HasBonus)
			{
				m_BonusDatas = BonusInfo.Export(m_BonusList, GetType().Name);
			}
		}

		public DData[] GetBonusList()
		{
			this.Initialize();
			return m_BonusDatas;
		}
	}
}
