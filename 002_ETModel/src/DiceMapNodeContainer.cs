/*
 * Stores dice-map nodes under the "dicenode" key, each keyed by the RadixHelper.UID text of an id
 * that DiceMapNodeEns.GetIID builds from a level and a node number. Lookups turn that id into its
 * key, and creation adds an empty DData record only when the key is absent. GetNodesByLevel
 * filters by the level that DiceMapNodeEns.GetLevel reads back from each id.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class DiceMapNodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "dicenode"; } }

        public DiceMapNodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new DiceMapNodeEns(this, index, entityDB);
        }

        /// <summary>
        /// Two calls for the same level and node add one record; the second call finds it and does
        /// nothing.
        /// </summary>
        public void CreateNode(int level, int node)
        {
            long iid = DiceMapNodeEns.GetIID(level, node);
            if (null == GetNodeByIID(iid))
                New(RadixHelper.UID(iid), new DData());
        }

        /// <summary>
        /// Finds the node or creates it, and returns null only if New produces something that is
        /// not a DiceMapNodeEns.
        /// </summary>
        public DiceMapNodeEns GetNode(int level, int node)
        {
            long iid = DiceMapNodeEns.GetIID(level, node);
            DiceMapNodeEns ens = GetNodeByIID(iid);
            if (null == ens)
                ens = New(RadixHelper.UID(iid), new DData()) as DiceMapNodeEns;
            return ens;
        }

        public DiceMapNodeEns GetNodeByIID(long iid)
        {
            return Query(RadixHelper.UID(iid)) as DiceMapNodeEns;
        }

        /// <summary>
        /// Walks every stored node, so the result follows the container's enumeration order.
        /// </summary>
        public List<long> GetNodesByLevel(int level)
        {
            int i = 0;
            List<long> data = new List<long>();
            foreach (DiceMapNodeEns ens in Values)
            {
                long iid = ens.IID;
                if (DiceMapNodeEns.GetLevel(iid) == level)
                    data.Add(iid);
                i++;
            }
            return data;
        }
    }
}
