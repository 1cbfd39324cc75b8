/*
 * Collects item id and rate pairs under a group id, as DData entries exposed through Datas.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public partial class FishRateGroup: IGroupData<DData>
	{
		private List<DData> m_Datas = new List<DData>();
		
		public int Id { get; private set; }

		public List<DData> Datas { get { return m_Datas; } }


		public static FishRateGroup Create(int id, int quality)
		{
			return new FishRateGroup
			       {
				       Id = id,
			       };
		}

		public void Add(int itemId, string rate)
		{
			// Each entry stores the item id under the key "id" and the rate, as a string, under
			// "rate".
			m_Datas.Add(new DData("id", itemId, "rate", rate));
		}
	}
}
