/*
 * Settles a regular lode challenge. It checks that the lode exists, that the level matches and
 * that a battle was started. It then compares the claimed result with a stored jump result or an
 * automatically run battle. On a win it advances the lode level, grants that level's bonus and
 * raises the best-level record.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix;

public class CMD_LODE_BALANCE : RoleCommand
{
  public override ushort GetMsgID() => 6014;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    int id = args.QueryInt("id");
    bool isWin = args.QueryBoolean("isWin");
    int level = args.QueryInt("level");
    BattleType battleType = BattleType.Lode;
    LodeEns lodeEns = role.Lodes.Get(id);
    if (lodeEns == null)
      return PlayerExtension.CommonError(role.Player, battleType, "Data_Error");
    if (level != lodeEns.Level)
    {
      Log.Error($"矿脉挑战战斗关卡不匹配：{level}-----{lodeEns.Level}");
      return PlayerExtension.CommonError(role.Player, battleType, "Battle_NotMatch");
    }
    // A zero seed means no lode battle was registered, for example by CMD_LODE_CHALLENGE through
    // AddBattle.
    if (PlayerExtension.GetBattleSeed(role.Player, battleType) == 0L)
      return PlayerExtension.CommonError(role.Player, battleType, "Battle_NotMatch");
    // When isJump is set, the result stored by a jump battle is reused. If isJump is not set, or
    // nothing is stored, the battle is queried automatically.
    DData db = args.QueryBoolean("isJump") ? PlayerExtension.GetBattleDb(role.Player, BattleType.Lode) : (DData) null;
    if (db == null)
    {
      db = await BattleHelper.QueryBattleAuto(battleType, role.Player, args);
      if (db != null && !ErrType.IsSuccess(db))
        return PlayerExtension.CommonError(role.Player, battleType, db);
    }
    // The client's isWin must agree with the verified result, or the settle is rejected.
    if (db != null && db.QueryBoolean("iswin") != isWin)
      return PlayerExtension.CommonError(role.Player, battleType, "Battle_NotMatch");
    // The battle is removed only after every check has passed, so any error return above leaves it
    // registered.
    PlayerExtension.RemoveBattle(role.Player, BattleType.Lode);
    if (isWin)
    {
      // The level is raised before the config lookup, so the bonus comes from the new level. For
      // example, winning at level 4 pays level 5's bonus.
      ++lodeEns.Level;
      List<BonusInfo> bonusInfos = LodeEnsExtension.GetLodeConfig(lodeEns, lodeEns.Level).GetBonusInfos();
      RoleExtension.GiveBonus(role, (IList<BonusInfo>) bonusInfos, "矿脉挑战");
      if (RoleExtension.GetRecord(role, 1043) < lodeEns.Level)
        RoleExtension.SetRecord(role, 1043, lodeEns.Level, (System.Action) null);
    }
    DData result = new DData();
    DData bonus = RoleExtension.ExportBonus(role);
    result.Set("bonus", (object) bonus);
    result.Set("isWin", (object) isWin);
    TA.LogMineChallenge(role, lodeEns, isWin, level);
    return result;
  }
}
