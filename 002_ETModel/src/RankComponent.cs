/*
 * Singleton component holding rank handlers in an int-keyed table.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class RankComponent : SingleComponent<RankComponent>
    {
        public Dictionary<int, IRankHandler> Handlers = new Dictionary<int, IRankHandler>();
    }
}
