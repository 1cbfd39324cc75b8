/*
 * Extends the trial node with battle state. It records the server actor id of the current fight,
 * per-unit hp and cd progress arrays, a holy progress array for victories, and whether the monster
 * drop was taken. The static Create factory takes the same four arguments as the constructor.
 */
namespace ETModel
{
    /// <summary>
    /// 战斗节点
    /// </summary>
    public class TrialBattleNodeEns : TrialNodeEns
    {
        /// <summary>
        /// 当前战斗的ActorId（服务器的）
        /// </summary>
        public long ActorId { get => GetLong("ActorId"); set => SetLong("ActorId", value); }

        /// <summary>
        /// 解锁海伯伦，每个角色的血量进度
        /// </summary>
        public int[] HpP { get => GetIntArray("HpP"); set => Set("HpP", value); }

        /// <summary>
        /// 解锁海伯伦，每个角色的CD进度
        /// </summary>
        public int[] CdP { get => GetIntArray("CdP"); set => Set("CdP", value); }

        /// <summary>
        /// 战斗胜利时,解锁海伯伦等级,临时神迹值
        /// </summary>
        public int[] HolyP { get => GetIntArray("HolyP"); set => Set("HolyP", value); }

        /// <summary>
        /// 是否领取过怪物掉落
        /// </summary>
        public bool IsGetRemains { get => GetBoolean("IsGetRemains"); set => SetBoolean("IsGetRemains", value); }
        /// <summary>
        /// A factory with the constructor's signature, the same shape as the Pub and Shop node
        /// factories.
        /// </summary>
        public static TrialBattleNodeEns Create(DContainer container, string index, DData db, bool isDirty) => new TrialBattleNodeEns(container, index, db, isDirty);
        public TrialBattleNodeEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
    }
}
