/*
 * Starts a lode boss battle. It refuses unknown ids and states that cannot be fought, registers a
 * new seed for the main team, attaches an appearance hint, and returns the seed that settling and
 * jumping check later.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_BATTLE_BOSS : RoleCommand
{
    public override ushort GetMsgID() => 6018;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        int id = args.QueryInt("id");
        LodeBossConfig lodeBossConfig = LodeBossConfigCategory.Instance.Get(id);
        if (lodeBossConfig == null)
            return ResponseUtil.CommonError("Data_Error");
        if (role.Profile.LodeBossType == 0 || role.Profile.LodeBossType == 3)
            return ResponseUtil.CommonError("Data_Error");
        // State 2 can be fought only before LodeBossTime; once Now reaches it, the request fails.
        if (role.Profile.LodeBossType == 2 && role.Profile.LodeBossTime - DateMgr.Game.Now <= 0)
            return ResponseUtil.CommonError("Data_Error");
        // State 1 cannot be fought at hour 24 or before hour 7, the same window in which
        // CMD_LODE_BOSS_INIT resets it to 0.
        if (role.Profile.LodeBossType == 1 && (DateMgr.Game.GetHourOfDay() == 24 || DateMgr.Game.GetHourOfDay() < 7))
            return ResponseUtil.CommonError("Data_Error");
        BattleType battleType = BattleType.LodeBoss;
        long seed = IdGenerater.GenerateId();
        PlayerExtension.AddBattle(role.Player, battleType, seed, TeamType.Main, true);
        DData apperance = (DData) null;
        int levelWeakIndex = RoleExtension.GetBattleLevelWeakIndex(role, battleType, role.Profile.LodeBossLevel);
        // Only a positive weak index is sent, as cacheDay; otherwise the appearance is left null.
        if (levelWeakIndex > 0)
            apperance = new DData("cacheDay", (object) levelWeakIndex);
        PlayerExtension.AddBattleFills(role.Player, battleType, apperance);
        TA.LogMineBoss(role, 1, id, lodeBossConfig.Level, false);
        return new DData()
        {
            ["seed"] = (object) seed
        };
    }
}
