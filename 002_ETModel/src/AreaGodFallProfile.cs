/*
 * Stores the single per-run record of the god-domain mode: the run Version at p1, the current
 * State at p2, the sub-round counter at p3 and the match configuration number at p4, all kept in
 * the data block named by DataKey p1.
 */
namespace ETModel
{
    /// <summary>
    /// 神之领域玩法副本
    /// </summary>
    public class AreaGodFallProfile : AGameplayObject
    {
        public override string DataKey => "p1";
        
        /// <summary>
        /// 当次玩法副本版本
        /// </summary>
        public long Version
        { get => GetLong("p1"); set => SetLong("p1", value); }
        
        /// <summary>
        /// 当前状态
        /// </summary>
        public int State
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }
        
        /// <summary>
        /// 小轮次
        /// </summary>
        public int SubRound
        {
            get => GetInt("p3");
            set => SetInt("p3", value);
        }

        /// <summary>
        /// 比赛配置表编号
        /// </summary>
        public int MatchRound
        {
            get => GetInt("p4");
            set => SetInt("p4", value);
        }

        public AreaGodFallProfile(DDomain domain, DData db) : base(domain, db)
        {
        }
    }
}
