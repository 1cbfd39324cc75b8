/*
 * A reward pool for the diamond adventure wheel, made of an id and entries. Each entry is stored
 * as a DData with id, amount and rate keys.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 钻石冒险转盘奖池
    /// </summary>
   public class DiamondWheelGroup : IGroupData<DData>
    {
        public int Id { get; private set; }
        private List<DData> m_Datas = new List<DData>();
        public List<DData> Datas => m_Datas;

        public static DiamondWheelGroup Create(int id)
        {
            return new DiamondWheelGroup { Id = id };
        }

        public void Add(int itemId, int amount, string rate)
        {
            // The rate string is stored as given, unparsed.
            m_Datas.Add(new DData("id", itemId, "amount", amount, "rate", rate));
        }
    }
}
