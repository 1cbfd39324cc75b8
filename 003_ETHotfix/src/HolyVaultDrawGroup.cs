/*
 * Collects draw results for one group id as DData records keyed "id", "amount" and "rate", with
 * the rate kept as the string given. Datas exposes the list itself.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class HolyVaultDrawGroup: IGroupData<DData>
    {
        private List<DData> m_Datas = new List<DData>();

        public int Id { get; private set; }

        public List<DData> Datas { get { return m_Datas; } }

        public static HolyVaultDrawGroup Create(int id)
        {
            return new HolyVaultDrawGroup()
            {
                Id = id
            };
        }

        public void Add(int itemId, int amount, string rate)
        {
            m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
        }
    }
}
