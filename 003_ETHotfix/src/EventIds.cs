/*
 * Declares integer event IDs numbered consecutively from 10001, covering role progress, charging
 * and weekly events, plus zone and game readiness.
 */
namespace ETHotfix
{
    /// <summary>
    /// Id为事件ID
    /// </summary>
    public class EventIds
    {
        /// <summary>
        /// Each constant identifies one event, so a new entry needs a value that is not already
        /// used here.
        /// </summary>
        public const int RoleDailyTaskActive = 10001;       // 角色日常任务活跃
        public const int RoleRecordCharged = 10002;         // 充值成功
        public const int RolePassChapter = 10003;           // 第几章挑战通关
        public const int RolePassLevel = 10004;             // 第几关挑战通关
        public const int RoleHeroQuality = 10005;           // 英雄达到某品阶
        public const int RoleWeeklyRemnant = 10006;         // 周常挑战未完成
        public const int ZoneReady = 10007;                 // 分区准备
        public const int GameReady = 10008;                 // 子服准备
    }
}
