/*
 * Handles a toggle event on the secret map. Once DoSecretMapCheck accepts it, SubType picks one of
 * three actions: Switch cycles which single sub node is active, Open activates all sub nodes and
 * then calls StartNode on the toggle, and Move runs a move driven by the config. Any other SubType
 * returns Data_Error.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_SECRETMAP_TOGGLE : RoleCommand
    {
        public override ushort GetMsgID() { return 6137; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo as SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.Toggle, (ens, component, config) =>
            {
                var triggerPos = args.QueryInt("TriggerPos");
                var type = (SecretMapToggleType)config.SubType;
                switch (type)
                {
                    case SecretMapToggleType.Switch:
                        // Switch keeps its position in the node's Layer, and no live node counts
                        // as -1, so the first use selects index 0. The index wraps: with 3 sub
                        // points, Layer 2 goes to 3 and back to 0.
                        var layer = ens?.Layer ?? -1;
                        layer++;
                        if (layer >= config.SubPoint.Length)
                        {
                            layer = 0;
                        }
                        
                        // Each sub config is recorded at the toggle's own TriggerPos, with 1 for
                        // the selected index and 0 for the rest; ids with no config are logged and
                        // skipped.
                        for (var i = 0; i < config.SubPoint.Length; i++)
                        {
                            var subId = config.SubPoint[i];
                            var subConfig = SecretMapConfigCategory.Instance.Get(subId);
                            if (subConfig == null)
                            {
                                Log.Error($"秘境配置了错误的子节点: {config.Id}-{subId}");
                                continue;
                            }

                            // 子节点修改
                            SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, subConfig, layer == i ? 1 : 0);
                        }
                        
                        // 自身修改
                        SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, config, layer);
                        // Unlike Open, Switch only records the toggle with its new layer and never
                        // calls StartNode.
                        break;
                    case SecretMapToggleType.Open:
                        // Open records every sub config with 1 before calling StartNode on the
                        // toggle.
                        for (var i = 0; i < config.SubPoint.Length; i++)
                        {
                            var subId = config.SubPoint[i];
                            var subConfig = SecretMapConfigCategory.Instance.Get(subId);
                            if (subConfig == null)
                            {
                                Log.Error($"秘境配置了错误的子节点: {config.Id}-{subId}");
                                continue;
                            }

                            // 子节点修改
                            SecretMapInfoSystem.StartRecord(mapInfo, triggerPos, subConfig, 1);
                        }
                        SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                        break;
                    case SecretMapToggleType.Move:
                        // Move returns whatever DoSecretMapMoveByConfig returns and skips the
                        // Success below.
                        return SecretMapInfoSystem.DoSecretMapMoveByConfig(mapInfo, config);
                    default:
                        return ResponseUtil.CommonError(EKeyWord.Data_Error);
                }

                // 节点完成
                return ResponseUtil.Success;
            });
        }
    }
}
