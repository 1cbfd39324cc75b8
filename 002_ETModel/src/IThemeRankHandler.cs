/*
 * Contract for a theme ranking: its ID, name, type, stage and date, whether it is supported, a
 * role's score insert and place lookup, and rank bonus payout over records.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IThemeRankHandler
	{
		bool CheckRule();
		void DoRankBonus(IEnumerable<RankRecord> datas, long time, long rankDate);
		long GetRankDate(long rankDate);
		long GetRankStartTime(long rankDate = 0);
		int ID { get; }
		ETTask LogTA(int count = 0);
		string Name { get; }
		ETTask<int> QueryIndexAsync(string guid, long rankDate = 0);
		long RankDate { get; }
		int RankType { get; }
		int Stage { get; }
		bool Support { get; }
		ETTask TryInsertAsync(Role role, long score, long rankDate = 0);
	}
}
