/*
 * Starts a trial tower battle. The mode must match today's type, and the level must match the
 * player's current storey for that mode. A new seed is stored with a battle of the matching type
 * and team, and that seed is returned.
 */
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_TOWER_START_BATTLE)]
	public class CMD_TRIAL_TOWER_START_BATTLE:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_TOWER_START_BATTLE; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int level = args.QueryInt("level");
            bool isSurvive = args.QueryBoolean("s");
            // Survive mode is allowed only when today's type is 0; the other mode needs type 1.
            if(TrialTowerExtension.GetTodayType() != (isSurvive ? 0 : 1))
            {
                return ResponseUtil.CommonError(ErrorCode.TrialTower_DailyChange);
            }
            // The requested level must equal the stored storey for that mode.
            if(TrialTowerExtension.GetStorey(player.TrialTowerInfo, isSurvive) != level)
            {
                return ResponseUtil.CommonError(ErrorCode.Battle_NotMatch);
            }
            long seed = IdGenerater.GenerateId();
            BattleType type = isSurvive ? BattleType.TrialTowerSingle : BattleType.TrialTowerAll;
            player.AddBattle(type, seed, isSurvive ? TeamType.TrialTower : TeamType.TrialTowerDeath, true);
            // Any hook battles saved for this battle type are cleared, if present.
            player.HookBattles.Get((int)type)?.Clear();
            return new DData("seed", seed);
        }
    }
}
