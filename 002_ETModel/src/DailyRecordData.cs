/*
 * Stores one role record under the data key "recordd". Its only content is a numbered set of
 * status bits kept by a static BitFlagValue on key "0f", read by CheckStatus and written by
 * SetStatus (which defaults to true).
 */
namespace ETModel
{
    public class DailyRecordData : IRoleObject
    {
        public override string DataKey { get { return "recordd"; } }

        private static readonly BitFlagValue s_FlagValue = new BitFlagValue("0f", 1);

        public bool CheckStatus(int no)
        {
            return s_FlagValue.Check(this, no);
        }

        public void SetStatus(int no, bool flag = true)
        {
            s_FlagValue.Set(this, no, flag);
        }

        #region 构造

        public DailyRecordData(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        #endregion
    }
}
