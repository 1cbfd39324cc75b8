/*
 * Keeps rank-match members keyed by guid, creating each child as a ZoneDanMember. AddMember seeds
 * the new entry's field "p1", the same key ZoneDanMember.Score reads, and GetMember gives null
 * when the entry found is not a ZoneDanMember.
 */
namespace ETModel
{
    /// <summary>
    /// 排位表
    /// </summary>
    public class ZoneDanMemberContainer : AGameplayContainer
    {
        public override string DataKey => "p2";

        public ZoneDanMemberContainer(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB) =>
            new ZoneDanMember(this, index, entityDB, isDirty);

        /// <summary>
        /// 获得一个段位赛战队信息
        /// </summary>
        /// <param name="guid">战队ID</param>
        public ZoneDanMember GetMember(string guid)
        {
            return Query(guid) as ZoneDanMember;
        }

        /// <summary>
        /// 向段位赛中加入战队
        /// </summary>
        /// <param name="guid">key</param>
        public ZoneDanMember AddMember( string guid, int score)
        {
            return New(guid, new DData("p1", score)) as ZoneDanMember;
        }
    }
}
