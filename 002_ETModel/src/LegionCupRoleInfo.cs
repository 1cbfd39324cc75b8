/*
 * Holds a role's legion cup state: a version, a vote coin balance, a vote round and three yes/no
 * switches stored as ints. Per-round votes can be kept in two ways. GetVoteValue and SetVoteValue
 * use a plain int under the key that KEY(round) returns. GetVote and SetVote go through the static
 * FragmentValue32 s_VoteRecord under "0a".
 */
using System;

namespace ETModel
{
    public class LegionCupRoleInfo : IRoleObject
    {
        private static FragmentValue32 s_VoteRecord = new FragmentValue32("0a", 2);

        public override string DataKey => "zonelegioncup";

        public long Version
        {
            get => GetLong("ver", 0);
            set => SetLong("ver", value);
        }
        //竞猜代币

        public int VoteCoin
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }
        //投注轮次

        public int VoteRound
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }
        //是否能报名

        public bool CanJoin
        {
            // The setter stores 1 or 0. The getter treats any value above 0 as true, so a stored 2
            // reads true and -1 reads false. CanWorship and IsBalanced work the same way.
            get => GetInt("p3", 0) > 0;
            set => SetInt("p3", value ? 1 : 0);
        }
        //是否能膜拜

        public bool CanWorship
        {
            get => GetInt("p4", 0) > 0;
            set => SetInt("p4", value ? 1 : 0);
        }
        //是否调整过榜位

        public bool IsBalanced
        {
            get => GetInt("p5", 0) > 0;
            set => SetInt("p5", value ? 1 : 0);
        }

        /// <summary>
        /// db defaults to null, so the object can be built with only a domain.
        /// </summary>
        public LegionCupRoleInfo(DDomain domain, DData db = null) : base(domain, db, true, true)
        {
        }

        public int GetVoteValue(int round)
        {
            // This reads from a different store than GetVote. A value saved through SetVote is not
            // read back here.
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
