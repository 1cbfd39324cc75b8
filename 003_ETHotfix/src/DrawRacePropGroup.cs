/*
 * Collects reward rows for one group id. Each Add appends a DData row keyed "id", "amount" and
 * "rate", keeping the rate as a string.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class DrawRacePropGroup: IGroupData<DData>
	{
		public int				Id { get; private set; }
		
		private List<DData> m_Datas = new List<DData>();
		public List<DData> Datas => m_Datas;
		
		public static DrawRacePropGroup Create(int id)
		{
			return new DrawRacePropGroup {Id = id};
		}

		public void Add(int itemId, int amount, string rate)
		{
			m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
		}
	}
}
