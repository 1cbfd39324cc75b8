/*
 * Handles message 6135, the trigger of a special event on a secret map node. ProcessCommand passes
 * the role's secret map info, the request and the Special event type to
 * SecretMapInfoSystem.DoSecretMapCheck, whose callback receives a node entry, a path component and
 * the node's config. The callback reads the packed trigger position, picks a handler by the
 * config's SubType, and each handler checks its config arrays, changes map state (buff lists, hero
 * units, node configs, fog, effects) and mostly ends with SecretMapInfoSystem.StartNode. A handler
 * returns null on success, which becomes ResponseUtil.Success, or an error DData that is sent back
 * instead.
 */
using ETModel;

namespace ETHotfix
{
    public partial class CMD_SECRETMAP_SPECIAL : RoleCommand
    {
        public override ushort GetMsgID() { return 6135; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var mapInfo = player.Role.SecretMapInfo as SecretMapInfo;
            return SecretMapInfoSystem.DoSecretMapCheck(mapInfo, args, SecretMapEventType.Special, (ens, component, config) =>
            {
                // TriggerPos is a packed int; the resist handlers get it converted to a
                // Vector2Int, while the other handlers take the int as is.
                var triggerPos = args.QueryInt("TriggerPos");
                var point = SecretMapLvInfo.Int2Vec(triggerPos);

                // 根据子类型决定操作
                DData result = null;
                // Any SubType not listed here falls to default, which only starts the node.
                switch ((SecretMapSpecialType) config.SubType)
                {
                    case SecretMapSpecialType.Resist:
                        DoResist(mapInfo, component, point);
                        break;
                    case SecretMapSpecialType.SubResist:
                        DoSubResist(mapInfo, component, point, config);
                        break;
                    case SecretMapSpecialType.Buff:
                        result = DoBuff(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.Hero:
                        result = DoHero(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.ChangeEvent:
                        result = DoChangeEvent(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.ChangeEffect:
                        result = DoChangeEffect(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.LightFog:
                        result = DoLightFog(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.TriggerNode:
                        result = DoTriggerNode(mapInfo, triggerPos, config);
                        break;
                    case SecretMapSpecialType.PreTrigger:
                        // If the player holds the items checked against ToPoints, the node starts
                        // at once; otherwise, with a node entry present, it is either removed or
                        // given config 20.
                        if (config.CheckFinishItems(player, config.ToPoints))
                            // 物品检查，无需战斗直接通过
                            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                        else
                        {
                            if (ens != null)
                            {
                                // The static map node at the trigger position is looked up; a node
                                // of type 1 with config 0 gets its entry removed from the player's
                                // container instead.
                                var node = SecretMapHelper.Instance.GetMapInfo(ens.Chapter, ens.Map).GetNode(SecretMapLvInfo.Int2Vec(triggerPos));
                                if(node != null && node.Type == 1 && node.Config == 0)
                                {
                                    player.SecretMapNodeContainer.Remove(ens.Index);
                                    // This break leaves the switch, so result stays null and the
                                    // request still answers with success.
                                    break;
                                }
                                ens.Config = 20;
                            }
                        }
                        break;
                    default:
                        SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
                        break;
                }

                // Null means the handler succeeded or the kind returns nothing; any error DData
                // from a handler is returned unchanged.
                if (result != null)
                    return result;
                return ResponseUtil.Success;
            });
        }

        // The two resist kinds are written from their caller; their rules are fixed by no file. A
        // resist node only holds the hero back and changes nothing, and a sub-resist node is
        // triggered like the kinds that need no extra step (DoTriggerNode).
        private void DoResist(SecretMapInfo mapInfo, AStarPathComponent component, UnityEngine.Vector2Int point)
        {
        }

        private void DoSubResist(SecretMapInfo mapInfo, AStarPathComponent component, UnityEngine.Vector2Int point, SecretMapConfig config)
        {
            // The point is packed back to an int, so StartNode gets the same value that Int2Vec
            // unpacked.
            SecretMapInfoSystem.StartNode(mapInfo, SecretMapLvInfo.Vec2Int(point), config);
        }

        private DData DoBuff(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            // Icons, keys and values must be non-empty and equally long: 2, 2 and 2 passes, while
            // 2, 2 and 3 returns Data_Error before any state changes.
            if (config.BuffIcons.Length == 0
                || config.BuffIcons.Length != config.BuffKeys.Length
                || config.BuffIcons.Length != config.BuffValues.Length)
                return ResponseUtil.CommonError(EKeyWord.Data_Error);

            // The buff list is kept per chapter and may be null before the first save; the config
            // id is appended without a duplicate check, and the whole list is saved back.
            var buffs = SecretMapInfoSystem.GetBuffList(mapInfo, mapInfo.Chapter);
            if (buffs == null)
                buffs = new System.Collections.Generic.List<int>();
            buffs.Add(config.Id);
            SecretMapInfoSystem.SaveBuffList(mapInfo, mapInfo.Chapter, buffs);

            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
            return null;
        }

        private DData DoHero(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            // At least one SubPoint and a non-empty NeedTip are required before any unit is
            // created.
            if (config.SubPoint.Length == 0 || string.IsNullOrEmpty(config.NeedTip))
                return ResponseUtil.CommonError(EKeyWord.Data_Error);

            var tips = SecretMapInfoSystem.GetHeroList(mapInfo, mapInfo.Chapter);
            if (tips == null)
                tips = new System.Collections.Generic.List<long>();

            var player = mapInfo.Domain.Player;
            // NeedTip is parsed as DData and supplies the quality, the level and the equipment for
            // every created unit.
            var array = new DData(config.NeedTip);
            var quality = array.QueryInt("Quality");
            var level = array.QueryInt("Level");
            var equips = player.ExportCustomEquip(array);

            // One special unit is added per SubPoint entry. AddSpecialUnit fills uid through ref,
            // and a uid whose unit cannot be found is not recorded.
            for (var i = 0; i < config.SubPoint.Length; i++)
            {
                var uid = 0L;
                player.AddSpecialUnit(ref uid, config.SubPoint[i], "秘境战斗", 5, quality: quality);
                var unit = player.GetUnit(uid);
                if (unit != null)
                {
                    unit.Level = level;
                    unit.RefreshGrow();
                    if (equips != null && equips.Count > 0)
                    {
                        unit.Equips = equips;
                    }

                    tips.Add(uid);
                }
            }

            // The hero list is saved once, after all units are created, and then the node starts.
            SecretMapInfoSystem.SaveHeroList(mapInfo, mapInfo.Chapter, tips);
            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
            return null;
        }

        private DData DoChangeEvent(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            // ToPoints holds col,row pairs and SubPoint holds one config id per pair. Length 4
            // gives two pairs and needs at least 2 SubPoints, while length 5 gives 5/2 = 2 and its
            // last element is ignored.
            if (config.ToPoints.Length < 2
                || config.SubPoint.Length < config.ToPoints.Length / 2)
            {
                Log.Error($"秘境配置错误: {config.Id}");
                return ResponseUtil.CommonError(EKeyWord.Data_Error);
            }

            var length = config.ToPoints.Length;
            var find = false;
            for (var i = 0; i < length; i += 2)
            {
                // An odd trailing element is skipped so that i + 1 stays inside the array.
                if (i == length - 1)
                    break;

                var col = config.ToPoints[i];
                var row = config.ToPoints[i + 1];
                var position = new UnityEngine.Vector2Int(col, row).Vec2Int();

                // Pair i/2 uses SubPoint[i/2]; a pair whose config is not found is skipped.
                var next = SecretMapConfigCategory.Instance.Get(config.SubPoint[i / 2]);
                if (next == null)
                    continue;

                // The same position is passed as source and target, along with the new config.
                SecretMapInfoSystem.MoveNode(mapInfo, mapInfo.Map, position, position, true, next);
                // When the trigger position is itself rewritten, find stops the old config from
                // being started afterwards.
                if (position == triggerPos)
                    find = true;
                
                if (!string.IsNullOrEmpty(next.Effect))
                {
                    // The new config's effect is applied only if a node entry exists at that
                    // position.
                    var ens = mapInfo.Domain.SecretMapNodeContainer.GetNode(mapInfo.Chapter, mapInfo.Map, position);
                    if (ens == null)
                        continue;
                    ens.SetEffect(next.Effect);
                }
            }

            if (!find)
                SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
            return null;
        }
        
        private DData DoLightFog(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            if (config.ToPoints.Length < 2)
            {
                Log.Error($"秘境配置错误: {config.Id}");
                return ResponseUtil.CommonError(EKeyWord.Data_Error);
            }

            var length = config.ToPoints.Length;
            for (var i = 0; i < length; i += 2)
            {
                if (i == length - 1)
                    break;

                var col = config.ToPoints[i];
                var row = config.ToPoints[i + 1];
                var position = new UnityEngine.Vector2Int(col, row).Vec2Int();

                // Each pair adds node data with false and 7 in the current chapter and map, and
                // the config's prefab is set on that node when one is given.
                SecretMapInfoSystem.AddNodeData(mapInfo, mapInfo.Chapter, mapInfo.Map, position, false, 7);
                if (!string.IsNullOrEmpty(config.Prefab))
                    SecretMapInfoSystem.SetPrefab(mapInfo.Domain.SecretMapNodeContainer.GetNode(mapInfo.Chapter, mapInfo.Map, position), config.Prefab);
            }

            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
            return null;
        }
        
        private DData DoTriggerNode(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            // Only the presence of at least one pair is checked; the pairs are not read here.
            if (config.ToPoints.Length < 2)
            {
                Log.Error($"秘境配置错误: {config.Id}");
                return ResponseUtil.CommonError(EKeyWord.Data_Error);
            }

            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);

            return null;
        }

        private DData DoChangeEffect(SecretMapInfo mapInfo, int triggerPos, SecretMapConfig config)
        {
            // ToPoints comes in groups of four (chapter, map, col, row), so length 8 gives two
            // nodes and length 6 is rejected.
            if (config.ToPoints.Length < 4 || config.ToPoints.Length % 4 != 0)
            {
                Log.Error($"秘境配置错误: {config.Id}   ToPoints 坐标错误");
                return ResponseUtil.CommonError(EKeyWord.Data_Error);
            }

            var container = mapInfo.Domain.SecretMapNodeContainer;
            var effect = config.Effect;
            var length = config.ToPoints.Length;
            for (var i = 0; i < length; i += 4)
            {
                var chp = config.ToPoints[i];
                var map = config.ToPoints[i+1];
                var col = config.ToPoints[i + 2];
                var row = config.ToPoints[i + 3];
                var position = new UnityEngine.Vector2Int(col, row).Vec2Int();

                // The target node can lie in another chapter or map, so each one is addressed by
                // its own group of four.
                SecretMapInfoSystem.AddNodeData(mapInfo, chp, map, position, false, -1);

                // All targets get the triggering config's effect, and positions without a node
                // entry are skipped.
                var ens = container.GetNode(chp, map, position);
                if (ens == null)
                    continue;
                ens.SetEffect(effect);
            }

            // The triggering node starts only after every target has been changed.
            SecretMapInfoSystem.StartNode(mapInfo, triggerPos, config);
            return null;
        }
    }
}
