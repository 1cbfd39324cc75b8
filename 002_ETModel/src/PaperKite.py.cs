/*
 * Holds one kite battle theme record inside a DContainer at a given index. It stores daily, total
 * and max scores, join and buy counts, a seed, a max rank score, a total count and a cached DData,
 * all as plain reads and writes.
 */
namespace ETModel {
    /// <summary>
    /// 风筝战
    /// </summary>
    public class PaperKite : Theme {

        public int DailyScore { get => GetInt("ds"); set => SetInt("ds", value); }
        public int TotalScore { get => GetInt("ts"); set => SetInt("ts", value); }
        /// <summary>
        /// An int under "ms", separate from MaxRankScore, which is a long under p1.
        /// </summary>
        public int MaxScore { get => GetInt("ms"); set => SetInt("ms", value); }
        public int JoinTimes { get => GetInt("jt"); set => SetInt("jt", value); }
        public int BuyTimes { get => GetInt("bt"); set => SetInt("bt", value); }
        public long Seed { get => GetLong("seed"); set => SetLong("seed", value); }
        public long MaxRankScore { get => GetLong("p1"); set => SetLong("p1", value); }
        public int TotalTimes { get => GetInt("p2"); set => SetInt("p2", value); }
        public DData Cache { get => GetData("p3"); set => SetData("p3", value); }


        /// <summary>
        /// Built from a container and an index rather than a domain, and passes no extra flag to
        /// Theme.
        /// </summary>
        public PaperKite(DContainer container, string index, DData db) : base(container, index, db) { }
    }

}
