/*
 * Manages a reward board task: it picks a config, checks the task can start, accepts it with
 * assigned units, completes it, and pays out and removes it. State 0 means not started, 1 means
 * working and 2 means completed. A working task whose FinishTime has passed counts as complete
 * before it is updated. InitTask may call AutoAccept, which goes through CheckStart and Accept.
 * Finish calls Complete first, so the units are released before the reward is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public static class RewardBoardEnsExtension
    {
        public static void Awake(this RewardBoardEns self)
        {
            // UpdateTask runs first, so a task whose time ran out while unloaded moves to state 2
            // and its units are not reassigned as busy.
            self.UpdateTask();
            if (self.State == 1)
            {
                self.Domain.AssignUnits(self.Units, true);
            }
        }

        public static RewardBoardConfig GetConfig(this RewardBoardEns self)
        {
            if (self.ConfigID <= 0)
                return null;
            return RewardBoardConfigCategory.Instance.Get(self.ConfigID);
        }

        /// <summary>
        /// 根据Config获得任务品质
        /// </summary>
        public static Quality GetQuality(this RewardBoardEns self)
        {
            var config = self.GetConfig();
            // A missing config, including ConfigID 0 or less, is treated as Green.
            return config?.Quality ?? Quality.Green;
        }

        #region 状态

        public static bool IsNoStart(this RewardBoardEns self)
        {
            return self.State == 0;
        }

        public static bool IsFinish(this RewardBoardEns self)
        {
            return self.State == 3;
        }

        public static bool IsWorking(this RewardBoardEns self, bool checktime = true)
        {
            if (self.State != 1)
            {
                return false;
            }
            // With checktime false, only the state is checked, so an expired task in state 1 still
            // counts as working.
            if (checktime && DateMgr.Game.Now >= self.FinishTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 任务完成
        /// </summary>
        public static bool IsComplete(this RewardBoardEns self)
        {
            return self.State == 2 || self.IsWaitComplete();
        }

        /// <summary>
        /// 完成但未更新任务
        /// </summary>
        public static bool IsWaitComplete(this RewardBoardEns self)
        {
            return self.State == 1 && self.FinishTime <= DateMgr.Game.Now;
        }

        /// <summary>
        /// Returns an error key, or null when the task may start. The checks run in order: config,
        /// state, cost, then whether the units listed meet the config's quality and race needs. The
        /// cost pair is the same one that Accept charges.
        /// </summary>
        public static string CheckStart(this RewardBoardEns self, long[] list)
        {
            var config = self.GetConfig();
            if (config == null)
                return "Data_Error";

            if (!self.IsNoStart())
            {
                return "RewardBoard_Working";
            }
            if (!self.Domain.CheckCost(1271, 1500))
            {
                return "RewardBoard_NoEnoughPoints";
            }
            if (!self.Domain.Player.CheckUnitRequire(list, config.NeedQuality, config.NeedRace))
            {
                return "RewardBoard_Accept_CantAssign";
            }

            return null;
        }

        /// <summary>
        /// Returns null when the task is complete. Otherwise it gives the reason, and any state
        /// other than 0, 1 or 2 falls through to "RewardBoard_Finish".
        /// </summary>
        public static string CheckFinish(this RewardBoardEns self)
        {
            if (!self.IsComplete())
            {
                if (self.IsNoStart())
                {
                    return "RewardBoard_NoStart";
                }
                if (self.IsWorking())
                {
                    return "RewardBoard_Working";
                }
                return "RewardBoard_Finish";
            }

            return null;
        }

        #endregion


        #region 任务Action

        /// <summary>
        /// 初始化任务
        /// </summary>
        public static void InitTask(this RewardBoardEns self, int quality, bool overAuto = false, HashSet<int> types = null)
        {
            // Resets the task to not started with no units before a new config is drawn.
            self.State = 0;
            self.Units = null;

            self.DescID = RandomX.I.Next(18);

            var player = self.Domain.Player;
            int cd = player.CreateDay;
            var weight = RewardBoardConfigCategory.Instance
                .GetWeights(quality, self.Domain.DrawInfo.RewardBoardRedLimit, self.Domain.DrawInfo.RewardBoardRedDiamondLimit, cd, types);
            // The caller's types set is emptied after it has been used for the weights.
            types?.Clear();

            int index = RandomX.I.Select(weight);
            ////////生成任务配置

            self.ConfigID = index + 1;
            // A Select result below 0 would make ConfigID 0 or less; it is forced to 1. For
            // example, -1 becomes 0 and then 1.
            if (self.ConfigID <= 0)
                self.ConfigID = 1;

            var config = RewardBoardConfigCategory.Instance.Get(self.ConfigID);
            if (config.Quality == Quality.Red)
            {
                // Drawing a red task sets RedLimit back to 10 and lowers the diamond limit by one
                // without going below 0. A RewardId of 1002 then sets the diamond limit to 3,
                // overriding the decrement.
                self.Domain.DrawInfo.RewardBoardRedLimit = 10;
                if (self.Domain.DrawInfo.RewardBoardRedDiamondLimit > 0)
                    self.Domain.DrawInfo.RewardBoardRedDiamondLimit -= 1;
                if (config.RewardId == 1002)
                    self.Domain.DrawInfo.RewardBoardRedDiamondLimit = 3;
            }

            if (!overAuto)
                self.AutoAccept();
        }

        public static void AutoAccept(this RewardBoardEns self)
        {
            var config = self.GetConfig();
            if (config == null)
                return;

            int autoQuality = self.Domain.ProfitData.GetAttr("RewardBoardAutoQuality").int_value;
            // Runs only when the profit attribute is above 0 and no greater than the task's
            // quality.
            if (autoQuality > 0 && autoQuality.IsQualitySmallerOrEqual(config.Quality))
            {
                // Slots start at 0 and are filled in order; any slot left unfilled stays 0, and
                // CheckStart decides whether the task can start.
                long[] autolist = new long[config.NeedAmount];
                var units = self.Domain.GetAssignHero(0, false);
                SortHelper.SortQ(units, ens =>
                {
                    ulong isort = 0;
                    SortHelper.SetSortValueBits(ref isort, 0, 10, ens.UnitId, true);
                    // Quality is placed at bit 35, above UnitId in bits 0 to 9, so quality
                    // controls the order and UnitId only separates equal qualities.
                    SortHelper.SetSortValueBits(ref isort, 35, 10, UnitQualityConfigCategory.Instance.GetQualityNo(ens.Quality, (int)ens.Config().ExQuality), false);
                    return isort;
                }, true);
                int autoIndex = 0;
                foreach (var ens in units)
                {
                    if (autoIndex >= config.NeedAmount)
                    {
                        break;
                    }
                    var ensCnf = ens.Config();
                    if (ens == null || autolist.Contains(ens.IID) || ensCnf == null)
                    {
                        continue;
                    }
                    // A hero must match the current slot's quality and race; one that doesn't is
                    // skipped and is not tried again for later slots.
                    if (ens.Quality.IsQualityGreaterOrEqual(config.NeedQuality[autoIndex]) &&
                        (int)ensCnf.UnitRace == config.NeedRace[autoIndex])
                    {
                        autolist[autoIndex] = ens.IID;
                        autoIndex++;
                    }
                }

                if (string.IsNullOrEmpty(self.CheckStart(autolist)))
                {
                    self.Accept(autolist);
                }
            }
        }

        /// <summary>
        /// 更新任务
        /// </summary>
        public static void UpdateTask(this RewardBoardEns self)
        {
            if (self.IsWaitComplete())
                self.Complete(0);
        }

        public static void Accept(this RewardBoardEns self, long[] units = null)
        {
            self.State = 1;
            self.Units = units;

            self.StartTime = DateMgr.Game.Now;
            // GetConfig is not null-checked here, so Accept expects a valid ConfigID.
            self.FinishTime = self.StartTime + self.GetConfig().Time;

            self.Domain.CostItem(1271, 1500, "悬赏任务", true);
            self.Domain.AssignUnits(units, true);
            self.Domain.AddDailyTaskProg(12, 1);
            self.Domain.AddTaskRecord(1083, 1);
            self.Domain.AddThemeProg(7, 1, 0);
            self.Domain.AddRecord(1544, (int)self.GetQuality(), 1, null);

            //广播
            self.Domain.AddExtraMessage(88, self.IID, 1, units);
        }

        //改变状态
        public static void Complete(this RewardBoardEns self, int type = 0)
        {
            // Only a working task changes state. Complete does not look at FinishTime, so this
            // works on a task whose time has not yet run out.
            if (self.State != 1)
                return;
            // The units are kept before Units is cleared so they can still be released below.
            var units = self.Units;
            self.State = 2;
            self.FinishType = type;
            self.FinishTime = 0;
            self.Units = null;

            self.Domain.AssignUnits(units, false);
            self.Domain.Player.AddGlobalAttrRecord(GlobalAttrRequire.AssignTask);

            //广播
            self.Domain.AddExtraMessage(88, self.IID, 2, units);
        }

        //结算
        public static void Finish(this RewardBoardEns self)
        {
            // If the task is working, it is completed here even when time remains; CheckFinish is
            // what tells the cases apart. A task in state 0 stays in 0 and returns without a
            // reward.
            self.Complete(0);

            if (self.State != 2)
            {
                return;
            }

            var domain = self.Domain;
            var config = self.GetConfig();

            domain.GiveBonus(config.RewardId, config.RewardNum, "悬赏任务");

            TA.LogRewardBoard(domain.Player, self, config.Quality);

            //广播
            self.Domain.AddExtraMessage(88, self.IID, 3);
            // Payout, logging and the broadcast all happen before the entry is removed from its
            // container.
            self.Container.Remove(self.Index);
        }
        #endregion
    }
}
