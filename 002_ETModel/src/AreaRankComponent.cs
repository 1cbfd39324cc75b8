/*
 * Single component mapping an int id to its area rank handler.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class AreaRankComponent : SingleComponent<AreaRankComponent>
    {
        public Dictionary<int, IAreaRankHandler> Handlers = new Dictionary<int, IAreaRankHandler>();
    }
}
