/*
 * Relays a pushed god battle update to CastlePeakSystem.NotifyGodRank for the role. The handler
 * passes "p2" as a long, followed by "p1" as an int.
 */
using System;
using ETModel;

namespace ETHotfix
{
  public class PushZoneGodBattle : IPushHandler
  {
    public override string Name => "PushZoneGodBattle";

    public override async ETTask Run(Role role, DData args)
    {
        int g = args.QueryInt("p1");
        long rk = args.QueryLong("p2");
        CastlePeakSystem.NotifyGodRank(SingleComponent<CastlePeakComponent>.Instance, role, rk, g);
        await ETTask.CompletedTask;
    }
  }
}
