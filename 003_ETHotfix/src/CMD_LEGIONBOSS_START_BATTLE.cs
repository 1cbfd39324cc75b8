/*
 * Runs and settles a legion boss battle in one request. ProcessCommand checks membership, loads
 * the legion, requires the requested difficulty to match the boss's current one, and checks the
 * remaining attempts and boss hp. BalanceBattle then counts the attempt, runs the battle query and
 * passes the checked damage to LegionSystem for settlement.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGIONBOSS_START_BATTLE : LegionCommand
    {
        public override ushort GetMsgID() => 6700;

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("");
            }
            
            var legion = await LegionSystem.GetZoneLegionAsync(LegionComponent.Instance, role.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_LoadFailed");
            }
            
            var difficulty = args.QueryInt("id", 0);
            if (difficulty != legion.Boss.Difficulty)
            {
                return ResponseUtil.CommonError("Legion_Boss_Finish");
            }
            // Attempts allowed are 2 plus bought ones; with 1 bought, LegionBossTimes 3 is
            // refused.
            if (role.Legion.LegionBossTimes >= 2 + role.Legion.LegionBossBuyTimes)
            {
                return ResponseUtil.CommonError("Legion_Boss_No_Times");
            }
            var config = LegionBossConfigCategory.Instance.GetConfig(difficulty);
            // The boss is finished once BossHp reaches config.Hp; the hp reported later is
            // config.Hp - BossHp, for example 1000 - 300 = 700.
            if (legion.Boss.BossHp >= config.Hp)
            {
                return ResponseUtil.CommonError("Legion_Boss_Finish");
            }
            return await BalanceBattle(role, legion, config, difficulty, args);
        }

        public static async ETTask<DData> BalanceBattle(Role role, Legion legion, LegionBossConfig config, int difficulty, DData args)
        {
            var beforeBossHp = config.Hp - legion.Boss.BossHp;
            // The attempt is counted before the battle query, so it stays used even when the query
            // returns an error below.
            role.Legion.LegionBossTimes += 1;
            var seed = IdGenerater.GenerateId();
            role.Player.AddBattle(BattleType.LegionBoss, seed, TeamType.Player2);
            TA.LogLegionBossBegin(role, difficulty);
            var battleType = BattleType.LegionBoss;
            var logDb = await BattleHelper.QueryBattle(battleType, role.Player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(logDb))
            {
                return logDb;
            }

            // A missing nested logDb or checkDamage value counts as 0 damage.
            var checkDamage = logDb.QueryData("logDb")?.QueryLong("checkDamage", 0) ?? 0;
            role.Player.RemoveBattle(battleType);
            // The settlement result is then extended with the seed, the pre-battle hp, the
            // difficulty and the battle's resultDb.
            var data = await LegionSystem.CMD_LEGIONBOSS_BALANCE_GAME(LegionComponent.Instance, role, difficulty, checkDamage);
            data.Set("seed", seed);
            data.Set("hp", beforeBossHp);
            data.Set("diff", difficulty);
            data.Set("resultDb", logDb.QueryData("resultDb"));
            return data;
        }
    }
}
