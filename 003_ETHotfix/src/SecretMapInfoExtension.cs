/*
 * Reads per-tile state for a secret map: whether a coordinate can be entered, and which buffs,
 * heroes and summed attribute bonuses the chapter has stored. GetEventStepEx does the work for the
 * step queries. It finds the tile through the GetLvInfo delegate, lets the tile's saved event
 * state decide first, and falls back on the tile's configured type otherwise.
 */
using System;
using System.Collections.Generic;
using ETModel;
using Impl;
using UnityEngine;

namespace ETHotfix
{
    public static class SecretMapInfoExtension
    {
        /// <summary>
        /// Must be assigned before any step query; while it is null, each coordinate resolves to no
        /// node, which is logged and reported as 0.
        /// </summary>
        public static System.Func<int, int, SecretMapLvInfo> GetLvInfo;
        /// <summary>
        /// The effect string is stored on the node under "p2"; setting null or empty removes the
        /// entry.
        /// </summary>
        public static string GetEffect(this SecretMapNodeEns self)
        {
            return self.GetString("p2");
        }

        public static void SetEffect(this SecretMapNodeEns self, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                self.Remove("p2");
                return;
            }

            self.SetString("p2", value);
        }
        public static int GetEventStep(this SecretMapInfo self, Vector2Int coordinate)
        {
            return self.GetEventStepEx(coordinate, false);
        }
        public static bool IsUnlockJump(this SecretMapInfo self)
        {
            return self.IsUnlock((int)SecretMapLockType.JumpTo);
        }
        /// <summary>
        /// True for any negative step, meaning an unfinished event or an impassable tile blocks the
        /// coordinate; 0 and 99 both count as no event.
        /// </summary>
        public static bool ExistEvent(this SecretMapInfo self, Vector2Int coordinate, bool isRoad = false, bool isCheckStart = false)
        {
            return self.GetEventStepEx(coordinate, isRoad, isCheckStart) < 0;
        }

        // 返回 0 事件已完成 ，-1 有事件未完成，99 不能进入
        public static int GetEventStepEx(this SecretMapInfo self, Vector2Int coordinate, bool isRoad, bool isCheckStart = false)
        {
            // Saved node state decides only when its config exists and is not excluded by
            // isCheckStart with NoCheckStart. Obstacles block even when done, and an Open toggle
            // event counts as cleared once its Layer is non-zero.
            int check = 0;
            SecretMapNodeInfo node = GetLvInfo?.Invoke(self.Chapter, self.Map)?.GetNode(coordinate);
            if (node == null)
            {
                Log.Error($"[{self.Chapter}-{self.Map}]获取不到节点配置:  {coordinate}");
                return check;
            }

            SecretMapNodeEns ens = self.Domain.SecretMapNodeContainer.GetNode(self.Chapter, self.Map, node.Node());

            if (ens != null && ens.Config > 0)
            {
                SecretMapConfig cfg = SecretMapConfigCategory.Instance.Get(ens.Config);
                if (cfg != null && !(isCheckStart && cfg.NoCheckStart))
                {
                    if (cfg.IsObstacle)
                        return -1;

                    if (ens.IsDone)
                        return 0;

                    if (cfg.Type == (int)SecretMapNodeType.ObstacleEvent && cfg.SubType == (int)SecretMapToggleType.Open)
                    {
                        if (ens.Layer != 0)
                            return 0;
                        else
                            return -1;
                    }

                    if (cfg.Type == 0
                        || (cfg.Type == (int)SecretMapNodeType.Birth && cfg.SubType == (int)SecretMapToggleType.Open)
                        )
                        return 0;

                    // A typed event blocks a tile being passed on the route; a tile being stopped
                    // on passes only for road events.
                    if (cfg.Type > 0)
                    {
                        // 路上的事件
                        if (isRoad)
                             return -1;

                        if (cfg.IsRoadEvent)
                            return 0;
                        else
                            return -1;
                    }
                }
            }

            // When no saved state decides, the configured tile type is used: None and Obstacle
            // tiles block, except when checking a start tile.
            SecretMapNodeType type = (SecretMapNodeType)node.Type;

            // 不可通行
            if (type == SecretMapNodeType.None || type == SecretMapNodeType.Obstacle)
            {
                if (isCheckStart)
                    return 0;
                else
                    check = -1;
            }

            // Event tiles, and Road or Birth tiles when isRoad is set, fall through to their event
            // config. Blank tiles pass, a road event reached without isRoad gives 99, and an
            // unfinished or unopened event gives -1.
            bool noCheck = type == SecretMapNodeType.Event;

            // 路上经过不考虑
            if (isRoad)
                noCheck = noCheck || type == SecretMapNodeType.Road || type == SecretMapNodeType.Birth;

            if (noCheck)
            {
                SecretMapConfig cfg = node.Config > 0 ? SecretMapConfigCategory.Instance.Get(node.Config) : null;

                // 空白地砖
                if (cfg == null || cfg.Type == 0)
                    check = 0;
                else if (isCheckStart && cfg.NoCheckStart)
                    check = 0;
                else if (!isRoad && cfg.IsRoadEvent)
                    check = 99;
                else if (cfg.IsObstacle)
                    check = -1;
                else
                if (cfg.Type == (int)SecretMapNodeType.ObstacleEvent && cfg.SubType == (int)SecretMapToggleType.Open)
                    check = ens == null || ens.Layer == 0 ? -1 : 0;
                else
                    check = ens == null || !ens.IsDone ? -1 : 0;
            }

            return check;
        }
        public static List<int> GetBuffList(this SecretMapInfo self)
        {
            return self.ChapterData.QueryIntList("BuffList", false);
        }
        public static List<long> GetHeroList(this SecretMapInfo self)
        {
            return self.ChapterData.QueryLongList("HeroList", false);
        }
        /// <summary>
        /// Adds up each buff's key values across all stored buffs, so two buffs giving 5 and 3 to
        /// one key yield 8; returns null when no buffs are stored.
        /// </summary>
        public static Dictionary<string, Fix64> GetAttrDict(this SecretMapInfo self)
        {
            List<int> list = self.GetBuffList();
            if (list == null || list.Count == 0)
                return null;

            Dictionary<string, Fix64> dict = new Dictionary<string, Fix64>();
            for (int i = 0; i < list.Count; i++)
            {
                SecretMapConfig buff = SecretMapConfigCategory.Instance.Get(list[i]);
                for (int j = 0; j < buff.BuffKeys.Length; j++)
                {
                    var key = buff.BuffKeys[j];
                    var value = buff.BuffValues[j];

                    if (!dict.ContainsKey(key))
                        dict[key] = Fix64.zero;

                    dict[key] += value;
                }
            }

            return dict;
        }
    }
}
