/*
 * Drives idle ("hook") battles stored per battle type in player.HookBattles, and moves them into
 * or out of the player's regular battle list. One command starts a hook battle with a fresh seed
 * after level and daily checks, then runs it in the background. Another restarts it, reusing the
 * current battle seed and the kept team. Ending an unfinished hook battle turns it into a regular
 * battle with the same seed and keeps it marked cancelled, while the clear commands reset it; one
 * of them also re-registers a trial-tower battle with client check data.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_HOOK_ADDBATTLE : RoleCommand
    {
        public override ushort GetMsgID() { return 5004; }
        /// <summary>
        /// Restarts the hook battle of type b using the seed of the player's current battle of that
        /// type and the begin time supplied by the client.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int time = args.QueryInt(CommandArgType.time);
            int b = args.QueryInt(CommandArgType.battleType);
            HookBattleEns hookBattle = player.HookBattles.TryGet(b);
            // The team is read before Clear and put back afterwards if it has entries.
            DData teamData = hookBattle.Team;
            long battleSeed = player.GetBattleSeed((BattleType)b);
            DData args2 = new DData();
            args2.Set(CommandArgType.seed, battleSeed);
            hookBattle.Clear();
            hookBattle.Flag = 1;
            BattleType battleType = (BattleType)b;
            switch (battleType)
            {
                case BattleType.Normal:
                    {
                        // Normal battles use the total level count for the current chapter and
                        // level; Tower uses the tower floor.
                        int battleId = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(player.Profile.BattleChapter, player.Profile.BattleLevel, true);
                        await hookBattle.StartHookBattle(BattleState.None, battleId, TeamType.Main, DData.Empty, args2);
                        break;
                    }
                case BattleType.Tower:
                    {
                        int battleId = player.Profile.TowerLevel;
                        await hookBattle.StartHookBattle(BattleState.None, battleId, TeamType.Main, DData.Empty, args2);
                        break;
                    }
                case BattleType.TrialTowerSingle:
                case BattleType.TrialTowerAll:
                    {
                        // Trial-tower restarts take the level, wave values, team caches and Shape
                        // from the client args.
                        int battleId = args.QueryInt("level");

                        args2.Set("PvpEnmeyWave", args.QueryInt("PvpEnmeyWave"));
                        args2.Set("PvpMyMaxWave", args.QueryInt("PvpMyMaxWave"));
                        args2.Set("PvpMyWave", args.QueryInt("PvpMyWave"));
                        args2.Set("teamcache", args.QueryData("teamcache"));
                        args2.Set("eteamcache", args.QueryData("eteamcache"));
                        args2.Set("Shape", args.QueryInt("Shape"));

                        // A b of 33 selects the single trial-tower team; any other trial-tower
                        // value selects the all-units team.
                        await hookBattle.StartHookBattle(BattleState.None, battleId, b == 33 ? TeamType.TrialTowerSingle : TeamType.TrialTowerAll, DData.Empty, args2);
                        break;
                    }
            }

            if (teamData?.Count > 0)
            {
                hookBattle.Team = teamData;
            }
            hookBattle.BeginTime = time;
            return await ResponseUtil.SuccessTask();
        }
    }
    public class CMD_HOOK_BATTLE : RoleCommand
    {
        public override ushort GetMsgID() { return 5005; }
        /// <summary>
        /// Starts a hook battle from scratch. CheckBattle runs first; then the entry is cleared,
        /// stamped with server time and a new seed in OtherData, given a level for its type, and
        /// handed to ContinueHookBattle.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int race = args.QueryInt(CommandArgType.race);
            int b = args.QueryInt(CommandArgType.battleType);
            HookBattleEns hookBattle = player.HookBattles.Get(b);
            if (hookBattle == null)
                return ResponseUtil.CommonError(ErrCode.Data_Error);

            var error  = CheckBattle(player, race, b);
            if (error != null)
                return error;

            hookBattle.Clear();
            hookBattle.Flag = 1;
            hookBattle.State = (int)BattleState.None;
            hookBattle.BeginTime = DateMgr.Game.Now;
            DData otherData = new DData();
            otherData.Add(CommandArgType.seed, (object)IdGenerater.GenerateId());
            switch ((BattleType)hookBattle.Type)
            {
                case BattleType.Normal:
                    hookBattle.Level = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(player.Profile.BattleChapter, player.Profile.BattleLevel, true);
                    break;
                case BattleType.Tower:
                    hookBattle.Level = player.Profile.TowerLevel;
                    break;
                case BattleType.RaceTower:
                    {
                        if (player.Role.GetRaceTowerLeftTimes(race) <= 0)
                            return ResponseUtil.CommonError(ErrCode.RaceTower_Floor);

                        // The level packs the race and the next floor; for example, race 2 with a
                        // record of 5 gives 2 * 10000 + 6 = 20006.
                        hookBattle.Level = race * 10000 + (player.GetRecord(RecordKey.RaceTower, race) + 1);
                        // Stores the start of today as the race-tower time.
                        player.Role.SerProfile.RaceTowerTime = DateMgr.Game.GetDayStartTime();
                        break;
                    }
                case BattleType.TrialTowerSingle:
                case BattleType.TrialTowerAll:
                    {
                        bool isSingle = (int)BattleType.TrialTowerSingle == hookBattle.Type;
                        // Type 0 days allow only the single mode and type 1 days only the all
                        // mode. A set daily bit 0 for the mode also rejects the request.
                        if (TrialTowerExtension.GetTodayType() != (isSingle ? 0 : 1)
                            || player.TrialTowerInfo.CheckDailyBit(isSingle, 0))
                        {
                            return ResponseUtil.CommonError(ErrCode.TrialTower_DailyChange);
                        }
                        if (isSingle)
                        {
                            // The single mode needs a team with at least one guard and a unit in
                            // the guard slot.
                            var singleTeam = player.GetTeam(TeamType.TrialTowerSingle);
                            if (singleTeam == null || singleTeam.GetGuardCount() <= 0)
                            {
                                return ResponseUtil.CommonError(ErrCode.Battle_NotMatch);
                            }
                            if(singleTeam.GetUnit(UnitSlotConfig.Guard) == null)
                            {
                                return ResponseUtil.CommonError(ErrCode.Battle_NotMatch);
                            }
                        }
                        hookBattle.Level = player.TrialTowerInfo.GetStorey(isSingle);
                        // A fresh trial-tower run starts with zeroed waves and empty team caches.
                        // Shape comes from the main team, and in single mode PvpMyMaxWave comes
                        // from the single team.
                        otherData.Add("PvpEnmeyWave", 0);
                        otherData.Add("PvpMyWave", 0);
                        otherData.Add("teamcache", null);
                        otherData.Add("eteamcache", null);
                        otherData.Add("Shape", player.GetTeamDb(TeamType.Main).QueryData(CommandArgType.team).QueryInt("Shape"));
                        if (isSingle)
                        {
                            DData singleTeam = player.GetTeamDb(TeamType.TrialTowerSingle);
                            otherData.Add("PvpMyMaxWave", TrialTowerExtension.GetTrialTowerSinglePlayerWave(singleTeam));
                        }
                        else
                            otherData.Add("PvpMyMaxWave", 0);
                        break;
                    }
            }
            hookBattle.OtherData = otherData;
            // FightSpeed indexes GameTimeScale to get the run speed.
            float timeScale = CommonConfig.GameTimeScale[player.Role.Profile.FightSpeed];
            // The run is started without waiting, so the reply is sent while the run continues.
            hookBattle.ContinueHookBattle(timeScale, false, null).Coroutine();
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Returns an error reply or null. Normal checks the chapter's player-level limit,
        /// RaceTower checks the remaining tries, and other types pass.
        /// </summary>
        DData CheckBattle(Player player, int race, int battleType)
        {
            switch ((BattleType)battleType)
            {
                case BattleType.Normal:
                    {
                        int limitLevel = SingleComponent<LevelHelper>.Instance.GetLimitLevel(player.Role.Profile.BattleChapter, player.Role.Profile.BattleLevel);
                        if (limitLevel > player.Level)
                            return ResponseUtil.CommonError(ErrCode.Castle_LevelLimit, limitLevel.ToString());
                        break;
                    }
                case BattleType.RaceTower:
                    {
                        if (player.Role.GetRaceTowerLeftTimes(race) <= 0)
                            return ResponseUtil.CommonError(ErrCode.RaceTower_Floor);
                        break;
                    }
            }
            return null;
        }
    }
    public class CMD_HOOK_ENDBATTLE : RoleCommand
    {
        public override ushort GetMsgID() { return 5006; }
        /// <summary>
        /// An unfinished hook battle becomes a regular battle with the same seed and team, so the
        /// client can play it out. A finished one only yields "finished".
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int b = args.QueryInt(CommandArgType.battleType);
            HookBattleEns hookBattle = player.HookBattles.Get(b);
            if (hookBattle == null)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            if (hookBattle.OtherData == null)
                hookBattle.OtherData = new DData();
            long seed = 0;
            if (!hookBattle.IsFinish)
            {
                DData value = hookBattle.Team;
                DData otherDdata = hookBattle.OtherData;
                // The seed saved at start is reused; a missing or non-positive one is replaced by
                // a new id.
                seed = otherDdata.QueryLong("seed");
                if (seed <= 0)
                    seed = IdGenerater.GenerateId();
                // Types outside these four get no regular battle but are still reset below.
                switch ((BattleType)b)
                {
                    case BattleType.Normal:
                        player.AddBattle(BattleType.Normal, seed, TeamType.Main, true, value);
                        break;
                    case BattleType.Tower:
                        player.AddBattle(BattleType.Tower, seed, TeamType.Main, true, value);
                        break;
                    case BattleType.TrialTowerSingle:
                        player.AddBattle(BattleType.TrialTowerSingle, seed, TeamType.TrialTowerSingle, true, value);
                        break;
                    case BattleType.TrialTowerAll:
                        player.AddBattle(BattleType.TrialTowerAll, seed, TeamType.TrialTowerAll, true, value);
                        break;
                }
                // BeginTime is read before Clear and restored as EndTime. The team and OtherData,
                // now flagged cancel, are put back along with the client's level.
                int beginTime = hookBattle.BeginTime;
                hookBattle.Clear();
                otherDdata.SetBoolean(CommandArgType.cancel, true);
                int level = args.QueryInt("level");
                hookBattle.Team = value;
                hookBattle.OtherData = otherDdata;
                hookBattle.Level = level;
                hookBattle.Flag = 1;
                hookBattle.EndTime = beginTime;
                return new DData("seed", seed);
            }
            return new DData("finished", true);
        }
    }
    public class CMD_HOOK_CLAERBATTLE : RoleCommand
    {
        public override ushort GetMsgID() { return 5007; }
        /// <summary>
        /// Resets the hook battle of type b without touching the regular battle list.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int b = args.QueryInt(CommandArgType.battleType);
            HookBattleEns hookBattle = player.HookBattles.Get(b);
            if (hookBattle == null)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            hookBattle.Clear();
            return await ResponseUtil.SuccessTask();
        }
    }
    public class CMD_HOOK_CLEARBATTLE_SAVEDATA : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 5011;
        }

        /// <inheritdoc />
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Replaces the regular battle of type b with a fresh copy that uses the same team and
            // seed. For trial-tower types, the client's TrialTowerCheckData is attached as inherit
            // data.
            int b = args.QueryInt(CommandArgType.battleType);
            BattleType battleType1 = (BattleType)b;
            // Team and seed are read before RemoveBattle. Other types are only removed, and a null
            // team returns Data_Error after the removal.
            DData data = player.GetBattleTeam(battleType1);
            long seed = player.GetBattleSeed(battleType1);

            player.RemoveBattle(battleType1);
            if (data != null)
            {
                switch (battleType1)
                {
                    case BattleType.TrialTowerSingle:
                        player.AddBattle(battleType1, seed, TeamType.TrialTowerSingle, true, data);
                        player.AddBattleInherit(battleType1, args.QueryData("TrialTowerCheckData"));
                        break;
                    case BattleType.TrialTowerAll:
                        player.AddBattle(battleType1, seed, TeamType.TrialTowerAll, true, data);
                        player.AddBattleInherit(battleType1, args.QueryData("TrialTowerCheckData"));
                        break;
                }
            }
            else
            {
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            }

            // The hook battle of the same type, if it exists, is cleared last.
            var behook = player.HookBattles.Get(b);
            behook?.Clear();
            return await ResponseUtil.SuccessTask();
        }
    }
}
