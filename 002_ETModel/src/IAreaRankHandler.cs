/*
 * Asynchronous contract for rankings split into areas, extending IRankHandler and disposable.
 * Every call names a subType and a rankDate, so one handler serves many separate boards.
 * BuildSubType turns a play-service proxy and a subType into the subType passed onward.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public interface IAreaRankHandler : IRankHandler, IDisposable
    {
        int BuildSubType(IPlayServiceProxy handler, int subType);

        /// <summary>
        /// Single-member insert; the overloads below take batches keyed by guid with int or long
        /// scores, or as parallel lists.
        /// </summary>
        ETTask<bool> TryInsertAreaAsync(int subType, string guid, long score, long rankDate, long joinTime);
        
        ETTask<bool> TryInsertAreaAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime);
        
        ETTask<bool> TryInsertAreaAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime);
        
        /// <summary>
        /// guids, scores and joinTimes are read side by side, so index i of each list is one
        /// member; here rankDate comes before the data.
        /// </summary>
        ETTask<bool> TryInsertAreaAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes);

        /// <summary>
        /// 最后结果相对参数
        /// </summary>
        ETTask<long> TryIncrementAreaAsync(int subType, string guid, long score, long rankDate, long joinTime);

        ETTask<bool> DeleteAreaAsync(int subType, string guid, long rankDate);

        ETTask<bool> DropAreaAsync(int subType, long rankDate);


        /// <summary>
        /// 统计排行榜人数
        /// </summary>
        ETTask<int> CountAreaAsync(int subType, long rankDate);

        /// <summary>
        /// 清除排行榜超出名次
        /// </summary>
        ETTask<int> TruncateAreaAsync(int subType, int capacity, long rankDate);

        ETTask<IRankEntry> QueryAreaAsync(int subType, int rank, long rankDate, bool withMember);

        ETTask<IRankEntry> QueryAreaAsync(int subType, string guid, long rankDate, bool withMember);

        /// <summary>
        /// Range reads: this one takes rank positions from and to, while QueryAreaByScoreAsync
        /// takes long score bounds. QueryAreaAroundAsync takes counts above and below a member's
        /// guid.
        /// </summary>
        ETTask<IEnumerable<IRankEntry>> QueryAreaAsync(int subType, int from, int to, long rankDate, bool withMember);

        ETTask<IEnumerable<IRankEntry>> QueryAreaByScoreAsync(int subType, long from, long to, long rankDate, bool withMember);

        ETTask<IEnumerable<IRankEntry>> QueryAreaAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember);

        /// <summary>
        /// 导入排行榜数据，并进行排名
        /// </summary>
        ETTask<int> InsertRawAreaAsync(int subType, IDictionary<string, double> scores, long rankDate);

        /// <summary>
        /// Exports count entries from fromRank with double scores, the same shape
        /// InsertRawAreaAsync takes, so a board can be read in pages and imported again.
        /// </summary>
        ETTask<IDictionary<string, double>> GetRawAreaAsync(int subType, int fromRank, int count, long rankDate);
    }
}
