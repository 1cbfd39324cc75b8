/*
 * Extension methods that advance a player's progress and keep the Role in the profile's Domain
 * informed. Slot unlocking checks config rules against the role's level. Chapter and level changes
 * settle exploration through ExploreBalance and update global attribute records, tasks and mails.
 * They also raise battle events. World tree helpers add coin amounts to a DData keyed by unit and
 * quality. Online reward time is measured between the enter-world and leave-world events handled
 * at the end.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static class PlayerProfileSystem 
    {
        public static void Awake(this PlayerProfile self)
        {
            // The total pass level is refreshed before the slot checks run.
            self.RefreshTotalPassLevel();
            self.CheckSlotUnlock();
        }

        public static void CheckSlotUnlock(this PlayerProfile self)
        {
            UnitSlotConfig config;
            foreach (var item in UnitSlotConfigCategory.Instance.Values)
            {
                config = item as UnitSlotConfig;
                // Event slots are never unlocked here. Front slots also need slot Id - 1 to be
                // unlocked already.
                if (config.SlotUnlockType == SlotUnlockType.Event)
                {
                    continue;
                }
                if (config.SlotUnlockType == SlotUnlockType.Front && !self.IsSlotUnlock(config.Id - 1))
                {
                    continue;
                }
                // For example, a slot with SlotUnlockValue 10 unlocks once Domain.Level is 10 or
                // more. Slots already unlocked are skipped, so their messages are not queued
                // again.
                if(!self.IsSlotUnlock(config.Id) && self.Domain.Level >= config.SlotUnlockValue)
                {
                    self.Domain.SetSlotUnlock(config);
                }
            }
        }

        /// <summary>
        /// A null config is ignored. Otherwise the flag is stored, and two messages are queued on
        /// the role: a slot refresh carrying the slot id and a slot_unlock pop-up. These are queued
        /// whatever the flag's value.
        /// </summary>
        public static void SetSlotUnlock(this Role self, UnitSlotConfig config, bool flag = true)
        {
            if (config == null)
                return;

            self.Profile.SetSlotUnlock(config.Id, flag);
            self.AddExtraMessage(ExtMSGID.RefreshUnlockSlot, config.Id);
            self.AddExtraMessage(ExtMSGID.StartPopMsg, ErrorMsg.slot_unlock);
        }

        public static void SetBattleChapter(this PlayerProfile self, int chapter, int level, bool enterChapter = true)
        {
            // ExploreBalance runs before the chapter changes and again after the enter-chapter
            // event.
            self.Domain.ExploreBalance();

            self.BattleChapter = chapter;
            // enterChapter defaults to true here, so SetBattleLevel skips its own ExploreBalance,
            // enter-level event and pass gift push.
            self.SetBattleLevel(level, enterChapter);

            self.Domain.AddExtraMessage(40);
            // Recorded as chapter - 1; for example, entering chapter 4 records 3 passed chapters.
            PlayerExtension.SetGlobalAttrRecord(self.Domain.Player, GlobalAttrRequire.PassChapter, chapter - 1);
            Game.EventSystem.Run(EventIdType.Battle_EnterChapter, self.Domain);
            self.Domain.ExploreBalance();
            self.Domain.Player.CheckMails(UnlockType.MapChapter);
        }

        public static void SetBattleLevel(this PlayerProfile self, int level, bool enterChapter = false)
        {
            if (!enterChapter)
            {
                self.Domain.ExploreBalance();
            }
            self.BattleLevel = level;
            self.RefreshTotalPassLevel();

            self.Domain.Player.AddExtraMessage(ExtMSGID.RefreshBattleLevel);
            PlayerExtension.SetGlobalAttrRecord(self.Domain.Player, GlobalAttrRequire.PassLevel, self.Domain.TotalPassLevel);
            self.Domain.UpdateTaskAppendBonus(TaskServerParamsJudgeType.minMapLevel, self.Domain.TotalPassLevel);

            // Once the level exceeds the chapter's level count, total-chapter task progress is
            // refreshed.
            if(self.BattleLevel > LevelHelper.Instance.GetLevelNum(self.BattleChapter))
                self.Domain.RefreshTaskProg(TaskPoolConfig.TotalChapter);

            self.Domain.SecretMapInfo.TryUnlockMap();
            // Only a plain level change raises the enter-level event and offers the pass gift pack
            // for the new total.
            if (!enterChapter)
            {
                Game.EventSystem.Run(EventIdType.Battle_EnterLevel, self.Domain);
                self.Domain.ExploreBalance();
                GiftPackComponent.Instance.TryPush(self.Domain, GiftPacksConfig.Pass, self.Domain.TotalPassLevel);
            }
            self.Domain.Player.CheckMails(UnlockType.MapLevel);
        }

        public static void SetTowerLevel(this PlayerProfile self, int level)
        {
            self.TowerLevel = level;
            // Stores level - 1 as passed tower levels; for example, level 5 records 4.
            PlayerExtension.SetGlobalAttrRecord(self.Domain.Player, GlobalAttrRequire.PassTowerLevel, level - 1);
        }

        public static bool GetTutorialFinish(this PlayerProfile self, string key)
        {
            // Converts the string key to a type key through TutorialMgr and uses the overload that
            // takes it.
            return self.GetTutorialFinish(TutorialMgr.Instance.GetTypeKey(key));
        }


        //*********************世界树
        public static void AddWorldTreeFirstUnit(this PlayerProfile self, UnitConfig config)
        {
            // Only heroes of Quality 3 accumulate coins. The amount comes from WorldTreeGetUnit
            // indexed by ExQuality, and a new DData is created and stored when none exists.
            if (config.IsHero && config.Quality == 3)
            {
                var l = self.WorldTreeData;
                if (l == null) l = new DData();
                var key = GetWorldTreeId(config.Id, config.Quality);

                var f = l.QueryInt(key, 0) + CommonConfig.WorldTreeGetUnit[(int)config.ExQuality];
                l.Set(key, f);
                self.WorldTreeData = l;
            }
        }

        public static void AddWorldTreeUnitUpQuality(this PlayerProfile self, UnitConfig config, int newQuality)
        {
            // Same gating as above, but both the key and the coin amount use newQuality.
            if (config.IsHero && config.Quality == 3)
            {
                var l = self.WorldTreeData;
                if (l == null) l = new DData();
                var key = GetWorldTreeId(config.Id, newQuality);
                var f = l.QueryInt(key, 0) + UnitQualityConfigCategory.Instance.GetWorldTreeCoin(config, newQuality);
                l.Set(key, f);
                self.WorldTreeData = l;
            }
        }

        public static void AddWorldTreeUnitArrears(this PlayerProfile self, UnitConfig config, int beforeQuality)
        {
            if (config.IsHero && config.Quality == 3)
            {
                // Arrears grow only when the previous quality was Red, using the coin value at
                // that previous quality.
                if (beforeQuality == (int)Quality.Red)
                {
                    self.WorldTreeArrears += UnitQualityConfigCategory.Instance.GetWorldTreeCoin(config, beforeQuality);
                }
            }
        }

        public static string GetWorldTreeId(int unitId, int quality)
        {
            // Packs the unit id and quality into one key; for example, unit 1203 at quality 3
            // gives "1203003". Keys stay distinct only while quality is below 1000.
            return (unitId * 1000 + quality).ToString();
        }


        public static void EnterWorldBalanceOnlineReward(this PlayerProfile self)
        {
            if (self.Domain.IsUnlock(UnlockKind.OnlineReward))
            {
                // Once the highest reward id has been received, the timer is no longer started.
                if (self.IsOnlineRewardBonusRecived(OnlineRewardConfigCategory.Instance.MaxId))
                    return;
                var now = DateMgr.Game.Now;
                self.OnlineRewardStartTime = now;
            }
        }

        public static void LeaveWorldBalanceOnlineReward(this PlayerProfile self)
        {
            if (self.Domain.IsUnlock(UnlockKind.OnlineReward))
            {
                var max = OnlineRewardConfigCategory.Instance.GetMax();
                // Accumulation stops once the total reaches the largest config's Time. Otherwise
                // the elapsed span is added and the start moves to now, so a repeat call does not
                // count the same time twice.
                if (self.OnlineRewardTotalTime >= max.Time)
                    return;
                var now = DateMgr.Game.Now;
                self.OnlineRewardTotalTime += now - self.OnlineRewardStartTime;
                self.OnlineRewardStartTime = now;
            }
        }

        /// <summary>
        /// On entering the world, this recovers the head and then starts the online reward timer.
        /// </summary>
        [AsyncEvent]
        public class EnterHead_Recovery : AAsyncEvent<AsyncEvent.EnterWorld>
        {
            protected override async ETTask Run(AsyncEvent.EnterWorld arg)
            {
                arg.Role.TryRecoveryHead();
                arg.Role.Profile.EnterWorldBalanceOnlineReward();
                await ETTask.CompletedTask;
            }
        }

        /// <summary>
        /// On leaving the world, this banks the elapsed online reward time.
        /// </summary>
        [AsyncEvent]
        public class LeaveWorld_Recovery : AAsyncEvent<AsyncEvent.LeaveWorld>
        {
            protected override async ETTask Run(AsyncEvent.LeaveWorld arg)
            {
                arg.Role.Profile.LeaveWorldBalanceOnlineReward();
                await ETTask.CompletedTask;
            }
        }
    }
}
