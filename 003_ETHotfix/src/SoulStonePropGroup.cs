/*
 * Collects entries of item id, amount and rate under one group Id. Create sets the Id, because its
 * setter is private, and Add appends each entry as a DData.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class SoulStonePropGroup : IGroupData<DData>
    {
        public int Id { get; private set; }

        private List<DData> m_Datas = new List<DData>();

        public List<DData> Datas => m_Datas;

        public static SoulStonePropGroup Create(int id)
        {
            return new SoulStonePropGroup
            {
                Id = id
            };
        }

        public void Add(int itemId, int amount, string rate)
        {
            // The rate is stored as the string it was given, without parsing.
            m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
        }
    }
}
