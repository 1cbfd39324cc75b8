/*
 * Holds a role's monthly record under the data key "monthly": a long Time value, a charge count, a
 * nested DData, numbered status bits and a count per emall id. Scalar properties read and write
 * their own short keys through the base accessors. The bits and counts go through two static
 * descriptors shared by every instance, and each call passes this so the value is kept on that
 * instance.
 */
namespace ETModel {
    public class MonthlyData : IRoleObject {
        public override string DataKey {
            get {
                return "monthly";
            }
        }

        public long Time {
            get {
                return GetLong("time");
            }
            set {
                SetLong("time", value);
            }
        }

        public int Charge {
            get {
                return GetInt("cv");
            }
            set {
                SetInt("cv", value);
            }
        }

        public DData DismissGoods {
            get {
                return GetData("p1");
            }
            set {
                SetData("p1", value);
            }
        }

        private static readonly BitFlagValue32 s_StatusFlag = new BitFlagValue32("0a");
        private static readonly FragmentValue s_EmallValue = new FragmentValue("0m", 5);

        public bool CheckStatus(int no) { return s_StatusFlag.Check(this, no); }
        public void SetStatus(int no, bool flag = true) { s_StatusFlag.Set(this, no, flag); }

        public int GetEmall(int id) { return s_EmallValue.Get(this, id); }
        public void SetEmall(int id, int times) { s_EmallValue.Set(this, id, times); }
        /// <summary>
        /// Add and Sub step by 1 unless times is given.
        /// </summary>
        public void AddEmall(int id, int times = 1) { s_EmallValue.Add(this, id, times); }
        public void SubEmall(int id, int times = 1) { s_EmallValue.Sub(this, id, times); }

        public MonthlyData(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
