/*
 * Runs idle ("hook") battles for a player's HookBattleEns entity. A start call sets the level,
 * bonus, extra data and team, then either marks an already decided battle as finished, replays a
 * cached result, or runs a new battle. A run asks the battle service for a result (CheckBattle),
 * waits out the battle's length scaled by fight speed (ProcessBattleDelay), and hands the result
 * to a per-type settle routine through PlayerComponent.SendAction, which finds the entity again by
 * its Index. Settling records the battle, balances rewards, stores the outcome in State and Flag,
 * and removes the player's active battle entry, while trial tower settling may instead chain the
 * next wave by calling StartHookBattle again. A cancel flag seen after the wait sends the result
 * into the player's hook-result cache to be replayed.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    /// <summary>
    /// Extension methods over HookBattleEns. The entity keeps its progress in plain ints: State
    /// holds a BattleState (or 99 while a run is in progress), Flag holds a HookBattleState, and
    /// Level holds the stage, which for race tower packs race * 10000 + level.
    /// </summary>
    public static class HookBattleEnsExtension
    {
        /// <summary>
        /// When true, ProcessBattleDelay waits a fixed 10 time units before the battle resolves,
        /// whatever BeginTime and the battle's frame count say.
        /// </summary>
        public static bool OpenLog = false;
        /// <summary>
        /// 开始挂机战斗
        /// </summary>
        /// <param name="self"></param>
        /// <param name="state">挂机战斗状态</param>
        /// <param name="battleLv">挂机等级</param>
        /// <param name="teamType">挂机阵容类型</param>
        /// <param name="bonus">奖励掉落(已经推演出来的)</param>
        /// <param name="OtherData">挂机关联的其他数据(帮助系统继续完成挂机战斗)</param>
        /// <param name="tempTeam">情报临时阵容</param>
        public static async ETTask StartHookBattle(this HookBattleEns self, BattleState state,  int battleLv,  TeamType teamType, DData bonus, DData OtherData, DData tempTeam = null)
        {
            // State and the level, bonus and extra data are written before any branch, so even the
            // early-return paths below leave the entity holding the caller's values.
            self.State = state.AsInt();
            self.RefreshHookBattle(battleLv, bonus, OtherData);
            self.Team = self.Domain.Player.GetTeamDb(teamType);

            // This relies on the enum order: LoseOver and every state declared after it are
            // treated as already decided, so no battle is run and the entity is only marked
            // Finish.
            if (state >= BattleState.LoseOver)
            {
                self.Flag = HookBattleState.Finish.AsInt();
                return;
            }
            
            BattleType battleType = self.Type.AsBattleType();

            //注入了挂机战斗结果
            if (self.Domain.Player.CheckBattleHook(battleType))
            {
                self.Flag = HookBattleState.Process.AsInt();
                self.ContinueCacheHookBattle(battleType);
                return;
            }

            // The player's FightSpeed setting is an index into the configured speed table, and the
            // value it selects divides the wait in ProcessBattleDelay.
            float scale = CommonConfig.GameTimeScale[self.Domain.Profile.FightSpeed];  
            // Started without awaiting, so StartHookBattle returns before the battle delay has
            // passed; the result is applied later through SendAction.
            self.ContinueHookBattle(scale, false, tempTeam).Coroutine();
        }

        /// <summary>
        /// 挂机战斗在线时完成
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask FinishHookBattle(this HookBattleEns self)
        {
            // A battle already finished or force-ended has nothing left to resolve, so this call
            // does nothing.
            if (self.IsFinish)
            {
                return;//挂机战斗被强制结束
            }

            // Scale 0 with isForceFinish true skips ProcessBattleDelay completely, so the result
            // is settled as soon as the battle service answers.
            await self.ContinueHookBattle(0, true);
        }

        /// <summary>
        /// 继续战斗
        /// </summary>
        /// <param name="self"></param>
        /// <param name="scale">战斗速度倍数</param>
        /// <param name="isForceFinish">是否马上结束</param>
        /// <returns></returns>
        public static async ETTask<DData> ContinueHookBattle(this HookBattleEns self, float scale,  bool isForceFinish = false, DData tempTeam = null)
        {
            // Every exit of this method returns a success response, including the error and skip
            // paths; callers cannot tell from the return value whether a battle ran.
            switch(self.State.AsBattleState())
            {
                
                case BattleState.LoseOver:
                    Log.Error($"挂机战斗已经失败，但是请求结算，请检查：{self.Type}");
                    return await ResponseUtil.SuccessTask();
                case BattleState.Hanging:
                    return await ResponseUtil.SuccessTask();
            }

            if (self.IsFinish)
            {
                return await ResponseUtil.SuccessTask();
            }

            var battleType = self.Type.AsBattleType();
            // The battle hook is registered on the player before the run, so a later
            // StartHookBattle for the same type sees CheckBattleHook as true.
            self.Domain.Player.AddBattleHook(battleType);
            self.Flag = HookBattleState.Process.AsInt();
            // The value 99 is no case of the switch above, so a second call passes that switch and
            // is held back only by IsFinish.
            self.State = 99;//标记战斗中，防止重复添加战斗
            
            // Only Normal, Tower and the two trial tower types are run here. Any other battle
            // type, race tower included, is logged as an error and answered with success, even
            // though the hook and the Process flag were already set above.
            switch (battleType)
            {
                case BattleType.Normal:
                    // Normal and Tower both fight with the Normal team. It is fetched again here
                    // rather than taken from StartHookBattle, so changes to the team since the
                    // start are used.
                    self.Team = self.Domain.Player.GetTeamDb(TeamType.Normal);
                    await self.ProcessNormalBattle(TeamType.Normal, scale, isForceFinish);
                    break;
                case BattleType.Tower:
                    self.Team = self.Domain.Player.GetTeamDb(TeamType.Normal);
                    await self.ProcessTowerBattle(TeamType.Normal, scale, isForceFinish);
                    break;
                case BattleType.TrialTowerSingle:
                    // A chained wave passes in the team of the previous wave. Only a fresh start
                    // falls back to the player's stored trial tower team.
                    if (tempTeam == null)
                    {
                        tempTeam = self.Domain.Player.GetTeamDb(TeamType.TrialTowerSingle);   
                    }

                    // The single-mode team is rebuilt for the current own wave and Shape held in
                    // OtherData, so each wave of a chain fights with the team that wave selects.
                    self.Team = TrialTowerExtension.GetTrialTowerSingleTeamDb(tempTeam, self.OtherData.QueryInt("PvpMyWave"),self.OtherData.QueryInt("Shape"));
                    await self.ProcessTrialTowerBattle(TeamType.TrialTowerSingle, battleType, scale, isForceFinish);
                    break;
                case BattleType.TrialTowerAll:
                    if (tempTeam == null)
                    {
                        tempTeam = self.Domain.Player.GetTeamDb(TeamType.TrialTowerAll);   
                    }
                    self.Team = tempTeam;
                    await self.ProcessTrialTowerBattle(TeamType.TrialTowerAll, battleType, scale, isForceFinish);
                    break;
                default:
                    Log.Error($"该战斗类型不支持挂机战斗，请检查：{self.Type}");
                    return await ResponseUtil.SuccessTask();
                }

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 处理缓存的挂机战斗
        /// </summary>
        /// <param name="self"></param>
        /// <param name="battleType"></param>
        public static void ContinueCacheHookBattle(this HookBattleEns self, BattleType battleType)
        {
            // A null result means nothing was cached for this battle type, and then the entity is
            // left untouched.
            DData temp = self.Domain.Player.GetBattleHookResult(battleType);
            if (temp != null)
            {   //上次注入数据，继续挂机战斗
                // Index is copied into a local so that the queued action does not read the entity,
                // which is cleared a few lines below.
                var index = self.Index;
                switch (battleType)
                {
                    case BattleType.Normal:
                        PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoNormalBattle(r, index, temp), "ContinueCacheHookBattle");
                        break;
                    case BattleType.Tower:
                        PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoTowerBattle(r, index, temp), "ContinueCacheHookBattle");
                        break;
                    case BattleType.RaceTower:
                        // The race is taken from the packed Level, e.g. Level 30005 gives race 3.
                        int race = self.Level / 10000;
                        PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoRaceTowerBattle(r, index, temp, race), "ContinueCacheHookBattle");
                        break;
                    case BattleType.TrialTowerSingle:
                    case BattleType.TrialTowerAll:

                        // Any missing step in the path logDb → trialTower gives null, and the
                        // enemy wave then counts as 0 in the comparison below.
                        var trialTowerTemp = temp.QueryData("logDb")?.QueryData("trialTower");
                        var pvpEnmeyWave = trialTowerTemp?.QueryInt("PvpEnmeyWave") ?? 0;
                        // A mismatch is only logged; the cached result is still settled as it is.
                        if (self.OtherData.QueryInt("PvpEnmeyWave") !=  pvpEnmeyWave)
                        {
                            Log.Info("试炼塔切出后放回的数据不同步{}");
                        }
                        
                        // Level is copied for the same reason as Index: Clear runs right after the
                        // action is queued.
                        int tempLevel = self.Level;
                        PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoTrialTowerBattle(r, index, temp, battleType, tempLevel), "ProcessTrialTowerBattle");
                        break;
                }

                // The active battle is removed and the entity cleared once the settle action has
                // been queued, whether or not the battle type matched a case.
                self.Domain.Player.RemoveBattle(battleType);
                self.Clear();
            }
        }

        /// <summary>
        /// 顿悟绑定刷新
        /// </summary>
        /// <param name="self"></param>
        /// <param name="level"></param>
        /// <param name="bonus"></param>
        /// <param name="other"></param>
        public static void RefreshHookBattle(this HookBattleEns self, int level, DData bonus, DData other)
        {
            // BeginTime is set only while Level is 0, so later refreshes with a non-zero level
            // keep the original start time that ProcessBattleDelay measures from.
            if (self.Level == 0)
            {
                self.BeginTime = DateMgr.Game.Now;
            }

            self.Level = level;
            self.Bonus = bonus;
            // OtherData is replaced as a whole; passing null, as ProcessFinishBattle does for
            // non-trial battles, leaves it null.
            self.OtherData = other;
        }

        /// <summary>
        /// 普通战斗挂机
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamType"></param>
        /// <param name="scale"></param>
        /// <param name="isForceFinish"></param>
        public static async ETTask ProcessNormalBattle(this HookBattleEns self, TeamType teamType, float scale, bool isForceFinish = false)
        {
            var temp = await CheckAndWaitBattle(self, teamType, scale,  isForceFinish);
            // A null result means the battle was ended, the query failed, or the result was
            // diverted into the cache, so there is nothing to settle here.
            if (temp == null) return;
            // A BeginTime of 0 or less means the entity has no start time, and the result is
            // dropped without settling.
            if (self.BeginTime <= 0) return;
            var index = self.Index;
            // Settlement runs as an action sent to the player, identified by Guid. The Do method
            // looks the entity up again by index and returns quietly if it is gone by then.
            PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoNormalBattle(r, index, temp), "ProcessNormalBattle");
        }
        
        /// <summary>
        /// 镇妖塔战斗挂机
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamType"></param>
        /// <param name="scale"></param>
        /// <param name="isForceFinish"></param>
        /// <returns></returns>
        private static async ETTask ProcessTowerBattle(this HookBattleEns self, TeamType teamType, float scale,  bool isForceFinish = false)
        {
            var temp = await CheckAndWaitBattle(self, teamType,  scale, isForceFinish);
            if (temp == null) return;
            if (self.BeginTime <= 0) return;
            var index = self.Index;
            PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoTowerBattle(r, index, temp), "ProcessTowerBattle");
        }
        /// <summary>
        /// 种族弑战
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamType"></param>
        /// <param name="scale"></param>
        /// <param name="isForceFinish"></param>
        private static async ETTask ProcessRaceTowerBattle(this HookBattleEns self, TeamType teamType, float scale,  bool isForceFinish = false)
        {
            // The race is read from Level before the await, so the value used matches the level
            // the battle was queried with.
            int race = self.Level / 10000;
            var temp = await CheckAndWaitBattle(self, teamType, scale, isForceFinish);
            if (temp == null) return;
            if (self.BeginTime <= 0) return;
            var index = self.Index;
            PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoRaceTowerBattle(r, index, temp, race), "ProcessRaceTowerBattle");
        }
        /// <summary>
        /// 修炼之地
        /// </summary>
        /// <param name="self"></param>
        /// <param name="teamType"></param>
        /// <param name="type"></param>
        /// <param name="scale"></param>
        /// <param name="isForceFinish"></param>
        private static async ETTask ProcessTrialTowerBattle(this HookBattleEns self, TeamType teamType, BattleType type, float scale,  bool isForceFinish = false)
        {
            var temp = await CheckAndWaitBattle(self, teamType, scale, isForceFinish);
            if (temp == null) return;
            if (self.BeginTime <= 0) return;
            var index = self.Index;
            // The level is copied before queuing because DoTrialTowerBattle may clear the entity
            // and start a new wave before this value is needed.
            int tempLevel = self.Level;
            PlayerComponent.Instance.SendAction(self.Domain.Guid, r => DoTrialTowerBattle(r, index, temp, type, tempLevel), "ProcessTrialTowerBattle");
        }

        /// <summary>
        /// 检测和等待战斗
        /// </summary>
        /// <param name="ens"></param>
        /// <param name="teamType"></param>
        /// <param name="scale">加速倍数</param>
        /// <param name="isForceFinish">立即加载</param>
        /// <returns></returns>
        public static async ETTask<DData> CheckAndWaitBattle(HookBattleEns ens, TeamType teamType, float scale, bool isForceFinish = false)
        {
            var battleType = ens.Type.AsBattleType();
            // CheckBattle returns null if the battle is finished before or after the query, or if
            // the query does not succeed.
            var temp = await ens.CheckBattle(battleType, teamType);
            if (temp == null) return temp;

            if (isForceFinish == false)
            {
                //等待战斗
                var resultDb = temp.QueryData("resultDb");
                // The wait uses the battle's frame count from resultDb, so the result is released
                // only once the battle would have played out.
                await ens.ProcessBattleDelay(resultDb, scale);
            }
            
            //被挂机事件修改
            if (ens.Flag == HookBattleState.Cancel.AsInt())
            {
                ens.Domain.Player.AddBattleHookResult(battleType, temp);
                // Unless OtherData marks the cancel as final, the stored result is replayed at
                // once through ContinueCacheHookBattle, which queues its settlement and clears the
                // entity.
                if (ens.OtherData.QueryBoolean("cancel") == false)
                {
                    ens.ContinueCacheHookBattle(battleType);
                }

                // Null tells the Process methods not to settle as well, so a result is never
                // applied twice.
                return null;
            }

            return temp;
        }

        /// <summary>
        /// 等待战斗挂机 
        /// </summary>
        /// <param name="resultDb"></param>
        /// <param name="scale">加速倍数</param>
        private static async ETTask ProcessBattleDelay(this HookBattleEns ens, DData resultDb, float scale)
        {
            int frame = resultDb.QueryInt("frame");
            //挂机拖走之后因为时间对不上，战斗会立即完成
            int delay =  OpenLog ? 10 : ens.BeginTime + (int)BattleHelper.Frame2Time(frame) - DateMgr.Game.Now;
            // A delay of zero or less, as after the hook was moved away and came back late, means
            // no wait at all.
            if (delay > 0)
            {   //时间已经失效直接完成
                // The speed is kept between 1 and 3, so a scale of 0 cannot divide by zero.
                // Example: a delay of 30 at scale 2 waits 30 / 2 * 1000 = 15000 ms.
                scale = Math.Clamp(scale, 1, 3);
                await TimerComponent.Instance.WaitAsync((int)(delay / scale * 1000));
            }
        }

        /// <summary>
        /// 领取挂机
        /// </summary>
        static async ETTask DoNormalBattle(Role role, string index, DData temp)
        {
            DData resultDb = temp.QueryData("resultDb");

            HookBattleEns hookBattle = role.HookBattles.Get(index);
            // The entity may be gone by the time the queued action runs; then nothing is settled
            // or removed.
            if (hookBattle == null) return;
            var state = resultDb.QueryEnum<BattleState>("state");
            // Only WinOver counts as a win; every other state settles as a loss.
            var isWin = state == BattleState.WinOver;
            int totalPower = resultDb.QueryInt("enemyDieNum");
            // The chapter is read before balancing, so the record and the balance both use the
            // stage that was fought.
            int chapter = role.Profile.BattleChapter;                                
            hookBattle.ProcessBattleRecord("p4",isWin,chapter,role.Profile.BattleLevel,TeamType.Normal,temp);
            
            await CMD_BALANCE_GAME.BalanceBattle(role.Player, isWin, chapter, role.Profile.BattleLevel, totalPower);
            // The total level is read after the balance call, so any change the balance makes to
            // the chapter or level is what ProcessFinishBattle stores.
            var totalLevel = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(role.Profile.BattleChapter, role.Profile.BattleLevel);
            hookBattle.ProcessFinishBattle(totalLevel, isWin);

            //添加挂机离线显示
            role.Player.AddExtraMessage(ExtMSGID.RefreshHookBattle, BattleType.Normal);
            
            // Removing the active battle last means the player's battle entry stays in place while
            // the settlement above is still running.
            role.Player.RemoveBattle(BattleType.Normal);
        }
        static async ETTask DoTowerBattle(Role role, string index, DData temp)
        {
            DData resultDb = temp.QueryData("resultDb");
            HookBattleEns hookBattle = role.HookBattles.Get(index);
            if (hookBattle == null) return;
            var state = resultDb.QueryEnum<BattleState>("state");
            var isWin = state == BattleState.WinOver;
            // Tower records pass 0 for the extra value and use the current tower level as the
            // stage.
            hookBattle.ProcessBattleRecord("p2", isWin, 0, role.Profile.TowerLevel, TeamType.Normal, temp);
            await CMD_TOWER_BALANCE_GAME.BalanceBattle(role.Player, isWin, role.Profile.TowerLevel);
            // TowerLevel is read again after balancing, so the entity takes whatever level the
            // balance left.
            hookBattle.ProcessFinishBattle(role.Profile.TowerLevel, isWin);
            
            //添加挂机离线显示
            role.Player.AddExtraMessage(ExtMSGID.RefreshHookBattle, BattleType.Tower);
            
            role.Player.RemoveBattle(BattleType.Tower);
        }
        static async ETTask DoRaceTowerBattle(Role role, string index, DData temp, int race)
        {
            DData resultDb = temp.QueryData("resultDb");

            HookBattleEns hookBattle = role.HookBattles.Get(index);
            var state = resultDb.QueryEnum<BattleState>("state");
            var isWin = state == BattleState.WinOver;
            // The fought level is one past the stored record for this race, e.g. record 4 gives
            // level 5.
            int raceLevel = role.GetRecord(RecordKey.RaceTower, race) + 1;
            
            hookBattle.ProcessBattleRecord("p3", isWin, race, raceLevel, TeamType.Race, temp);
            await role.Player.BalanceRaceTower(isWin, race, raceLevel);
            // The level is packed back into one int, e.g. race 3 and level 5 give 30005, which
            // CheckBattle and the race split in ContinueCacheHookBattle divide again with / and %.
            hookBattle.ProcessFinishBattle(race * 10000 + raceLevel, isWin);

            role.Player.AddExtraMessage(ExtMSGID.RefreshHookBattle, BattleType.RaceTower);
            
            role.Player.RemoveBattle(BattleType.RaceTower);
        }
        static async ETTask DoTrialTowerBattle(Role role, string index, DData temp, BattleType type, int level)
        {
            DData resultDb = temp.QueryData("resultDb");

            HookBattleEns hookBattle = role.HookBattles.Get(index);
            if (hookBattle == null) return;
            var trialTowerdb = temp.QueryData("logDb");
            var trialTower = trialTowerdb?.QueryData("trialTower");
            var state = resultDb.QueryEnum<BattleState>("state");
            
            var isWin = state == BattleState.WinOver;
            // Each wave value falls back to 0 when the trialTower section is missing from the log.
            var PvpEnmeyWave = trialTower?.QueryInt("PvpEnmeyWave") ?? 0;    
            var PvpMyWave = trialTower?.QueryInt("PvpMyWave") ?? 0;           
            var PvpMyMaxWave= trialTower?.QueryInt("PvpMyMaxWave") ?? 0;
            var Shape= trialTower?.QueryInt("Shape") ?? 0;

            var seed = trialTowerdb.QueryLong("seed");
            
            // A Shape of 0 is replaced by 100 before it is passed on to the next wave or kept on
            // the entity.
            if (Shape == 0)
            {
                Shape = 100;
            }

            if (isWin == false)
            {
                // After a loss, own waves are used up in turn. Example: with PvpMyMaxWave 3, own
                // wave 0 goes on to 1, 1 goes on to 2, and a loss at wave 2 (2 + 1 < 3 fails) is
                // settled as a defeat.
                if (PvpMyWave + 1  < PvpMyMaxWave)
                {
                    PvpMyWave++;
                    // Only single mode retries a lost battle with the next own wave; an all-team
                    // loss goes straight to settlement below.
                    if (type == BattleType.TrialTowerSingle)
                    {
                        // The team is saved before Clear so the next wave can start with it.
                        var tempTeam = hookBattle.Team;
                        role.Player.RemoveBattle(type);
                        hookBattle.Clear();
                        
                        // The next wave carries on the enemy wave, both team caches, Shape and the
                        // seed, which CheckBattle sends with the query when it is above 0.
                        DData otherdata = new DData(
                            "PvpEnmeyWave",PvpEnmeyWave,
                            "PvpMyMaxWave",PvpMyMaxWave,
                            "PvpMyWave", PvpMyWave,
                            "teamcache",trialTower?.QueryData("teamcache"),
                            "eteamcache",trialTower?.QueryData("eteamcache"),
                            "Shape",Shape,
                            "seed", seed
                        );
                        // Starting with BattleState.None and no bonus makes StartHookBattle run a
                        // fresh battle for the same level instead of settling.
                        await hookBattle.StartHookBattle(BattleState.None,  level, TeamType.TrialTowerSingle, null, 
                            otherdata , tempTeam);

                        return;
                    }
                }   
            }
            else
            {
                // A win moves to the next enemy wave for both modes while the wave is below 11.
                // Example: a win at wave 10 starts wave 11, and a win at wave 11 goes on to
                // settlement.
                if (PvpEnmeyWave < 11)
                {
                    PvpEnmeyWave++;

                    switch (type)
                    {
                        case BattleType.TrialTowerSingle:
                            var tempTeam = hookBattle.Team;
                            role.Player.RemoveBattle(type);
                            // Clear runs before StartHookBattle, so the new wave starts from an
                            // empty entity; RefreshHookBattle then sets BeginTime again only if
                            // Clear resets Level to 0.
                            hookBattle.Clear();
                            
                            DData otherdata = new DData(
                                "PvpEnmeyWave",PvpEnmeyWave,
                                "PvpMyMaxWave",PvpMyMaxWave,
                                "PvpMyWave", PvpMyWave,
                                "teamcache",trialTower?.QueryData("teamcache"),
                                "eteamcache",trialTower?.QueryData("eteamcache"),
                                "Shape",Shape,
                                "seed", seed
                                );
                            await hookBattle.StartHookBattle(BattleState.None,    level, TeamType.TrialTowerSingle, null,
                                otherdata , tempTeam);

                            break;
                        case BattleType.TrialTowerAll:
                            var tempTeam1 = hookBattle.Team;
                            role.Player.RemoveBattle(type);
                            hookBattle.Clear();
                            
                            DData otherdata1 = new DData(
                                "PvpEnmeyWave",PvpEnmeyWave,
                                "PvpMyMaxWave",PvpMyMaxWave,
                                "PvpMyWave", PvpMyWave,
                                "teamcache",trialTower?.QueryData("teamcache"),
                                "eteamcache",trialTower?.QueryData("eteamcache"),
                                "Shape",Shape,
                                "seed", seed
                            );
                            await hookBattle.StartHookBattle(BattleState.None,    level, TeamType.TrialTowerAll, null,
                                otherdata1 , tempTeam1);
                            break;
                    }
             
                    
                    // A chained wave ends this settle call without recording, balancing or
                    // removing anything more than the battle entry removed above.
                    return;
                }								
            }

            bool isSingle = type == BattleType.TrialTowerSingle;

            // Trial tower records pass the level as both the extra value and the level.
            hookBattle.ProcessBattleRecord(isSingle ? "p17" : "p18", isWin, level, level, isSingle ? TeamType.TrialTowerSingle : TeamType.TrialTowerAll, temp);

            // The balance is given the enemy wave reached, and the bonus is taken from its
            // response; a null response leaves bonusData null, and ProcessFinishBattle then
            // exports the bonus itself.
            DData bonusData = (await CMD_TRIAL_TOWER_BALANCE_GAME.BalanceBattle(role.Player, isWin, type, PvpEnmeyWave,  level))?.QueryData("bonus");
            // The trialTower section is kept as the entity's OtherData, so the final wave state
            // stays readable after settlement.
            hookBattle.ProcessFinishBattle(level, isWin,trialTower,bonusData);
                       
            role.Player.AddExtraMessage(ExtMSGID.RefreshHookBattle, type);
            
            role.Player.RemoveBattle(type);
        }

        /// <summary>
        /// 检测挂机战斗类型
        /// </summary>
        /// <returns></returns>
        private static async ETTask<DData> CheckBattle(this HookBattleEns self, BattleType battleType, TeamType teamType)
        {
            //挂机战斗在完成另一个异步突然被强制结束
            if (self.IsFinish)
            {
                return null;
            }

            var player = self.Domain.Player;
            // The team is filled for this battle type before it is sent to the battle query.
            player.FillBattleTeamDb(self.Team, (int)battleType);

            DData otherParams = new DData();
            otherParams.SetData("team", self.Team);
            otherParams.SetBoolean("isHook", true);
            long seed = self.OtherData?.QueryLong("seed") ?? 0;
            if (seed > 0)
            {
                otherParams.SetLong("seed", seed);
            }

            DData battlefills = null;
            int cacheDay = 0;
            switch (battleType)
            {
                case BattleType.Normal:
                    // For Normal and Tower, a positive weak index is sent as cacheDay in
                    // battlefills below; a value of 0 sends no battlefills.
                    cacheDay = player.Role.GetBattleLevelWeakIndex(battleType, self.Level);
                    break;
                case BattleType.Tower:
                    otherParams.SetInt("level",self.Level);
                    cacheDay = player.Role.GetBattleLevelWeakIndex(battleType, self.Level);
                    break;
                case BattleType.RaceTower:
                    // Race and level are split from the packed Level, e.g. 30005 gives race 3 and
                    // level 5.
                    otherParams.SetInt("race", self.Level / 10000);
                    otherParams.SetInt("level", self.Level % 10000);
                    break;
                case BattleType.TrialTowerSingle:                 
                case BattleType.TrialTowerAll:
                    // Both trial tower modes send the wave counters, both team caches and Shape
                    // from OtherData, so a chained wave is queried with the state built in
                    // DoTrialTowerBattle.
                    otherParams.SetInt("PvpEnmeyWave",self.OtherData.QueryInt("PvpEnmeyWave"));
                    otherParams.SetInt("PvpMyMaxWave", self.OtherData.QueryInt("PvpMyMaxWave"));
                    otherParams.SetInt("PvpMyWave",  self.OtherData.QueryInt("PvpMyWave"));

                    otherParams.Set("teamcache", self.OtherData.QueryData("teamcache"));
                    otherParams.Set("eteamcache",self.OtherData.QueryData("eteamcache"));
                    otherParams.Set("Shape", self.OtherData.QueryInt("Shape"));
                    
                    break;
            }
            
            if (cacheDay > 0)
            {
                battlefills = new DData("cacheDay", cacheDay);
                otherParams.SetData("battlefills", battlefills);
            }
            var tacticsList = BattleHelper.GetTacticsList(player.Profile);
            otherParams.Set("tacticList", tacticsList);
            
            //防止数据库更改
            DData temp = await BattleHelper.QueryBattle(battleType, player, otherParams, BattleCheckKind.Battle);
            // A failed query is treated like an ended battle: null, and the caller settles
            // nothing.
            if (ErrType.IsSuccess(temp) == false)
            {
                return null;
            }
            
            //挂机战斗在完成另一个异步突然被强制结束
            if (self.IsFinish)
            {
                return null; 
            }

            return temp;
        }

        /// <summary>
        /// 处理提交战斗记录
        /// </summary>
        /// <param name="isWin"></param>
        private static void ProcessBattleRecord(this HookBattleEns self, string recordType, bool isWin, int extValue, int level, TeamType teamType, DData temp)
        {
            if (self == null)
            {
                Log.Error($"xxxxxxxx:HookBattleEns is null");
                return;
            }

            if (self.Domain == null)
            {
                Log.Error($"xxxxxxxx:Role is null");
                return;
            }

            DData logDb = temp?.QueryData("logDb");

            var team = self.Domain.GetTeam(teamType);
            
            if (isWin)
            {
                // The power saved in the battle log is preferred; if it is missing or not
                // positive, the team's current power is used.
                long curPower = logDb.QueryData("team")?.QueryData("team")?.QueryLong("Power") ?? default;
                if (curPower <= 0)
                {
                    curPower = team.Power;
                }
                // The ranking record is written only on a win, and race tower writes none here.
                switch (self.Type.AsBattleType())
                {
                    case BattleType.Normal:
                        BattleRecordSystem.RecordNormal(SingleComponent<BattleRecordComponent>.Instance,
                            self.Domain.Player, extValue, level, logDb, curPower);
                        break;
                    case BattleType.Tower:
                        BattleRecordSystem.RecordTower(SingleComponent<BattleRecordComponent>.Instance,
                            self.Domain.Player, level, logDb, curPower);
                        break;
                    case BattleType.RaceTower:
                        //在修炼之地大厅显示|排序，种族弑战只做战斗纪录
                        break;
                    case BattleType.TrialTowerSingle:
                    case BattleType.TrialTowerAll:
                        BattleRecordSystem.RecordTrialTowerTower(SingleComponent<BattleRecordComponent>.Instance,
                            self.Domain.Player, level, logDb, curPower, self.Type.AsBattleType());
                        break;
                }
            }

            // The log record is written for wins and losses alike. Only Normal passes the extra
            // value, and race tower writes no log record here.
            switch (self.Type.AsBattleType())
            {
                case BattleType.Normal:
                    LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, recordType, self.Domain.Guid, extValue, level, isWin, logDb.ToRedisX());
                    break;
                case BattleType.Tower:
                    LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, recordType, self.Domain.Guid, level, isWin, logDb.ToRedisX());
                    break;
                case BattleType.TrialTowerAll:
                case BattleType.TrialTowerSingle:
                    LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, recordType, self.Domain.Guid, level, isWin, logDb.ToRedisX());
                    break;
            }
        }
        
        /// <summary>
        /// 一局结束
        /// </summary>
        /// <returns></returns>
        private static void ProcessFinishBattle(this HookBattleEns self, int battleLv, bool isWin, DData otherData = null, DData setBonus = null)
        {
            // The bonus exported from the role is used unless the caller passes a bonus, as trial
            // tower does with the balance result.
            DData bonus = self.Domain.ExportBonus();
            if (setBonus != null)
            {
                bonus = setBonus;
            }

            // Passing the settled level and data through RefreshHookBattle keeps BeginTime unless
            // Level was 0.
            self.RefreshHookBattle(battleLv, bonus, otherData);
            // Storing WinOver or LoseOver makes a later StartHookBattle with this state mark the
            // entity finished instead of running again.
            self.State = isWin ? BattleState.WinOver.AsInt() : BattleState.LoseOver.AsInt();
            self.Flag = HookBattleState.Finish.AsInt();
        }

        public static bool IsWin(this HookBattleEns self)
        {
            // Only WinOver counts as a win; 99 or any other state is reported as not won.
            return self.State == BattleState.WinOver.AsInt();
        }
    }
}
