/*
 * Handles a turret event in two stages, keyed on the live node's Layer. The first stage fires at
 * the cell named by ToPoints and calls StartNode there, and optionally on its neighbours, using
 * that cell's own map config. A later stage pays rewards and turns the turret into its first sub
 * node.
 */
using ETModel;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public class CMD_SECRETMAP_TURRET : RoleCommand
    {
        public override ushort GetMsgID() { return 6138; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo as SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.Turret, (ens, component, config) =>
            {
                var triggerPos = args.QueryInt("TriggerPos");
                var type = (SecretMapTurretType)config.SubType;
                if (type == SecretMapTurretType.ActiveTurret
                    || type == SecretMapTurretType.FixedTurret
                    || type == SecretMapTurretType.TowerTurret)
                {
                    // No live node counts as Layer 0, the firing stage.
                    var layer = ens?.Layer ?? 0;
                    if (layer == 0)
                    {
                        if (config.ToPoints.Length <= 1)
                            return ResponseUtil.CommonError(EKeyWord.Data_Error);

                        // 先获取位置，然后获取配置
                        var point = new Vector2Int(config.ToPoints[0], config.ToPoints[1]);
                        // ToPoints[0] and ToPoints[1] are the target col and row. The static map
                        // node there supplies the config to apply, and a missing node looks up id
                        // 0.
                        var data = SecretMapHelper.Instance.GetMapInfo(mapInfo.Chapter, mapInfo.Map).GetNode(point);
                        var newConfig = SecretMapConfigCategory.Instance.Get(data?.Config ?? 0);
                        if (newConfig == null)
                            return ResponseUtil.CommonError(EKeyWord.Data_Error);

                        Dictionary<UnityEngine.Vector2Int, bool> dict = new Dictionary<UnityEngine.Vector2Int, bool>();
                        // When SubAround is above 0, every cell that GetNearDict puts in dict
                        // within that range, except the target itself, gets StartNode with the
                        // same config. The target follows after them.
                        if (newConfig.SubAround > 0)
                        {
                            dict.Clear();
                            component.GetNearDict(point, dict, newConfig.SubAround);
                            foreach(var v in dict.Keys)
                            {
                                if (v == point)
                                    continue;
                                SecretMapInfoSystem.StartNode(mapInfo, v.Vec2Int(), newConfig);
                            }
                        }

                        SecretMapInfoSystem.StartNode(mapInfo, point.Vec2Int(), newConfig);

                        // A non-fixed turret without sub points gets StartNode now. A FixedTurret,
                        // or any turret with sub points, is recorded with layer 1, so the next
                        // trigger takes the else branch.
                        if (config.SubPoint.Length == 0 && type != SecretMapTurretType.FixedTurret)
                            // 本身为根节点通过
                            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                        else
                            // 不消失
                            SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, config, 1);
                    }
                    else
                    {
                        // The second stage needs the live node and at least one sub point, because
                        // the turret becomes SubPoint[0] after RecRewards.
                        if (ens == null || config.SubPoint.Length == 0)
                            return ResponseUtil.CommonError(EKeyWord.Data_Error);
                        
                        SecretMapInfoSystem.RecRewards(player.Role.SecretMapInfo, player.Role.SecretMapInfo.Chapter, config, 0);
                        // 更换节点类型为子节点[0]
                        ens.Config = config.SubPoint[0];
                    }
                }
                else
                {
                    return ResponseUtil.CommonError(EKeyWord.Data_Error);
                }
                return ResponseUtil.Success;
            });
        }
    }
}
