/*
 * Specializes the play-task category for glory journey tasks. It names the row type and config
 * file to load, and publishes itself as the static Instance once EndInit runs. Level, progress and
 * received state all come from the player's GloryJourneyInfo, so the shared base logic decides
 * finish and receive state.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战斗之旅任务配置组
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class GloryJourneyTaskConfigCategory: PlayTaskConfigCategory
    {
        /// <summary>
        /// 战斗之旅任务配置
        /// </summary>
        public static GloryJourneyTaskConfigCategory Instance;

        public override System.Type ConfigType => typeof(GloryJourneyTaskConfig);

        public override string ConfigFile => "GloryJourney/GloryJourneyTaskConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        public override int GetTaskLevel(Player player, int taskId)
        {
            return player.GloryJourneyInfo.GetTaskLevel(taskId);
        }

        public override long GetTaskProg(Player player, int taskId)
        {
            long ret = 0L;

            // Task 20006 measures progress by the player's highest recorded power. Every other
            // task id uses its own record from GetRecord.
            if (taskId == 20006)
                ret = player.GloryJourneyInfo.MaxPower;
            else
                ret = player.GloryJourneyInfo.GetRecord(taskId);

            return ret;
        }

        public override bool IsTaskFinish(Player player, int taskId, int level)
        {
            //战斗之旅用战力记录完成
            return base.IsTaskFinish(player, taskId, level);
        }

        public override bool IsTaskReceived(Player player, int taskId, int level)
        {
            return player.GloryJourneyInfo.IsTaskReceived(taskId, level);
        }
    }
}
