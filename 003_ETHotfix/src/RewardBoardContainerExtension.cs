/*
 * Keeps a board of reward tasks filled. Awake wakes every task, and UpdateAll refreshes each
 * task's state. GenerateTasks tops the board up to the player's task count by reusing unused or
 * finished tasks and creating new ones. GetTaskQuality gives the quality handed to the first task
 * set up.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class RewardBoardContainerExtension
    {
        public static void Awake(this RewardBoardContainer self)
        {
            foreach (RewardBoardEns item in self.Values)
            {
                item.Awake();
            }
        }

        
        /// <summary>
        /// Each task is updated before its State is checked, so reuse is based on current state.
        /// Only the first task set up gets the quality, since type is zeroed after each InitTask.
        /// For example, with count 5 and two reusable tasks, three new tasks are made. If more
        /// tasks are reusable than count, count goes negative and none are created.
        /// </summary>
        public static void GenerateTasks(this RewardBoardContainer self, bool isInit = false, bool overAuto = false)
        {
            int count = self.Domain.Player.GetRewardBoardTaskCount();       //任务总数 = 常规基础任务数+特权任务数
            int type = self.GetTaskQuality(isInit);                  //紫色任务总数

            HashSet<int> acceptIds = null;
            if (isInit)
            {
                acceptIds = new HashSet<int>() { 1002, 1201 };  //FirstMyTask, FirstResourceLand
            }

            if (self.Domain.DrawInfo.RewardBoardRedLimit > 0)
            { self.Domain.DrawInfo.RewardBoardRedLimit--; }
            foreach (RewardBoardEns item in self.Values)
            {
                item.UpdateTask();
                if (item.State == RewardBoardState.None || item.State == RewardBoardState.Finish || item.ConfigID <= 0)
                {
                    item.InitTask(type, overAuto, acceptIds);
                    count--;
                    type = 0;
                }
            }
            for (int i = 0;  i < count; i++)
            {

                    (self.New(self.Domain.BuildGUID(), new DData()) as RewardBoardEns).InitTask(type, overAuto, acceptIds);                //新增任务
                type = 0;
            }
        }
        
        /// <summary>
        /// Returns 2 on init. Otherwise it returns 2 or 3 only when card 0 is held and the daily
        /// refresh count is exactly 1 or 3, so a second refresh gives 0.
        /// </summary>
        public static int GetTaskQuality(this RewardBoardContainer self, bool isInit = false)
        {
            if (isInit) { return 2; }

            Player player = self.Domain.Player;
            int num = 0;
            if (player.Daily.RewardBoardRefreshTimes == 1 && player.Role.IsInRewardBoardCard(0))
            { num = 2; }
            else if(player.Daily.RewardBoardRefreshTimes == 3 && player.Role.IsInRewardBoardCard(0))
            { num = 3; }

            return num;
        }

        public static void UpdateAll(this RewardBoardContainer self)
        {
            foreach(RewardBoardEns item in self.Values)
            {
                item.UpdateTask();
            }
        }
    }
}
