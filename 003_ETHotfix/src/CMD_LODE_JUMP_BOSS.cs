/*
 * Runs a jump battle for the lode boss. It checks unlock 121, a known boss id, and that the seed
 * matches the one from CMD_LODE_BATTLE_BOSS; unlike CMD_LODE_JUMP, it has no level check.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_JUMP_BOSS : RoleCommand
{
  public override ushort GetMsgID() => 6022;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    if (!RoleExtension.IsUnlock(role, 121))
      return ResponseUtil.CommonError("Data_Error");
    int id = args.QueryInt("id");
    if (LodeBossConfigCategory.Instance.Get(id) == null)
      return ResponseUtil.CommonError("Battle_NotMatch");
    long seed = args.QueryLong("seed");
    BattleType convertBattleType = BattleType.LodeBoss;
    if (seed != PlayerExtension.GetBattleSeed(role.Player, convertBattleType))
      return ResponseUtil.CommonError("Battle_NotMatch");
    DData response = new DData();
    // A non-null result replaces the filled response.
    DData jumpResponse = await BattleHelper.StartJumpBattle(convertBattleType, role.Player, args, response);
    if (jumpResponse != null)
      return jumpResponse;
    return response;
  }
}
