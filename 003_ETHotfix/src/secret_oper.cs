/*
 * Applies GM changes to a player's secret map state, chosen by the "type" query string: finishing
 * an event node, moving the chapter to another map, clearing node cool times, marking visited
 * nodes and a position, resetting one chapter or all, and setting the unlock-all flag. Handle only
 * dispatches, and each branch changes player.Role.SecretMapInfo and the node, assign and item
 * containers directly. Finishing a node runs a chain of checks, then a handler for the config's
 * subtype that grants rewards and starts the node through SecretMapInfoSystem. Every branch,
 * including an unknown or missing type, answers with a success response.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public partial class secret_oper : IGMCommand
    {
        public override ETTask<DData> Handle(Player player, DData args)
        {
            string type = args.QueryString("type", null);
            // A missing "type" yields null, which matches no case and falls to default, so the
            // call still reports success without changing anything.
            switch (type)
            {
                case "secretmap_finish":
                {
                    int triggerPos = args.QueryInt("TriggerPos", 0);
                    SecretmapFinish(player, triggerPos, args);
                    break;
                }
                case "secretmap_map":
                {
                    int map = args.QueryInt("Map", 0);
                    SecretmapMap(player, map);
                    break;
                }
                case "secretmap_option":
                    SecretmapOption(player);
                    break;
                case "secretmap_move":
                    SecretmapMove(player, args);
                    break;
                case "secretmap_reset":
                    SecretmapReset(player, args);
                    break;
                case "secretmap_unlock":
                    player.Role.SecretMapInfo.UnlockAll = true;
                    break;
                default:
                    break;
            }

            return ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 完成事件节点
        /// </summary>
        void SecretmapFinish(Player player, int triggerPos, DData args)
        {
            Vector2Int pos = SecretMapLvInfo.Int2Vec(triggerPos);
            SecretMapInfo sinfo = player.Role.SecretMapInfo;
            // The map index comes from the chapter's own data under the same "Map" key that
            // SecretmapMap writes, so a finish is checked against the map that command last set.
            int mapIndex = sinfo.ChapterData.QueryInt("Map", 0);
            SecretMapNodeEns ens = player.Role.SecretMapNodeContainer.GetNode(sinfo.Chapter, mapIndex, triggerPos);
            // Each guard below returns silently, so a rejected finish still gets the success reply
            // from Handle. An existing node entity that is already done ends the call here. A
            // missing entity is allowed and falls back to the map's config below.
            if (ens != null && ens.IsDone)
            {
                return;
            }
            var c = SecretMapHelper.Instance.GetPathComponent(sinfo.Chapter, mapIndex);
            if (c == null || c.IsDisposed)
            {
                return;
            }

            // The player's stored coordinate must be near the trigger position according to the
            // path component, otherwise the trigger is dropped.
            if (!c.CheckIsNear(sinfo.Coordinate, pos))
            {
                return;
            }
            var info = SecretMapHelper.Instance.GetMapInfo(sinfo.Chapter, mapIndex);
            var node = info.GetNode(pos);
            // Only map nodes whose Type is 9 are finished here; any other node type returns.
            if (node.Type != 9)
            {
                return;
            }

            // A config stored on the node entity overrides the map's default. For example, no
            // entity or an entity with Config 0 uses node.Config, while an entity with Config 5
            // uses 5.
            int nodeId = ens == null || ens.Config == 0 ? node.Config : ens.Config;
            var config = ConfigComponentHelper.Get<SecretMapConfig>(Game.Scene.GetComponent<ConfigComponent>(), nodeId);
            // Only configs of Type 1 go on, and a missing config also returns.
            if (config == null || config.Type != 1)
            {
                return;
            }

            // Subtypes outside these four fall through the switch and do nothing.
            switch ((SecretMapAssignType)config.SubType)
            {
                case SecretMapAssignType.Artifact:
                    OnCollection(player, args, config);
                    break;
                case SecretMapAssignType.Unit:
                    OnUnit(player, args, config);
                    break;
                case SecretMapAssignType.Mat:
                    OnMat(player, args, config);
                    break;
                case SecretMapAssignType.Res:
                    OnRes(player, args, config);
                    break;
            }
        }

        /// <summary>
        /// Reads TriggerPos again from the request args rather than taking it as a parameter, so it
        /// starts the same node that SecretmapFinish checked. Both callers in this file pass state
        /// 0.
        /// </summary>
        void StartNode(Player player, DData args, SecretMapConfig config, int state)
        {
            var sinfo = player.Role.SecretMapInfo;
            int triggerPos = args.QueryInt("TriggerPos", 0);
            SecretMapInfoSystem.StartNode(sinfo, triggerPos, config, state);
        }

        DData OnCollection(Player player, DData args, SecretMapConfig config)
        {
            var data = OnRecRewards(player, args, config);

            return data;
        }

        DData OnUnit(Player player, DData args, SecretMapConfig config)
        {
            var data = OnRecRewards(player, args, config);

            return data;
        }

        /// <summary>
        /// Unlike the other subtypes, this passes 2 to RecRewards instead of 3 and returns the
        /// exported bonus without wrapping it.
        /// </summary>
        DData OnMat(Player player, DData args, SecretMapConfig config)
        {
            var player_sinfo = player.Role.SecretMapInfo;
            SecretMapInfoSystem.RecRewards(player_sinfo, player_sinfo.Chapter, config, 2);

            StartNode(player, args, config, 0);
            return player.Role.ExportBonus();
        }

        DData OnRes(Player player, DData args, SecretMapConfig config)
        {
            var data = OnRecRewards(player, args, config);

            return data;
        }

        /// <summary>
        /// Shared by the artifact, unit and resource subtypes. It records rewards for the current
        /// chapter with argument 3, then starts the node, and wraps the exported bonus under the
        /// "bonus" key.
        /// </summary>
        DData OnRecRewards(Player player, DData args, SecretMapConfig config)
        {
            SecretMapInfo player_sinfo = player.Role.SecretMapInfo;
            SecretMapInfoSystem.RecRewards(player_sinfo, player_sinfo.Chapter, config, 3);
            StartNode(player, args, config, 0);

            return new DData("bonus", player.Role.ExportBonus());
        }

        /// <summary>
        /// Sets the cool time to 0 for every node entity in the current chapter and map. Ids with
        /// no entity, or entities already at zero, are skipped.
        /// </summary>
        void SecretmapOption(Player player)
        {
            var sinfo = player.Role.SecretMapInfo;
            var ids = player.Role.SecretMapNodeContainer.GetNodesByChapterMap(sinfo.Chapter, sinfo.Map);
            for (int i = 0; i < ids.Count; i++)
            {
                var id = ids[i];
                var ens = player.Role.SecretMapNodeContainer.GetNodeByIID(id);
                if (ens != null && ens.CoolTime > 0) { ens.CoolTime = 0; }
            }
        }

        /// <summary>
        /// Puts the current chapter on the given map with no position, so the next enter starts at its birth node.
        /// </summary>
        void SecretmapMap(Player player, int map)
        {
            var sinfo = player.Role.SecretMapInfo;
            var data = sinfo.ChapterData;
            data.SetInt("Map", map);
            data.SetInt("Pos", 0);
            // The edited chapter data is stored back under the chapter number as a string key,
            // e.g. chapter 3 under "3".
            sinfo.Datas.SetData(sinfo.Chapter.ToString(), data);
            sinfo.Datas = sinfo.Datas;
            sinfo.Pos = 0;
        }

        /// <summary>
        /// Marks the listed node ids as reached on the current map and then sets the player's
        /// position. The request is ignored when its Chapter differs from the current chapter or
        /// when the Nodes list is missing.
        /// </summary>
        void SecretmapMove(Player player, DData args)
        {
            int chapter = args.QueryInt("Chapter", 0);
            int pos = args.QueryInt("Pos", 0);
            List<int> nodes = args.QueryIntList("Nodes", false);

            var sinfo = player.Role.SecretMapInfo;
            if (sinfo.Chapter != chapter || nodes == null)
            {
                return;
            }

            int mapIndex = sinfo.ChapterData.QueryInt("Map", 0);
            for (int i = 0; i < nodes.Count; i++)
            {
                // Nodes are added for the map index read from chapter data, with true as the last
                // argument for every entry.
                SecretMapInfoSystem.AddNodeData(sinfo, chapter, mapIndex, nodes[i], true);
            }

            // The position is set only after all nodes are added, and an absent Pos sets it to 0.
            sinfo.Pos = pos;
        }

        /// <summary>
        /// A Chapter above 0 resets only that chapter and is refused if the chapter is not
        /// unlocked; 0 or below resets every chapter. Either way the current chapter, position and
        /// archives are cleared first, then assigns, hero lists, chapter data and nodes, and last
        /// the secret map material items.
        /// </summary>
        void SecretmapReset(Player player, DData args)
        {
            int chapter = args.QueryInt("Chapter", 0);
            var sinfo = player.Role.SecretMapInfo;
            if (chapter > 0 && !SecretMapInfoSystem.IsUnlock(sinfo, chapter))
            {
                return;
            }

            sinfo.Chapter = 0;
            sinfo.Pos = 0;
            sinfo.Archieves = new DData();
            if (chapter > 0)
            {
                // Each assign of the chapter whose config still exists is passed to ClearList; a
                // null id list skips the loop.
                var ids = player.Role.SecretMapAssignContainer.GetAssignsByChapter(chapter);
                if (ids != null)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        var data = player.Role.SecretMapAssignContainer.Get(ids[i]);
                        if (data != null)
                        {
                            var config = ConfigComponentHelper.Get<SecretMapConfig>(Game.Scene.GetComponent<ConfigComponent>(), data.Config);
                            if (config != null)
                            {
                                ClearList(player, data, config);
                            }
                        }
                    }
                }

                SecretMapInfoSystem.ClearHeroList(sinfo, chapter, "GM");
                if (sinfo.Datas != null)
                {
                    string key = chapter.ToString();
                    // Removes only this chapter's entry, keyed by its number as a string.
                    sinfo.Datas.Remove(key);
                }

                if (player.SecretMapNodeContainer != null)
                {
                    var nodes = player.SecretMapNodeContainer.GetNodesByChapter(chapter);
                    // Each node id of the chapter is resolved to its entity, which is then removed
                    // by its Index.
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        var node = player.SecretMapNodeContainer.GetNodeByIID(nodes[i]);
                        player.SecretMapNodeContainer.Remove(node.Index);
                    }
                }
            }
            else
            {
                foreach (SecretMapAssignEns data in player.Role.SecretMapAssignContainer.Values)
                {
                    if (data != null)
                    {
                        var config = ConfigComponentHelper.Get<SecretMapConfig>(Game.Scene.GetComponent<ConfigComponent>(), data.Config);
                        if (config != null)
                        {
                            ClearList(player, data, config);
                        }
                    }
                }

                SecretMapInfoSystem.ClearHeroList(sinfo, 0, "GM");
                // The whole chapter data store is replaced with an empty DData instead of removing
                // keys one by one.
                sinfo.Datas = new DData();
                // The null-conditional call does nothing when there is no node container.
                player.SecretMapNodeContainer?.Clear();
            }

            // Removes items whose config sets "SecretMapMat". For a single chapter only those
            // whose "SecretMapCp" matches are removed: chapter 2 removes items with SecretMapCp 2
            // and keeps those with 1, while a full reset removes every flagged item. Each removal
            // is logged first with its amount and the "GM" tag.
            foreach (string key in player.ItemContainer.Keys)
            {
                ItemEns ens = player.ItemContainer.GetItem(key);
                ItemConfig cfg = ItemConfigCategory.Instance.Get(ens.ClassId);
                if (cfg != null && cfg.Other.QueryBoolean("SecretMapMat", false))
                {
                    if (chapter <= 0 || cfg.Other.QueryInt("SecretMapCp", 0) == chapter)
                    {
                        LogUtil.LogItem(player.Role, ens.ClassId, 0, ens.Amount, "GM");
                        player.ItemContainer.Remove(ens.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Passes an assign's list back to the role according to the config subtype: artifacts go
        /// through AssignArtifacts and units through AssignUnits. Other subtypes are left alone.
        /// </summary>
        void ClearList(Player player, SecretMapAssignEns data, SecretMapConfig config)
        {
            if (config.SubType == (int)SecretMapAssignType.Artifact)
            {
                player.Role.AssignArtifacts(data.List);
            }
            else if (config.SubType == (int)SecretMapAssignType.Unit)
            {
                player.Role.AssignUnits(data.List);
            }
        }
    }
}
