/*
 * Settles a lode boss battle. It checks the boss config, that the boss state allows a fight and
 * that a battle was started, then verifies the claimed result the same way regular lode settling
 * does. A win grants the config bonus and advances the boss state: from 1 to 2 with a new
 * deadline, or from 2 to 3 with the boss level raised. A loss updates the battle level cache
 * instead.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix;

public class CMD_LODE_BALANCE_BOSS : RoleCommand
{
  public override ushort GetMsgID() => 6019;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    bool isWin = args.QueryBoolean("isWin");
    args.QueryInt("level");
    int id = args.QueryInt("id");
    LodeBossConfig lodeBossConfig = LodeBossConfigCategory.Instance.Get(id);
    BattleType battleType = BattleType.LodeBoss;
    if (lodeBossConfig == null)
      return PlayerExtension.CommonError(role.Player, battleType, "Data_Error");
    // States 0 and 3 are refused here, just as they are in CMD_LODE_BATTLE_BOSS.
    if (role.Profile.LodeBossType == 0 || role.Profile.LodeBossType == 3)
      return PlayerExtension.CommonError(role.Player, battleType, "Data_Error");
    if (PlayerExtension.GetBattleSeed(role.Player, battleType) == 0L)
      return PlayerExtension.CommonError(role.Player, battleType, "Battle_NotMatch");
    // With isJump set, the stored jump result is used; otherwise the battle is queried
    // automatically.
    DData db = args.QueryBoolean("isJump") ? PlayerExtension.GetBattleDb(role.Player, BattleType.LodeBoss) : (DData) null;
    if (db == null)
    {
      db = await BattleHelper.QueryBattleAuto(battleType, role.Player, args);
      if (db != null && !ErrType.IsSuccess(db))
        return PlayerExtension.CommonError(role.Player, battleType, db);
    }
    if (db != null && db.QueryBoolean("iswin") != isWin)
      return PlayerExtension.CommonError(role.Player, battleType, "Battle_NotMatch");
    // The battle is removed only once every check above has passed.
    PlayerExtension.RemoveBattle(role.Player, BattleType.LodeBoss);
    if (isWin)
    {
      List<BonusInfo> bonusInfos = lodeBossConfig.GetBonusInfos();
      RoleExtension.GiveBonus(role, (IList<BonusInfo>) bonusInfos, "矿脉挑战");
      if (role.Profile.LodeBossType == 1)
      {
        role.Profile.LodeBossType = 2;
        // CMD_LODE_BATTLE_BOSS, CMD_LODE_BOSS_OVER and CMD_LODE_BOSS_INIT compare this deadline
        // against Now to end state 2.
        role.Profile.LodeBossTime = DateMgr.Game.Now + 21600;
        RoleExtension.AddTaskRecord(role, 1077, 1);
        // The log uses the config looked up for the current boss level, which is separate from the
        // id that was just fought.
        LodeBossConfig config = LodeBossConfigCategory.Instance.GetConfig(role.Profile.LodeBossLevel, 1);
        TA.LogMineBoss(role, 0, config.Id, config.Level, false);
      }
      else if (role.Profile.LodeBossType == 2)
      {
        role.Profile.LodeBossType = 3;
        ++role.Profile.LodeBossLevel;
        RoleExtension.AddTaskRecord(role, 1077, 1);
      }
      PlayerExtension.AddGlobalAttrRecord(role.Player, GlobalAttrRequire.PassLodeBoss, 1, (System.Action) null);
    }
    else
      RoleExtension.UpdateBattleLevelCache(role, 20, false);
    DData result = new DData();
    DData bonus = RoleExtension.ExportBonus(role);
    result.Set("bonus", (object) bonus);
    result.Set("isWin", (object) isWin);
    TA.LogMineBoss(role, 2, id, lodeBossConfig.Level, isWin);
    return result;
  }
}
