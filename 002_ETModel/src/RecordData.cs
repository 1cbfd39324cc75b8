/*
 * Keeps numbered true/false status flags for a role under the data key "recordp", read with
 * CheckStatus and written with SetStatus.
 */
namespace ETModel
{
    public class RecordData : IRoleObject
    {
        public override string DataKey { get { return "recordp"; } }

        private static readonly BitFlagValue s_FlagValue = new BitFlagValue("0f");

        public bool CheckStatus(int no) { return s_FlagValue.Check(this, no); }
        public void SetStatus(int no, bool flag = true) { s_FlagValue.Set(this, no, flag); }

        public RecordData(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
