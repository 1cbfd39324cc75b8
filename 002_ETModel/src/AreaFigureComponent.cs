/*
 * Single component holding figure data by string key, sets of those keys grouped by an int, and a
 * ShareTask.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class AreaFigureComponent : SingleComponent<AreaFigureComponent>
    {
        public ShareTask Task;
        public Dictionary<string, DData> Datas = new Dictionary<string, DData>(521);
        public Dictionary<int, HashSet<string>> DistDatas = new Dictionary<int, HashSet<string>>();
    }
}
