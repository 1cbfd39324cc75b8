/*
 * Holds secret-map nodes under the "smapnode" key, each keyed by the RadixHelper.UID text of the
 * id SecretMapNodeEns.GetIID builds from chapter, map and node. Lookups turn a location or an id
 * into that key. The list queries walk every node and keep the ids whose decoded chapter, or
 * chapter and map, match.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class SecretMapNodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "smapnode"; } }
        public SecretMapNodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new SecretMapNodeEns(this, index, entityDB);
        }

        public SecretMapNodeEns GetNode(int chapter, int map, int node)
        {
            long iid = SecretMapNodeEns.GetIID(chapter, map, node);
            return GetNodeByIID(iid);
        }

        public SecretMapNodeEns GetNodeByIID(long iid)
        {
            return Query(RadixHelper.UID(iid)) as SecretMapNodeEns;
        }

        public List<long> GetNodesByChapter(int chapter)
        {
            int i = 0;
            List<long> data = new List<long>();
            foreach (SecretMapNodeEns ens in Values)
            {
                long iid = ens.IID;
                if (SecretMapNodeEns.GetChapter(iid) == chapter)
                    data.Add(iid);
                i++;
            }
            return data;
        }

        public List<long> GetNodesByChapterMap(int chapter, int map)
        {
            // Uses the same packing as the assignment queries, so chapter 5 map 2 becomes 5002;
            // map must stay below 1000 for pairs not to collide.
            int chapterMap = chapter * 1000 + map;
            int i = 0;
            List<long> data = new List<long>();
            foreach (SecretMapNodeEns ens in Values)
            {
                long iid = ens.IID;
                if (SecretMapNodeEns.GetChapterMap(iid) == chapterMap)
                    data.Add(iid);
                i++;
            }
            return data;
        }
    }
}
