/*
 * Keeps the cup's team entries, created as ZoneCupMember children with dan and score data. The
 * entries can be looked up by key through the base container or by their No through a fixed
 * 256-slot array. That array is only a cache filled by RefreshMembers, so number lookups reflect
 * the last refresh.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 排位表
    /// </summary>
    public class ZoneCupMemberContainer : AGameplayContainer
    {
        public override string DataKey => "p2";

        /// <summary>
        /// Cleared together with the other collections in Clear, but not filled by any code here.
        /// </summary>
        public readonly List<ZoneCupMember> Ranks = new List<ZoneCupMember>(256);

        /// <summary>
        /// Slot No-1 holds the member numbered No, which covers numbers 1 through 256.
        /// </summary>
        public readonly ZoneCupMember[] Members = new ZoneCupMember[256];

        public ZoneCupMemberContainer(DDomain domain, DData db=null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB) =>
            new ZoneCupMember(this, index, entityDB, isDirty);
        
        /// <summary>
        /// Both local caches are emptied along with the base data, so they cannot point at removed
        /// entities.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Ranks.Clear();
            Array.Clear(Members);
        }

        /// <summary>
        /// Clears first so that members whose number changed or who were removed leave no stale
        /// slots. For example, No 1 goes to index 0, and members with No &lt;= 0 get no slot.
        /// </summary>
        public void RefreshMembers()
        {
            Array.Clear(Members);
            foreach (ZoneCupMember member in Values)
            {
                if (member.No <= 0) continue;
                Members[member.No-1] = member;
            }
        }

        /// <summary>
        /// 获得一个杯赛战队信息
        /// </summary>
        /// <param name="guid">战队ID</param>
        public ZoneCupMember GetMember(string guid)
        {
            return Query(guid) as ZoneCupMember;
        }

        /// <summary>
        /// Returns null for no &lt;= 0. Otherwise the result comes from the array, so it is current
        /// only after RefreshMembers.
        /// </summary>
        public ZoneCupMember GetMember(int no)
        {
            if (no <= 0) return null;
            return Members[no-1];
        }

        /// <summary>
        /// 向杯赛中加入战队
        /// </summary>
        /// <param name="index">key</param>
        public ZoneCupMember AddMember(string index, int dan, int score)
        {
            // Stores dan under "p1" and score under "p2" in the new child's data.
            return New(index, new DData("p1", dan, "p2", score)) as ZoneCupMember;
        }
    }
}
