/*
 * Holds throne records under the "throne" key. Get(int) keys by the id's decimal text, so Get(8)
 * and Get("8") find the same record.
 */
namespace ETModel
{
    /// <summary>
    /// 皇座用户模型容器
    /// </summary>
    public class ThroneContainer : IRoleContainer
    {
        public override string DataKey { get { return "throne"; } }
        public ThroneContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return ThroneEns.Create(this, index, entityDB, isDirty);
        }

        public ThroneEns Get(int iid)
        {
            return Query<ThroneEns>(iid.ToString());
        }

        public ThroneEns Get(string index)
        {
            return Query<ThroneEns>(index);
        }
    }
}
