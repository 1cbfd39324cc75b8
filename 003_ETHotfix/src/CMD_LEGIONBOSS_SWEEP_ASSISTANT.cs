/*
 * Handles the legion boss sweep for a role that has joined a legion. It loads the legion, refuses
 * when no attempts remain or the boss is already finished, and then runs either a full balance
 * battle or a sweep.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONBOSS_SWEEP_ASSISTANT : LegionCommand
{
    public override ushort GetMsgID() => 6706;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        if (!role.Legion.IsJoin)
            return ResponseUtil.CommonError();

        Legion legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
        if (legion == null)
            return ResponseUtil.CommonError("Legion_LoadFailed");

        int boss_Id = legion.Boss.Difficulty;
        // The boss difficulty is put into args before any check, so both the balance path and the
        // sweep path receive it.
        args.Add("id", boss_Id);
        // A role gets two base attempts plus the ones it bought. For example, with 1 bought a role
        // is allowed 3, so a LegionBossTimes of 3 is refused.
        if (role.Legion.LegionBossTimes >= 2 + role.Legion.LegionBossBuyTimes)
            return ResponseUtil.CommonError("Legion_Boss_No_Times");

        LegionBossConfig config = LegionBossConfigCategory.Instance.GetConfig(boss_Id);
        if (legion.Boss.BossHp >= config.Hp)
            return ResponseUtil.CommonError("Legion_Boss_Finish");
        // A sweep needs damage recorded at the current difficulty. If there is none, a real battle
        // is balanced instead.
        if (role.Legion.LegionBossDamage == 0L || role.Legion.LegionBossDifficulty != boss_Id)
            return await CMD_LEGIONBOSS_START_BATTLE.BalanceBattle(role, legion, config, boss_Id, args);

        return await LegionSystem.CMD_LEGIONBOSS_SWEEP(SingleComponent<LegionComponent>.Instance, role, args);
    }
}
