/*
 * Holds one role record under "explore": long timestamps for balance and receive, a balance value,
 * per-group progress ints in a FragmentValue on "0p", five quick-run counters, and a DData of
 * items. When the object is created, OnCreated builds the Rewards field from the stored Items.
 */
namespace ETModel
{
    public class ExploreInfo : IRoleObject
    {
        public override string DataKey { get { return "explore"; } }

        public long BalanceTime
        {
            get { return GetLong("bt", 0); }
            set { SetLong("bt", value); }
        }

        public int BalanceValue
        {
            get { return GetInt("bv", 0); }
            set { SetInt("bv", value); }
        }

        /// <summary>
        /// Indexed by group. AddProgress adds to the stored value, while SetProgress overwrites it.
        /// </summary>
        private static readonly FragmentValue s_Progress = new FragmentValue("0p", 21);

        public int GetProgress(int group)
        {
            return s_Progress.Get(this, group);
        }

        public void SetProgress(int group, int value)
        {
            s_Progress.Set(this, group, value);
        }

        public void AddProgress(int group, int value)
        {
            s_Progress.Add(this, group, value);
        }

        public long ReceiveTime
        {
            get { return GetLong("rt", 0); }
            set { SetLong("rt", value); }
        }

        public DData Items
        {
            get { return GetData("i"); }
            set { SetData("i", value); }
        }

        public int LastQuickTimes
        {
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }

        public int LastMaxQuickTimes
        {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        public int LastQuickFreeTimes
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }

        public int LastMaxQuickFreeTimes
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }

        public int LastQuickChapter
        {
            get { return GetInt("p5", 0); }
            set { SetInt("p5", value); }
        }

        /// <summary>
        /// Assigned only in OnCreated here. Writing Items afterwards goes through SetData alone and
        /// does not rebuild Rewards, so the two can differ until Restore runs again.
        /// </summary>
        public RewardInfos Rewards;

        #region 构造

        public ExploreInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        protected override void OnCreated()
        {
            Rewards = RewardInfos.Restore(Items);
        }
        #endregion
    }
}
