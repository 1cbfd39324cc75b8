/*
 * Runs a jump battle for a regular lode. It requires unlock 121, a lode whose level matches the
 * request, and the seed that CMD_LODE_CHALLENGE registered.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_JUMP : RoleCommand
{
  public override ushort GetMsgID() => 6021;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    if (!RoleExtension.IsUnlock(role, 121))
      return ResponseUtil.CommonError("Data_Error");
    int id = args.QueryInt("id");
    LodeEns lodeEns = role.Lodes.Get(id);
    if (lodeEns == null)
      return ResponseUtil.CommonError("Battle_NotMatch");
    int requestLv = args.QueryInt("level");
    if (lodeEns.Level != requestLv)
      return ResponseUtil.CommonError("Battle_NotMatch");
    long seed = args.QueryLong("seed");
    BattleType convertBattleType = BattleType.Lode;
    if (seed != PlayerExtension.GetBattleSeed(role.Player, convertBattleType))
      return ResponseUtil.CommonError("Battle_NotMatch");
    DData response = new DData();
    // A non-null return from StartJumpBattle replaces the response it was given to fill.
    DData jumpResponse = await BattleHelper.StartJumpBattle(convertBattleType, role.Player, args, response);
    if (jumpResponse != null)
      return jumpResponse;
    return response;
  }
}
