/*
 * Collects reward rows for one group id and unit race. Each Add appends a DData row keyed "id",
 * "amount" and "rate", and the rate is kept as a string.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class DrawRaceAccuPropGroup: IGroupData<DData>
	{
		public int				Id { get; private set; }
		public UnitRace			Race { get; private set; }
		
		private List<DData> m_Datas = new List<DData>();
		public List<DData> Datas => m_Datas;
		
		public static DrawRaceAccuPropGroup Create(int id, UnitRace race)
		{
			return new DrawRaceAccuPropGroup {Id = id, Race = race};
		}

		public void Add(int itemId, int amount, string rate)
		{
			m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
		}
	}
}
