/*
 * Holds two in-memory lookups plus a ShareTask. One maps string ids to DData and starts with
 * capacity 521; the other maps int ids to sets of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ETModel
{
    public class ZoneFigureComponent: SingleComponent<ZoneFigureComponent>
    {
        public Dictionary<string, DData> Datas = new Dictionary<string, DData>(521); // 职业名人堂数据集，与职业ID关联对应ZoneFigureDataComponent中的数据集
        public Dictionary<int, HashSet<string>> DistDatas = new Dictionary<int, HashSet<string>>();  // 区级名人堂数据集，与区级ID对应

        public ShareTask Task; // 抢占式任务
    }
}
