/*
 * Holds per-role weekly counters and flags, plus a separate weekly record object. WeeklyData keeps
 * week, charge, activity, pool and luck values under short keys. It reads a status flag set
 * through one shared BitFlagValue32, with IsDrawShared mapped to status 1, and keeps per-id counts
 * through a FragmentValue with get, set, add and subtract. WeeklyRecordData stores only a status
 * flag set, using a BitFlagValue in its own object data.
 */
namespace ETModel
{
    public class WeeklyData : IRoleObject
    {
        public override string DataKey => "weekly";

        public int Week
        {
            get => GetInt("week", 0);
            set => SetInt("week", value);
        }

        public int Charge
        {
            get => GetInt("cv", 0);
            set => SetInt("cv", value);
        }

        public int Active
        {
            get => GetInt("ac", 0);
            set => SetInt("ac", value);
        }

        /// <summary>
        /// 领取池子
        /// </summary>
        public int CollectPool
        {
            get => GetInt("cp", 0);
            set => SetInt("cp", value);
        }

        public int WeeklyLuckValue
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public bool IsDrawShared
        {
            get => CheckStatus(1);
            // Uses status 1 of the same flag set as CheckStatus and SetStatus, so SetStatus(1,
            // ...) called elsewhere changes this property too.
            set => SetStatus(1, value);
        }

        private static readonly BitFlagValue32 s_StatusFlag = new BitFlagValue32("0a", 1);

        public bool CheckStatus(int no)
        {
            return s_StatusFlag.Check(this, no);
        }

        public void SetStatus(int no, bool flag = true)
        {
            s_StatusFlag.Set(this, no, flag);
        }

        private static readonly FragmentValue s_EmallValue = new FragmentValue("0m", 5);

        public int GetEmall(int id)
        {
            return s_EmallValue.Get(this, id);
        }

        public void SetEmall(int id, int times)
        {
            s_EmallValue.Set(this, id, times);
        }

        public void AddEmall(int id, int times = 1)
        {
            s_EmallValue.Add(this, id, times);
        }

        public void SubEmall(int id, int times = 1)
        {
            // As in AddEmall, the step defaults to 1 when no count is given.
            s_EmallValue.Sub(this, id, times);
        }


        public WeeklyData(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
    public class WeeklyRecordData : IRoleObject
    {
        public override string DataKey => "recordw";

        private static readonly BitFlagValue s_WeekFlagValue = new BitFlagValue("0a", 1);

        public bool CheckStatus(int no)
        {
            return s_WeekFlagValue.Check(this, no);
        }

        public void SetStatus(int no, bool flag = true)
        {
            s_WeekFlagValue.Set(this, no, flag);
        }

        public WeeklyRecordData(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
