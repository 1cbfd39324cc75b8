/*
 * Holds secret-map assignments under the "smapassign" key. Each is keyed by the RadixHelper.UID
 * form of the id that SecretMapNodeEns.GetIID builds from a chapter, map and node, so an
 * assignment and its node share one id. The list queries decode each stored key back to that id
 * and filter by chapter, or by chapter and map.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class SecretMapAssignContainer : IRoleContainer
    {
        public override string DataKey { get { return "smapassign"; } }
        public SecretMapAssignContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new SecretMapAssignEns(this, index, entityDB);
        }

        public SecretMapAssignEns Get(int chapter, int map, int node)
        {
            long iid = SecretMapNodeEns.GetIID(chapter, map, node);
            return Get(iid);
        }

        public SecretMapAssignEns Get(long iid)
        {
            return Query(RadixHelper.UID(iid)) as SecretMapAssignEns;
        }

        public List<long> GetAssignsByChapter(int chapter)
        {
            List<long> data = new List<long>();
            foreach (string index in Keys)
            {
                long iid = RadixHelper.UID(index);
                if (SecretMapNodeEns.GetChapter(iid) == chapter)
                    data.Add(iid);
            }
            return data;
        }

        public List<long> GetAssignsByChapterMap(int chapter, int map)
        {
            List<long> data = new List<long>();
            // Packs the pair as chapter*1000+map to match GetChapterMap, so chapter 3 map 12 gives
            // 3012. Pairs stay distinct only while map is below 1000.
            int chapterMap = chapter * 1000 + map;
            foreach (string index in Keys)
            {
                long iid = RadixHelper.UID(index);
                if (SecretMapNodeEns.GetChapterMap(iid) == chapterMap)
                    data.Add(iid);
            }
            return data;
        }
    }
}
