/*
 * Keeps the castle-peak roster. Each CastlePeakMember stores a region and a score, and the
 * container indexes members in memory first by region and then by score, so a region and score
 * pair finds at most one member. RefreshMembers fills the index from all stored entities,
 * AddMember adds new members to it, and DelRegion takes a member out.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 城池巅峰参与名单
    /// </summary>
    public class CastlePeakMember : AGameplayEntity
    {
        /// <summary>
        /// Index相同，方便接口调用
        /// </summary>
        public string Guid => Index;
        
        /// <summary>
        /// ActorId
        /// </summary>
        public long ActorId { get; private set; }
        
        /// <summary>
        /// 区域
        /// </summary>
        public int Region
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }
        
        /// <summary>
        /// 积分
        /// </summary>
        public int Score
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }

        public CastlePeakMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
            ActorId = RadixHelper.UID(index);
        }
    }
    
    public class CastlePeakMemberContainer : AGameplayContainer
    {
        public override string DataKey => "p2";

        /// <summary>
        /// Maps region to a dictionary of score to member. A region appears only after a member in
        /// it is added, and regions of 1 and below never appear.
        /// </summary>
        public readonly Dictionary<int, Dictionary<int,CastlePeakMember>> Members = new Dictionary<int, Dictionary<int, CastlePeakMember>>();
        public readonly List<int> SortScores = new List<int>(100);
        
        public CastlePeakMemberContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new CastlePeakMember(this, index, entityDB, isDirty);
        }

        public override void Clear()
        {
            Members.Clear();
            base.Clear();
        }

        public void RefreshMembers()
        {
            Members.Clear();
            foreach (CastlePeakMember member in this.Values)
            {
                AddRegion(member);
            }
        }

        /// <summary>
        /// Two members in one region with the same score make Dictionary.Add throw, so a score
        /// works as a unique key within its region.
        /// </summary>
        public void AddRegion(CastlePeakMember member)
        {
            int region = member.Region;
            // 小于2的是不能刷新排行榜的玩家数据
            if (region <= 1)
            {
                return;
            }
            if (!Members.TryGetValue(region, out Dictionary<int, CastlePeakMember> dic))
            {
                dic = new Dictionary<int, CastlePeakMember>();
                Members[region] = dic;
            }
            dic.Add(member.Score, member);
        }

        /// <summary>
        /// Looks up by the current Region and Score, so this has to run before either value changes
        /// if the old entry is to be found; the stored entity is kept.
        /// </summary>
        public void DelRegion(CastlePeakMember member)
        {
            if (Members.TryGetValue(member.Region, out Dictionary<int, CastlePeakMember> dic))
            {
                dic.Remove(member.Score);
            }
        }

        /// <summary>
        /// Returns the live inner dictionary, not a copy, or null for a region with no indexed
        /// member.
        /// </summary>
        public Dictionary<int, CastlePeakMember> GetMembers(int region)
        {
            if (Members.TryGetValue(region, out Dictionary<int, CastlePeakMember> dic))
            {
                return dic;
            }

            return null;
        }

        public CastlePeakMember GetMember(int region, int score)
        {
            if (Members.TryGetValue(region, out Dictionary<int, CastlePeakMember> dic)
                && dic.TryGetValue(score, out CastlePeakMember member))
            {
                return member;
            }

            return null;
        }

        public CastlePeakMember GetMember(string guid)
        {
            return Query(guid) as CastlePeakMember;
        }

        /// <summary>
        /// Creates the stored entity with region at p1 and score at p2, then indexes it; a member
        /// with a region of 1 or below is stored but not indexed.
        /// </summary>
        public CastlePeakMember AddMember(string guid, int region, int score)
        {
            var member = New(guid, new DData
            {
                ["p1"] = region,
                ["p2"] = score
            }) as CastlePeakMember;
            AddRegion(member);
            return member;
        }
    }
}
