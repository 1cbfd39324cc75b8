/*
 * Collects reward entries under an Id, each stored as a DData holding an item ID, an amount and a
 * rate string. Datas exposes the live list.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ShapesRateGroup: IGroupData<DData>
    {
        public int Id { get; private set; }
        private List<DData> m_Datas = new List<DData>();

        public List<DData> Datas => m_Datas;

        public static ShapesRateGroup Create(int id, int quality)
        {
            return new ShapesRateGroup() {Id = id};
        }

        public void Add(int itemId, int amount, string rate)
        {
            // Stores the entry under the keys "id", "amount" and "rate", with rate kept as the
            // given string.
            m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
        }
    }
}
