/*
 * Collects one reward from a lode. Free collections are used first; once the free limit is
 * reached, each collection costs diamonds and counts toward the pay limit. The lode then grants
 * one bonus, and the action feeds surprise bonuses, records, daily and theme task progress, and
 * logging.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_RECEIVE : RoleCommand
{
  public override ushort GetMsgID() => 6011;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    int id = args.QueryInt("id");
    LodeEns lodeEns = role.Lodes.Get(id);
    if (lodeEns == null)
      return ResponseUtil.CommonError("Data_Error");
    LodesConfig lodeConfig = LodesConfigCategory.Instance.Get(id);
    // For example, a free limit of 2 with FreeReceiveCount at 2 makes this a paid collection.
    if (lodeEns.FreeReceiveCount >= LodeEnsExtension.GetLodeFreeCount(role.Player, lodeConfig.Free))
    {
      int lodePayCount = RoleExtension.GetLodePayCount(role, lodeConfig);
      if (lodeEns.PayReceiveCount >= lodePayCount)
        return ResponseUtil.CommonError("Lode_Challage_AmountEmpty");
      // Diamonds are checked before they are spent, so a failed check leaves both the counts and
      // the balance unchanged.
      if (!RoleExtension.CheckDiamond(role, LodeEnsExtension.GetPayCost(lodeEns)))
        return ResponseUtil.CommonError("NotEnough_Diamond");
      RoleExtension.UseDiamond(role, LodeEnsExtension.GetPayCost(lodeEns), "矿脉领取");
      ++lodeEns.PayReceiveCount;
    }
    else
      ++lodeEns.FreeReceiveCount;
    LodeEnsExtension.ReceiveBonus(lodeEns, 1, 0);
    ThemeComponentSystem.TryGiveSurpriseBonus(SingleComponent<ThemeComponent>.Instance, role, 1, 1, "矿脉领取", 116);
    ThemeComponentSystem.TryGiveSurpriseBonus(SingleComponent<ThemeComponent>.Instance, role, 1, 1, "矿脉领取", 139);
    RoleExtension.AddRecord(role, 1044, 1, (System.Action) null);
    RoleExtension.AddDailyTaskProg(role, 16, 1);
    ThemeExtension.AddThemeProg(role, 13, 1, 0);
    ThemeComponentSystem.AddTaskProg(SingleComponent<ThemeComponent>.Instance, role, 81, 1, 0);
    TA.LogMineCollect(role, lodeEns);
    return await ResponseUtil.SuccessTask();
  }
}
