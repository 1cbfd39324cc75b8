/*
 * Holds maze nodes under the "mazenodes" key, keyed by the node number's decimal text. GetNode(7)
 * and GetNode("7") find the same node, and either returns null if it is absent.
 */
namespace ETModel
{
    public class MazeNodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "mazenodes"; } }
        public MazeNodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new MazeNodeEns(this, index, entityDB);
        }

        public MazeNodeEns GetNode(string no)
        {
            return Query(no) as MazeNodeEns;
        }
        public MazeNodeEns GetNode(int no)
        {
            return Query(no.ToString()) as MazeNodeEns;
        }
    }
}
