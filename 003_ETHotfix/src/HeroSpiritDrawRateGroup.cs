/*
 * Collects the draw rate entries of one group id, each stored as a DData holding the item id and
 * its rate string; Create sets only the Id.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class HeroSpiritDrawRateGroup : IGroupData<DData>
	{
		private List<DData> m_Datas = new List<DData>();

		public int Id
		{
			get;
			private set;
		}

		public List<DData> Datas
		{
			get
			{
				return this.m_Datas;
			}
		}

		public static HeroSpiritDrawRateGroup Create(int id, int quality)
		{
			var group = new HeroSpiritDrawRateGroup()
			{
				Id = id,
			};
			return group;
		}

		public void Add(int itemId, string rate)
		{
			this.m_Datas.Add(new DData(
				"id", itemId,
				"rate", rate
			));
		}
	}
}
