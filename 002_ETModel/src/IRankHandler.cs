using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IRankHandler
	{
		ETTask<int> CopyToAsync(int subType, long rankDate, IRankHandler toHandler, int toSubType, long toRankDate, int count);
		ETTask<int> CountAsync(int subType, long rankDate);
		ETTask<bool> DeleteAsync(int subType, string guid, long rankDate);
		ETTask<bool> DropAsync(int subType, long rankDate);
		ETTask<IDictionary<string, double>> GetRawAsync(int subType, int fromRank, int count, long rankDate);
		bool IsDistKind { get; }
		ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember);
		ETTask<IRankEntry> QueryAsync(int subType, string guid, long rankDate, bool withMember);
		ETTask<IRankEntry> QueryAsync(int subType, int rank, long rankDate, bool withMember);
		ETTask<IEnumerable<IRankEntry>> QueryAsync(int subType, int from, int to, long rankDate, bool withMember);
		ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int subType, long from, long to, long rankDate, bool withMember);
		ETTask<DData> QueryRangeAsync(int subType, int from, int count, long rankDate, string me);
		ETTask<DData> QueryTopAsync(int subType, int count, long rankDate, string me);
		ETTask ResolveAsync(RankMember member);
		ETTask ResolveAsync(RankMember[] members);
		ETTask<int> TruncateAsync(int subType, int capacity, long rankDate);
		ETTask TryBalanceAsync(int subType, long rankDate, long balanceTime, IEnumerable<RankRecord> list, int balanceType);
		ETTask<long> TryIncrementAsync(int subType, string guid, long score, long rankDate, long joinTime);
		ETTask<bool> TryInsertAsync(int subType, string guid, long score, long rankDate, long joinTime);
		ETTask<bool> TryInsertAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime);
		ETTask<bool> TryInsertAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime);
		ETTask<bool> TryInsertAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes);
		ETTask<bool> TryInsertAsync(Role role, int subType, long score, long rankDate, long joinTime);
		int Type { get; }
	}
}
