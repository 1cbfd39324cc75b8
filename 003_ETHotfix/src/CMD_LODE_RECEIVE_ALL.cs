/*
 * Collects several rewards from each lode in one request, taking the count for each lode from the
 * argument keyed by its ID. Free collections are used before paid ones, and both are capped by
 * what remains. The reply lists how many were collected for each lode index, together with the
 * exported bonus.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix;

public class CMD_LODE_RECEIVE_ALL : RoleCommand
{
  public override ushort GetMsgID() => 6012;

  public override async ETTask<DData> ProcessCommand(
    Role role,
    DData args)
  {
    DData response = new DData();
    DData lodes = new DData();
    List<string> DirtyList = new List<string>();
    foreach (LodeEns lodeEns in role.Lodes.Values)
    {
      int amount = args.QueryInt(lodeEns.ID.ToString());
      // lodePurchaseLimit accumulates this lode's total collected count, paid plus free.
      int lodePurchaseLimit = 0;
      if (amount > 0)
      {
        LodesConfig lodeConfig = LodesConfigCategory.Instance.Get(lodeEns.ID);
        int freeLeft = LodeEnsExtension.GetLodeFreeCount(role.Player, lodeConfig.Free) - lodeEns.FreeReceiveCount;
        int payLeft = RoleExtension.GetLodePayCount(role, lodeConfig) - lodeEns.PayReceiveCount;
        // Worked example: with amount 5, freeLeft 2 and payLeft 2, payAmount starts at 3 and is
        // capped to 2, then freeAmount starts at 3 and is capped to 2, so 4 are collected.
        int payAmount = amount > freeLeft ? amount - freeLeft : 0;
        if (payAmount > payLeft)
          payAmount = payLeft;
        int freeAmount = amount - payAmount;
        if (freeAmount > freeLeft)
          freeAmount = freeLeft;
        if (payAmount > 0)
        {
          int cost = 0;
          // Each paid step is priced by its position after the ones already bought, so the steps
          // can cost different amounts.
          for (int index = 0; index < payAmount; ++index)
            cost += LodeEnsExtension.GetPayCost(lodeEns, index + lodeEns.PayReceiveCount);
          // If diamonds fall short, this lode is skipped entirely, free part included, and the
          // loop moves on.
          if (!RoleExtension.CheckDiamond(role, cost))
            continue;
          lodePurchaseLimit += payAmount;
          lodeEns.PayReceiveCount += payAmount;
          RoleExtension.UseDiamond(role, cost, "矿脉领取所有");
        }
        lodePurchaseLimit += freeAmount;
        lodeEns.FreeReceiveCount += freeAmount;
        DirtyList.Add(lodeEns.Index);
        LodeEnsExtension.ReceiveBonus(lodeEns, lodePurchaseLimit, 0);
        ThemeComponentSystem.TryGiveSurpriseBonus(SingleComponent<ThemeComponent>.Instance, role, 1, lodePurchaseLimit, "矿脉领取", 116);
        ThemeComponentSystem.TryGiveSurpriseBonus(SingleComponent<ThemeComponent>.Instance, role, 1, lodePurchaseLimit, "矿脉领取", 139);
        RoleExtension.AddRecord(role, 1044, lodePurchaseLimit, (System.Action) null);
        RoleExtension.AddDailyTaskProg(role, 16, lodePurchaseLimit);
        ThemeExtension.AddThemeProg(role, 13, lodePurchaseLimit, 0);
        ThemeExtension.AddThemeProg(role, 81, lodePurchaseLimit, 0);
        lodes.Add(lodeEns.Index, (object) lodePurchaseLimit);
      }
    }
    if (lodes.Count > 0)
      response.Add("lodes", (object) lodes);
    DData bonus = RoleExtension.ExportBonus(role);
    response.Add("bonus", (object) bonus);
    return response;
  }
}
