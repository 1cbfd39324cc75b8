/*
 * Extends IRankHandler with per-zone rankings, each chosen by a sub type and a rank date. The
 * operations cover counting; querying by member, rank, rank range, score range or the entries
 * around a member; inserting or incrementing scores with a join time; deleting, truncating to a
 * capacity and dropping; copying raw scores out and in; and merging from a cross-server config.
 * Every operation completes through an ETTask.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IZoneRankHandler : IRankHandler
	{
		ETTask<int> CopyToAsync(RedisProxyComponent redis, int subType, long rankDate);
		ETTask<int> CopyToZoneAsync(int subType, long rankDate, IRankHandler toHandler, int toSubType, long toRankDate, int count);
		ETTask<int> CountZoneAsync(int subType, long rankDate);
		ETTask<bool> DeleteZoneAsync(int subType, string guid, long rankDate);
		ETTask<bool> DropZoneAsync(int subType, long rankDate);
		/// <summary>
		/// The raw form maps member strings to double scores; InsertRawZoneAsync takes that same
		/// shape back.
		/// </summary>
		ETTask<IDictionary<string, double>> GetRawZoneAsync(int subType, int fromRank, int count, long rankDate);
		ETTask<int> InsertRawZoneAsync(int subType, IDictionary<string, double> scores, long rankDate);
		ETTask<IEnumerable<IRankEntry>> QueryZoneAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember);
		ETTask<IRankEntry> QueryZoneAsync(int subType, string guid, long rankDate, bool withMember);
		ETTask<IRankEntry> QueryZoneAsync(int subType, int rank, long rankDate, bool withMember);
		ETTask<IEnumerable<IRankEntry>> QueryZoneAsync(int subType, int from, int to, long rankDate, bool withMember);
		ETTask<IEnumerable<IRankEntry>> QueryZoneByScoreAsync(int subType, long from, long to, long rankDate, bool withMember);
		ETTask MergeAsync(CrossServerConfig source);
		ETTask<int> TruncateZoneAsync(int subType, int capacity, long rankDate);
		ETTask<long> TryIncrementZoneAsync(int subType, string guid, long score, long rankDate, long joinTime);
		ETTask<bool> TryInsertZoneAsync(int subType, string guid, long score, long rankDate, long joinTime);
		/// <summary>
		/// These overloads insert many members at once, with int or long scores keyed by member
		/// string.
		/// </summary>
		ETTask<bool> TryInsertZoneAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime);
		ETTask<bool> TryInsertZoneAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime);
		ETTask<bool> TryInsertZoneAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes);
	}
}
