/*
 * Holds one string-keyed map of DData records and has no other state or behaviour.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ZoneLegionComponent : SingleComponent<ZoneLegionComponent>
    {
        public Dictionary<string, DData> Datas = new Dictionary<string, DData>(); // 军团名人堂数据集
    }
}
