/*
 * Handles a game-point event on the secret map. Once DoSecretMapCheck accepts the request, the
 * callback builds a seeded point from the node config and tests the client's Percent against it. A
 * match pays rewards, calls StartNode and returns the exported bonus; a miss records a failed try
 * instead.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_SECRETMAP_GAMEPOINT : RoleCommand
    {
        public override ushort GetMsgID() { return 6136; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo as SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.GamePoint, (ens, component, config) =>
            {
                var triggerPos = args.QueryInt("TriggerPos");
                var layer = ens?.Layer ?? 0;
                var paramter = new DData();
                // The seed joins position and try count: TriggerPos 12 at Layer 3 gives 12003, so
                // each retry of a node gets a different seed.
                paramter.SetLong("seed", triggerPos * 1000 + layer);
                paramter.SetFloat("dist", config.Dist);
                paramter.SetFloat("speed", config.Speed);
                
                var percent = args.QueryFloat("Percent");
                var point = BaseSGamePoint.Create((SGamePointType)config.SubType, paramter);
                if (point.IsMatch(percent))
                {
                    SecretMapInfoSystem.RecRewards(player.Role.SecretMapInfo, player.Role.SecretMapInfo.Chapter, config, 2);
                    SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                    return new DData("bonus", player.Role.ExportBonus());
                }

                layer++;
                var seconds = 0;
                // keep is 2, so the wait value is set on every second miss: Layer 1 goes to 2 and
                // gets now plus 60, while Layer 0 goes to 1 and gets 0.
                var keep = UnityEngine.Mathf.Max(1, 2);
                if (layer % keep == 0)
                    seconds = DateMgr.Game.Now + 60;
                SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, config, layer, seconds);
                return new DData("isFail", true);
            });
        }
    }
}
