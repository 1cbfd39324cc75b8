/*
 * Holds one role's zone cup state: a version, vote coin and round counters, three flags kept as 0
 * or 1 ints, and per-round vote data. Per-round values live in two separate places. GetVoteValue
 * and SetVoteValue use an int key that KEY builds for each round, while GetVote and SetVote go
 * through the shared FragmentValue32.
 */
namespace ETModel
{
    public class ZoneCupInfo : IRoleObject
    {
        public override string DataKey => "zonecup";

        public long Version
        {
            get => GetLong("ver", 0);
            set => SetLong("ver", value);
        }

        /// <summary>投票货币</summary>
        public int VoteCoin
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public int VoteRound
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        /// <summary>建造关告知通行证等不可参加</summary>
        public bool CanJoin
        {
            // Any stored value above 0 reads as true, and the setter writes only 1 or 0.
            get => GetInt("p3", 0) > 0;
            set => SetInt("p3", value ? 1 : 0);
        }

        /// <summary>开服前几天不能投票</summary>
        public bool CanWorship
        {
            get => GetInt("p4", 0) > 0;
            set => SetInt("p4", value ? 1 : 0);
        }

        public bool IsBalanced
        {
            get => GetInt("p5", 0) > 0;
            set => SetInt("p5", value ? 1 : 0);
        }

        public ZoneCupInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

        private static FragmentValue32 s_VoteRecord = new FragmentValue32("0a", 2);

        public int GetVoteValue(int round)
        {
            return GetInt(KEY(round), 0);
        }

        public void SetVoteValue(int round, int value)
        {
            SetInt(KEY(round), value);
        }

        public void SetVote(int round, int value)
        {
            s_VoteRecord.Set(this, round, value);
        }

        public int GetVote(int round)
        {
            return s_VoteRecord.Get(this, round);
        }
    }
}
