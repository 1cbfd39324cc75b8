/*
 * Keeps cup matches under KEY of a round number, creating each child as a ZoneCupMatch. Each round
 * has a single key, so GetMatch finds only what AddMatch stored with the same round value.
 */
namespace ETModel
{
    /// <summary>
    /// 比赛表
    /// </summary>
    public class ZoneCupMatchContainer : AGameplayContainer
    {
        public override string DataKey => "p4";

        public ZoneCupMatchContainer(DDomain domain, DData db=null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB) =>
            new ZoneCupMatch(this, index, entityDB, isDirty);

        /// <summary>
        /// 获取比赛信息
        /// </summary>
        /// <param name="round">0=16强、1=8强、2=4强、3=2强</param>
        public ZoneCupMatch GetMatch(int round)
        {
            return Query(KEY(round)) as ZoneCupMatch;
        }

        /// <summary>
        /// 添加比赛信息
        /// </summary>
        /// <param name="round">0=16强、1=8强、2=4强、3=2强</param>
        public ZoneCupMatch AddMatch(int round, DData data)
        {
            return New(KEY(round), data) as ZoneCupMatch;
        }
    }
}
