/*
 * Exposes the zone ranking operations as request handlers. Each one reads its parameters from a
 * DData by key, calls the matching overload with an explicit sub type, and wraps the result in a
 * new DData under one key such as succ, count, score, entry, list or datas. The top and board
 * handlers instead return the two-key DData built by QueryWithMeAsync. The top-1 batch runs one
 * rank query per requested type in parallel.
 */
using ETModel;

namespace ETHotfix
{
    public static partial class ZoneRankComponentSystem
    {
        public static async ETTask<DData> CMD_G2CS_RANK_INSERT(this ZoneRankComponent self, DData args)
        {
            // Replies with the handler's success flag, which is false when the type has no
            // handler.
            bool result = await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

            return new DData("succ", result);
        }

        /// <summary>
        /// up selects the long-score dictionary; otherwise scores are read as int. If scores holds
        /// the other dictionary type, the as cast gives null and the insert reports success without
        /// writing anything.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_INSERT_BATCH(this ZoneRankComponent self, DData args)
        {
            bool result = true;
            if (args.QueryBoolean("up"))
            {
                result = await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("scores") as System.Collections.Generic.Dictionary<string, long>,
                    args.QueryLong("date"), args.QueryLong("time"));
            }
            else
            {
                result = await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("scores") as System.Collections.Generic.Dictionary<string, int>,
                    args.QueryLong("date"), args.QueryLong("time"));
            }

            return new DData("succ", result);
        }

        /// <summary>
        /// guids, scores and times are parallel lists, and times may be null. A value that is not
        /// the expected list type becomes null through the as cast.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_INSERT_BATCH2(this ZoneRankComponent self, DData args)
        {
            var result = await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("guids") as System.Collections.Generic.IList<string>,
                    args.Query("scores") as System.Collections.Generic.IList<int>,
                    args.Query("times") as System.Collections.Generic.IList<int>,
                    args.QueryLong("date"));
            return new DData("succ", result);
        }

        /// <summary>
        /// Replies with the score after the increment under the score key, or 0 if the type has no
        /// handler.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_INCREMENT(this ZoneRankComponent self, DData args)
        {
            long result = await self.TryIncrementAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

            return new DData("score", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_DELETE(this ZoneRankComponent self, DData args)
        {
            bool result = await self.DeleteAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("date"));

            return new DData("succ", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_DROP(this ZoneRankComponent self, DData args)
        {
            bool result = await self.DropAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("date"));

            return new DData("succ", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_COUNT(this ZoneRankComponent self, DData args)
        {
            int result = await self.CountAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("date"));

            return new DData("count", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_TRUNCATE(this ZoneRankComponent self, DData args)
        {
            int result = await self.TruncateAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("count"), args.QueryLong("date"));

            return new DData("count", result);
        }

        /// <summary>
        /// Replies with the count the raw insert reports, or 0 when the type has no handler.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_INSERT_RAW(this ZoneRankComponent self, DData args)
        {
            int result = await self.InsertRawAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("scores") as System.Collections.Generic.IDictionary<string, double>, args.QueryLong("date"));

            return new DData("count", result);
        }

        /// <summary>
        /// datas is null when the type has no handler.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_GET_RAW(this ZoneRankComponent self, DData args)
        {
            var result = await self.GetRawAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("from"), args.QueryInt("count"), args.QueryLong("date"));

            return new DData("datas", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_QUERY(this ZoneRankComponent self, DData args)
        {
            IRankEntry result = await self.QueryAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("entry", result);
        }


        /// <summary>
        /// Selects one entry by its rank value through the int overload of QueryAsync and replies
        /// with that entry, not a position.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_INDEX(this ZoneRankComponent self, DData args)
        {
            IRankEntry result = await self.QueryAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("rank"), args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("entry", result);
        }

        /// <summary>
        /// from and to arrive as 0-based inclusive positions and are turned into the 1-based start
        /// and length that QueryRangeAsync takes, which it converts back. Example: from 0 and to 9
        /// become from 1 and count 10, and the handler sees 0 to 9.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_RANGE(this ZoneRankComponent self, DData args)
        {
            int from = args.QueryInt("from") + 1;
            int count = args.QueryInt("to") + 2 - from;
            var result = await self.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"), from,  count, args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("list", result);
        }

        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_RANGE_BY_SCORE(this ZoneRankComponent self, DData args)
        {
            var result = await self.QueryByScoreAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("from"), args.QueryLong("to"), args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("list", result);
        }

        /// <summary>
        /// The from and to keys supply the counts above and below guid.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_AROUND(this ZoneRankComponent self, DData args)
        {
            var result = await self.QueryAroundAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryInt("from"), args.QueryInt("to"), args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("list", result);
        }

        /// <summary>
        /// from is passed on as a 1-based start, unlike QUERY_RANGE; the reply carries list and,
        /// when me is set, mine.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_TOP(this ZoneRankComponent self, DData args)
        {
            return await self.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("from"), args.QueryInt("count"), args.QueryString("me"), args.QueryLong("date"));
        }

        /// <summary>
        /// Same call as QUERY_TOP, so both commands give identical replies.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_BOARD(this ZoneRankComponent self, DData args)
        {
            return await self.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("from"), args.QueryInt("count"), args.QueryString("me"), args.QueryLong("date"));
        }

        /// <summary>
        /// Replies with one top member per requested type, in the same order as the types, since
        /// each task writes only its own slot of the array.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_RANK_QUERY_TOP1_BATCH(this ZoneRankComponent self, DData args)
        {
            var types = args.QueryIntList("list");
            var list = new RankMember[types.Count];

            using (MultiTask task = MultiTask.Create())
            {
                for (int i = 0; i < types.Count; i++)
                {
                    task.Add(QueryTopMemberAsync(self, list, i, types[i]));
                }
                await task.Run();
            }

            return new DData("list", list);
        }

        /// <summary>
        /// Uses the int-rank overload of QueryAsync with rank argument 1, sub type 0, date 0 and
        /// member data. A missing handler, or an entry that is not a RankMember, is replaced by
        /// RankMember.Null so the reply has no null slots.
        /// </summary>
        internal static async ETTask QueryTopMemberAsync(ZoneRankComponent self, RankMember[] members, int index, int type)
        {
            var entry = await self.QueryAsync(type, 1, 0, true);
            var member = entry as RankMember;
            if (member == null)
            {
                member = RankMember.Null;
            }
            members[index] = member;
        }
    }
}
