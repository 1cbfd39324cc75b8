/*
 * Starts a regular lode challenge. It checks that the lode exists, that the requested level equals
 * its current level and that CheckChallenge passes, then registers a new battle seed for
 * CMD_LODE_BALANCE and CMD_LODE_JUMP to verify.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_CHALLENGE : RoleCommand
{
  public override ushort GetMsgID() => 6013;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    int id = args.QueryInt("id");
    int requestLv = args.QueryInt("level");
    LodeEns lodeEns = role.Lodes.Get(id);
    if (lodeEns == null)
      return ResponseUtil.CommonError("Data_Error");
    if (lodeEns.Level != requestLv)
      return ResponseUtil.CommonError("Data_Error");
    string teamType;
    if (!LodeEnsExtension.CheckChallenge(lodeEns, out teamType))
      return ResponseUtil.CommonError("Data_Error");
    long seed = IdGenerater.GenerateId();
    PlayerExtension.AddBattle(role.Player, BattleType.Lode, seed, TeamType.Main, true);
    return new DData()
    {
      ["seed"] = (object) seed
    };
  }
}
