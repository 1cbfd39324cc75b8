/*
 * Keeps rankings on a shared cross-server Redis connection, in two layers. The *Zone* methods work
 * on that Redis directly, mapping each (subType, rankDate) pair to one key through TOPKEY and, for
 * inserts and score-range queries, packing score and join time with BuildSortValue. The overridden
 * base methods never touch Redis: each packs its arguments into a DData message, sends it with
 * Api.Zone.SendZone to the server chosen by GetZoneServer, and reads one field from the reply, so
 * a missing field yields false, 0 or null. Copy and merge helpers move raw scores between keys or
 * connections, and Resolve adds a dist field to members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public abstract class AZoneRankHandler : ARankHandler, IZoneRankHandler
	{
		/// <summary>
		/// Every key this class touches directly lives on the connection named "Cross";
		/// CopyToZoneAsync compares this property between two handlers to decide whether a copy can
		/// stay inside Redis.
		/// </summary>
		public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Cross");

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<bool> TryInsertZoneAsync(int subType, string guid, long score, long rankDate, long joinTime)
		{
			// Stores the packed sort value rather than the raw score, so any reader must go
			// through the same packing; the bool is whatever InsertAsync reports.
			return InsertAsync(TOPKEY(subType, rankDate), guid, BuildSortValue(subType, score, joinTime));
		}

		/// <summary>
		/// The map is rebuilt with packed sort values, all sharing one joinTime; the method returns
		/// true once InsertAsync completes, whatever that call reports.
		/// </summary>
		public async ETTask<bool> TryInsertZoneAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime)
		{
			var dict = new Dictionary<string, long>(scores.Count);
			foreach (var key in scores)
			{
				dict.Add(key.Key, BuildSortValue(subType, key.Value, joinTime));
			}
			await InsertAsync(TOPKEY(subType, rankDate), dict);
			return true;
		}

		/// <summary>
		/// Same as the int overload; only the score type of the input differs.
		/// </summary>
		public async ETTask<bool> TryInsertZoneAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime)
		{
			var dict = new Dictionary<string, long>(scores.Count);
			foreach (var key in scores)
			{
				dict.Add(key.Key, BuildSortValue(subType, key.Value, joinTime));
			}
			await InsertAsync(TOPKEY(subType, rankDate), dict);
			return true;
		}

		/// <summary>
		/// guids, scores and joinTimes are read by the same index, so scores (and joinTimes when
		/// given) need at least guids.Count items, and a guid listed twice makes Dictionary.Add
		/// throw before anything is written.
		/// </summary>
		public virtual async ETTask<bool> TryInsertZoneAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes)
		{
			var dict = new Dictionary<string, long>(guids.Count);
			if (joinTimes == null)
			{
				// Without join times, the clock is read once and shared, e.g. three guids inserted
				// together all get the same time in their sort values.
				int time = DateMgr.Game.Now;
				for (int i = 0, count = guids.Count; i < count; ++i)
				{
					dict.Add(guids[i], BuildSortValue(subType, scores[i], time));
				}
			}
			else
			{
				for (int i = 0, count = guids.Count; i < count; ++i)
				{
					dict.Add(guids[i], BuildSortValue(subType, scores[i], joinTimes[i]));
				}
			}
			await InsertAsync(TOPKEY(subType, rankDate), dict);
			return true;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public virtual ETTask<long> TryIncrementZoneAsync(int subType, string guid, long score, long rankDate, long joinTime)
		{
			// The given score goes to IncrementAsync as is, without BuildSortValue, and joinTime
			// is not used; the returned long is whatever IncrementAsync yields.
			return IncrementAsync(TOPKEY(subType, rankDate), guid, score);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<bool> DeleteZoneAsync(int subType, string guid, long rankDate)
		{
			return DeleteAsync(TOPKEY(subType, rankDate), guid);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<bool> DropZoneAsync(int subType, long rankDate)
		{
			return DropAsync(TOPKEY(subType, rankDate));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<int> CountZoneAsync(int subType, long rankDate)
		{
			return CountAsync(TOPKEY(subType, rankDate));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<int> TruncateZoneAsync(int subType, int capacity, long rankDate)
		{
			return TruncateAsync(TOPKEY(subType, rankDate), capacity);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IRankEntry> QueryZoneAsync(int subType, string guid, long rankDate, bool withMember)
		{
			return QueryAsync(TOPKEY(subType, rankDate), subType, guid, withMember);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IRankEntry> QueryZoneAsync(int subType, int rank, long rankDate, bool withMember)
		{
			return QueryAsync(TOPKEY(subType, rankDate), subType, rank, withMember);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IEnumerable<IRankEntry>> QueryZoneAsync(int subType, int from, int to, long rankDate, bool withMember)
		{
			return QueryAsync(TOPKEY(subType, rankDate), subType, from, to, withMember);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IEnumerable<IRankEntry>> QueryZoneByScoreAsync(int subType, long from, long to, long rankDate, bool withMember)
		{
			// Both bounds go through the same packing as stored values, with join time 0 for the
			// lower bound and 1 for the upper, so the range is compared against stored sort
			// values, not raw scores.
			return QueryByScoreAsync(TOPKEY(subType, rankDate), subType, BuildSortValue(subType, from, 0), BuildSortValue(subType, to, 1), withMember);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IEnumerable<IRankEntry>> QueryZoneAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember)
		{
			return QueryAroundAsync(TOPKEY(subType, rankDate), subType, guid, above, below, withMember);
		}

		public async ETTask<int> InsertRawZoneAsync(int subType, IDictionary<string, double> scores, long rankDate)
		{
			// Null or empty input returns 0 without a Redis call; other values are written as
			// given, unpacked, and the count from InsertAsync is narrowed to int.
			if (scores == null || scores.Count == 0) { return 0; }
			return (int)await InsertAsync(TOPKEY(subType, rankDate), scores);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ETTask<IDictionary<string, double>> GetRawZoneAsync(int subType, int fromRank, int count, long rankDate)
		{
			// count 0 returns null, a negative count reads the whole key, and a positive count
			// reads that many entries starting at fromRank.
			if (count == 0) { return null; }
			if (count < 0)
			{
				return GetAllAsync(TOPKEY(subType, rankDate));
			}
			return GetRangeAsync(TOPKEY(subType, rankDate), fromRank, count);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public async ETTask<int> CopyToZoneAsync(int subType, long rankDate, IRankHandler toHandler, int toSubType, long toRankDate, int count)
		{
			// toHandler is expected to be an AZoneRankHandler, since its Redis and TOPKEY are used
			// below.
			var handler = toHandler as AZoneRankHandler;
			// A negative count with both handlers on the same connection copies key to key inside
			// Redis. Otherwise count 0 returns 0, a negative count on different connections reads
			// every entry, and e.g. count 10 reads ranks from 1 onward, up to 10 entries.
			if (count < 0 && Redis == handler.Redis)
			{
				return await CopyAsync(TOPKEY(subType, rankDate), handler.TOPKEY(toSubType, toRankDate));
			}
			if (count == 0) { return 0; }
			var scores = await GetRawZoneAsync(subType, 1, count, rankDate);
			if (scores == null) { return 0; }
			// The write goes through the target's InsertRawAsync, which in this class sends a
			// request to the target's zone server rather than writing Redis, and returns the count
			// from that reply.
			return await handler.InsertRawAsync(toSubType, scores, toRankDate);
		}


		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			// Adds dist on top of what the base resolves; a figure without that field gives 0.
			member.Dist = figure.QueryInt("dist", 0);
		}

		/// <summary>
		/// Both copy helpers act on the single key for (subType, rankDate), with the other side
		/// given as a Redis connection.
		/// </summary>
		public ETTask<int> CopyFromAsync(RedisProxyComponent redis, int subType, long rankDate)
		{
			return CopyFromAsync(redis, TOPKEY(subType, rankDate));
		}

		public ETTask<int> CopyToAsync(RedisProxyComponent redis, int subType, long rankDate)
		{
			return CopyToAsync(redis, TOPKEY(subType, rankDate));
		}

		public virtual async ETTask MergeAsync(CrossServerConfig source)
		{
			// Only rankings whose Period is 99 merge: the key for subType 0 and rankDate 0 is
			// pulled from the source's Redis and the copied count is logged; other periods do
			// nothing.
			if (Period == 99)
			{
				int count = await CopyFromAsync(source.GetRedisConnection(), 0, 0);
				Log.Event($"[排行榜-{Type}] 从战区 [{source.Id}] 合并 {count} 条记录");
			}
		}

		protected override int RankKind => 2;

		protected virtual CrossServerConfig GetZoneServer(int subType, long rankDate)
		{
			// Period 99 always targets the configured cross server; other periods look up the zone
			// server for the date GetRankDate derives from subType and rankDate.
			if (Period == 99)
			{
				return App.Config.CrossServer;
			}
			return App.GameServerConfig.GetZoneServer(GetRankDate(subType, rankDate));
		}

		/// <summary>
		/// Every override below follows one pattern: build a DData, send it with a request code to
		/// the server from GetZoneServer, and read one reply field with a default, so a reply
		/// lacking the field reads as failure.
		/// </summary>
		public override async ETTask<bool> TryInsertAsync(int subType, string guid, long score, long rankDate, long joinTime)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["guid"] = guid,
				["score"] = score,
				["date"] = rankDate,
				["time"] = joinTime,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9004, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime)
		{
			// The int and long dictionary overloads share one request code and differ only in
			// "up", false here and true in the long version.
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["scores"] = scores,
				["up"] = false,
				["date"] = rankDate,
				["time"] = joinTime,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9018, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["scores"] = scores,
				["up"] = true,
				["date"] = rankDate,
				["time"] = joinTime,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9018, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<bool> TryInsertAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes)
		{
			// joinTimes is sent as given, including null.
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["guids"] = guids,
				["scores"] = scores,
				["date"] = rankDate,
				["times"] = joinTimes,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9019, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<long> TryIncrementAsync(int subType, string guid, long score, long rankDate, long joinTime)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["guid"] = guid,
				["score"] = score,
				["date"] = rankDate,
				["time"] = joinTime,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9016, message);
			// Returns the score carried in the reply, or 0 when the field is absent.
			return result.QueryLong("score", 0L);
		}

		public override async ETTask<bool> DeleteAsync(int subType, string guid, long rankDate)
		{
			var message = new DData(4)
			{
				["type"] = Type,
				["stype"] = subType,
				["guid"] = guid,
				["date"] = rankDate,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9005, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<bool> DropAsync(int subType, long rankDate)
		{
			var message = new DData(3)
			{
				["type"] = Type,
				["stype"] = subType,
				["date"] = rankDate,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9006, message);
			return result.QueryBoolean("succ", false);
		}

		public override async ETTask<int> CountAsync(int subType, long rankDate)
		{
			var message = new DData(3)
			{
				["type"] = Type,
				["stype"] = subType,
				["date"] = rankDate,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9007, message);
			return result.QueryInt("count", 0);
		}

		public override async ETTask<int> TruncateAsync(int subType, int capacity, long rankDate)
		{
			var message = new DData(4)
			{
				["type"] = Type,
				["stype"] = subType,
				["date"] = rankDate,
				["count"] = capacity,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9023, message);
			return result.QueryInt("count", 0);
		}

		public override async ETTask<int> InsertRawAsync(int subType, IDictionary<string, double> scores, long rankDate)
		{
			// Raw scores are sent unpacked; the count comes from the reply.
			var message = new DData(4)
			{
				["type"] = Type,
				["stype"] = subType,
				["date"] = rankDate,
				["scores"] = scores,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9024, message);
			return result.QueryInt("count", 0);
		}

		public override async ETTask<IDictionary<string, double>> GetRawAsync(int subType, int fromRank, int count, long rankDate)
		{
			var message = new DData(5)
			{
				["type"] = Type,
				["stype"] = subType,
				["date"] = rankDate,
				["from"] = fromRank,
				["count"] = count,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9025, message);
			// A missing "datas" field, or one of another type, gives null through the as cast.
			return result.Query("datas") as IDictionary<string, double>;
		}

		public override async ETTask<IRankEntry> QueryAsync(int subType, string guid, long rankDate, bool withMember)
		{
			var message = new DData(5)
			{
				["type"] = Type,
				["stype"] = subType,
				["guid"] = guid,
				["date"] = rankDate,
				["member"] = withMember,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9008, message);
			return result.Query("entry") as IRankEntry;
		}

		public override async ETTask<IRankEntry> QueryAsync(int subType, int rank, long rankDate, bool withMember)
		{
			var message = new DData(5)
			{
				["type"] = Type,
				["stype"] = subType,
				["rank"] = rank,
				["date"] = rankDate,
				["member"] = withMember,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9009, message);
			return result.Query("entry") as IRankEntry;
		}

		public override async ETTask<IEnumerable<IRankEntry>> QueryAsync(int subType, int from, int to, long rankDate, bool withMember)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["from"] = from,
				["to"] = to,
				["date"] = rankDate,
				["member"] = withMember,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9010, message);
			return result.Query("list") as IEnumerable<IRankEntry>;
		}

		public override async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int subType, long from, long to, long rankDate, bool withMember)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["from"] = from,
				["to"] = to,
				["date"] = rankDate,
				["member"] = withMember,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9011, message);
			return result.Query("list") as IEnumerable<IRankEntry>;
		}

		public override async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember)
		{
			// above travels as "from" and below as "to", matching the field names of the range
			// query.
			var message = new DData(7)
			{
				["type"] = Type,
				["stype"] = subType,
				["guid"] = guid,
				["from"] = above,
				["to"] = below,
				["date"] = rankDate,
				["member"] = withMember,
			};
			var result = await Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9026, message);
			return result.Query("list") as IEnumerable<IRankEntry>;
		}

		protected override ETTask<DData> QueryWithMeAsync(int subType, int from, int count, long rankDate, string me)
		{
			var message = new DData(6)
			{
				["type"] = Type,
				["stype"] = subType,
				["from"] = from,
				["count"] = count,
				["date"] = rankDate,
				["me"] = me,
			};
			// Unlike the other overrides, this hands the whole reply to the caller, which reads
			// the fields it needs.
			return Api.Zone.SendZone(GetZoneServer(subType, rankDate), 9012, message);
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			// Scores of 0 or less, and builds where VER.IsSupportZone is false, are rejected
			// before the unlock check; e.g. score 0 returns false even for a role with ZoneRank
			// unlocked.
			if (!(VER.IsSupportZone && score > 0)) { return false; }
			return role.IsUnlock(UnlockKind.ZoneRank);
		}
	}
}
