/*
 * Works out a role's drone state from the drone, level and star config tables. It tells whether
 * the four slots are filled, whether a breakthrough is pending, and what attribute and score
 * totals the drone's level, break level and star level give. The attribute and score sums walk the
 * same level ranges (Min..Max, with an Index used as the break threshold) and the same star steps,
 * adding each gain once for every step reached. The red-dot checks build on these: the total score
 * across all drone config keys gates drones the role does not yet own, and the break and slot
 * checks decide which cost gets tested. Skill lookups map a skill's MainID to a drone config id
 * and model.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Singleton component, and several methods call each other through Instance rather than this.
    /// </summary>
    [HideInHierarchy]
    public class DroneHelper : SingleComponent<DroneHelper>
    {
        /// <summary>
        /// A drone the role lacks makes CheckDroneSlot yield null, which counts as unset, so the
        /// result is false. The loop stops at the first unset slot of 1..4.
        /// </summary>
        public bool CheckSlotAllSet(Role role, int id)
        {
            var set = true;
            var drone = role.DroneContainer.GetDrone(id);
            for (var i = 1; i <= 4; i++)
            {
                set = set && (drone?.CheckDroneSlot(i) ?? false);
                if (!set)
                {
                    break;
                }
            }

            return set;
        }

        /// <summary>
        /// Counts unset slots among 1..4. A missing drone counts as 4. If slots 1 and 3 are set,
        /// the result is 2.
        /// </summary>
        public int GetNeedSetSlotNum(Role role, int id)
        {
            var count = 0;
            var drone = role.DroneContainer.GetDrone(id);
            for (var i = 1; i <= 4; i++)
            {
                count += drone?.CheckDroneSlot(i) == true ? 0 : 1;
            }

            return count;
        }

        /// <summary>
        /// A breakthrough is pending only when the level sits at the Max of its range and the
        /// drone's BreakLevel is still below that range's Index. For example, with range 1..10 at
        /// Index 1, level 10 and BreakLevel 0, the result is true, provided some config also covers
        /// level 11.
        /// </summary>
        public bool CheckNeedBreak(Role role, int id)
        {
            var drone = role.DroneContainer.GetDrone(id);

            var level = drone?.Level ?? 0;
            var configs = DroneLevelConfigCategory.Instance.GetConfigs(id);

            DroneLevelConfig currentLevelConfig = null;
            DroneLevelConfig nextLevelConfig = null;
            // If ranges overlap, the last matching config in enumeration order wins, because each
            // match overwrites the earlier one.
            foreach (var config in configs)
            {
                if (config.Min <= level && level <= config.Max)
                {
                    currentLevelConfig = config;
                }

                if (config.Min <= level + 1 && level + 1 <= config.Max)
                {
                    nextLevelConfig = config;
                }
            }

            // With no config covering level+1 (past the last range), there is nothing to break
            // into, so the result is false.
            if (currentLevelConfig == null || nextLevelConfig == null)
            {
                return false;
            }

            //不需要突破
            if (level < currentLevelConfig.Max)
            {
                return false;
            }

            return (drone?.BreakLevel ?? 0) < currentLevelConfig.Index;
        }

        /// <summary>
        /// Resolves the role's drone, which may be null, and delegates to the DroneEns overload.
        /// </summary>
        public Dictionary<string, Fix64> GetDroneAttr(Role role, int id, int level, int breakLevel, int starLevel, bool trueAttr, bool full,
            Dictionary<string, Fix64> dict = null)
        {
            var drone = role.DroneContainer.GetDrone(id);

            return Instance.GetDroneAttr(drone, id, level, breakLevel, starLevel, trueAttr, full, dict);
        }

        /// <summary>
        /// When the caller passes dict, the values are written through AddValue into that
        /// dictionary instead of a fresh zeroed one. The level, break and star values come from the
        /// arguments, while ens is used only for the slot check.
        /// </summary>
        public Dictionary<string, Fix64> GetDroneAttr(DroneEns ens, int id, int level, int breakLevel, int starLevel, bool trueAttr, bool full,
            Dictionary<string, Fix64> dict = null)
        {
            var levelConfigs = DroneLevelConfigCategory.Instance.GetConfigs(id);
            var starConfigs = DroneStarConfigCategory.Instance.GetConfigs(id);

            if (dict == null)
            {
                dict = new Dictionary<string, Fix64>
                {
                    { "Atk", (Fix64)0 },
                    { "Hp", (Fix64)0 },
                    { "Def", (Fix64)0 },
                    { "Res", (Fix64)0 }
                };
            }

            // Base stats from the drone config are added whatever the level.
            var config = DroneConfigCategory.Instance.Get(id);
            dict.AddValue("Atk", (Fix64)config.Atk);
            dict.AddValue("Hp", (Fix64)config.Hp);
            dict.AddValue("Def", (Fix64)config.Def);
            dict.AddValue("Res", (Fix64)config.Res);

            // Each level range adds its per-level gain for every level reached in it. With Min 11
            // and level 15, upCount is 5. A range that is passed is capped at Max, so its
            // upCount stops growing past that range.
            foreach (var levelConfig in levelConfigs)
            {
                if (level >= levelConfig.Min)
                {
                    var upCount = Math.Min(level, levelConfig.Max) - levelConfig.Min + 1;
                    // Each level reached also adds that range's Slot values, so the slot fills of
                    // completed levels are counted here.
                    dict.AddValue("Atk", (Fix64)(levelConfig.Atk * upCount + levelConfig.SlotAtk * upCount));
                    dict.AddValue("Hp", (Fix64)(levelConfig.Hp * upCount + levelConfig.SlotHp * upCount));
                    dict.AddValue("Def", (Fix64)(levelConfig.Def * upCount + levelConfig.SlotDef * upCount));
                    dict.AddValue("Res", (Fix64)(levelConfig.Res * upCount + levelConfig.SlotRes * upCount));

                    // A range's flat break bonus is added once, and only if the range has been
                    // reached and breakLevel has passed its Index.
                    if (breakLevel >= levelConfig.Index)
                    {
                        dict.AddValue("Atk", (Fix64)levelConfig.BreakAtk);
                        dict.AddValue("Hp", (Fix64)levelConfig.BreakHp);
                        dict.AddValue("Def", (Fix64)levelConfig.BreakDef);
                        dict.AddValue("Res", (Fix64)levelConfig.BreakRes);
                    }
                }
            }

            foreach (var starConfig in starConfigs)
            {
                if (starLevel >= starConfig.Level)
                {
                    // Unlike level ranges, star steps have no upper cap. With configs at Level 1
                    // and 3 and starLevel 4, they add their gains 4 and 2 times.
                    var upCount = starLevel - starConfig.Level + 1;

                    dict.AddValue("Atk", (Fix64)(starConfig.Atk * upCount));
                    dict.AddValue("Hp", (Fix64)(starConfig.Hp * upCount));
                    dict.AddValue("Def", (Fix64)(starConfig.Def * upCount));
                    dict.AddValue("Res", (Fix64)(starConfig.Res * upCount));
                }
            }

            // Adds the slot bonuses toward the level not yet reached. trueAttr adds only the slots
            // filled on ens, with slot 1..4 mapping to Atk, Hp, Def, Res. full, when trueAttr is
            // off, adds all four. At the last level there is no next config, so nothing is added.
            var nextLevelConfig = DroneLevelConfigCategory.Instance.GetConfig(id, level + 1);
            if (nextLevelConfig != null)
            {
                if (trueAttr)
                {
                    for (var i = 1; i <= 4; i++)
                    {
                        if (ens?.CheckDroneSlot(i) == true)
                        {
                            if (i == 1)
                            {
                                dict.AddValue("Atk", (Fix64)nextLevelConfig.SlotAtk);
                            }
                            else if (i == 2)
                            {
                                dict.AddValue("Hp", (Fix64)nextLevelConfig.SlotHp);
                            }
                            else if (i == 3)
                            {
                                dict.AddValue("Def", (Fix64)nextLevelConfig.SlotDef);
                            }
                            else if (i == 4)
                            {
                                dict.AddValue("Res", (Fix64)nextLevelConfig.SlotRes);
                            }
                        }
                    }
                }
                else if (full)
                {
                    dict.AddValue("Atk", (Fix64)nextLevelConfig.SlotAtk);
                    dict.AddValue("Hp", (Fix64)nextLevelConfig.SlotHp);
                    dict.AddValue("Def", (Fix64)nextLevelConfig.SlotDef);
                    dict.AddValue("Res", (Fix64)nextLevelConfig.SlotRes);
                }
            }

            return dict;
        }

        /// <summary>
        /// Sums over every drone config key, and unowned drones score 0, so this gives one
        /// account-wide score.
        /// </summary>
        public int GetDroneTotalScore(Role role)
        {
            var score = 0;
            foreach (var key in DroneConfigCategory.Instance.Keys)
            {
                score += this.GetDroneScore(role, key);
            }

            return score;
        }

        public int GetDroneScore(Role role, int id)
        {
            var drone = role.DroneContainer.GetDrone(id);

            return this.GetDroneScore(drone, id);
        }

        /// <summary>
        /// Mirrors the attribute sum using LevelScore, BreakScore and star Score. A null ens scores
        /// 0.
        /// </summary>
        public int GetDroneScore(DroneEns ens, int id)
        {
            var levelConfigs = DroneLevelConfigCategory.Instance.GetConfigs(id);
            var starConfigs = DroneStarConfigCategory.Instance.GetConfigs(id);

            var score = 0;

            foreach (var config in levelConfigs)
            {
                if (ens != null && ens.Level >= config.Min)
                {
                    var upCount = Math.Min(ens.Level, config.Max) - config.Min + 1;

                    score += config.LevelScore * upCount;
                    if (ens.BreakLevel >= config.Index)
                    {
                        score += config.BreakScore;
                    }
                }
            }

            foreach (var config in starConfigs)
            {
                if (ens != null && ens.StarLevel >= config.Level)
                {
                    var upCount = ens.StarLevel - config.Level + 1;
                    score += config.Score * upCount;
                }
            }

            return score;
        }

        /// <summary>
        /// Returns false for an unowned drone while the total score is below the unlock NeedScore.
        /// Otherwise a missing drone is treated as level 0. The costs checked are those of the next
        /// level's config, in a fixed order of priority: breakthrough first, then level-up when all
        /// slots are set, and otherwise slot filling.
        /// </summary>
        public bool CheckUpgradeRedDot(Role role, int id)
        {
            var config = DroneConfigCategory.Instance.Get(id);
            var drone = role.DroneContainer.GetDrone(id);
            if ((Instance.GetDroneTotalScore(role) < config.NeedScore) && drone == null)
            {
                return false;
            }

            var level = drone?.Level ?? 0;
            var configLevel = DroneLevelConfigCategory.Instance.GetConfig(id, level + 1);
            var needBreak = Instance.CheckNeedBreak(role, id);
            var setAllSlot = Instance.CheckSlotAllSet(role, id);

            // No config for the next level means the drone is at max level.
            if (configLevel == null)
            {
                return false;
            }

            if (needBreak)
            {
                if (role.GetItemNum(1181) < configLevel.BreakCost || role.Profile.Gold < configLevel.BreakGold)
                {
                    return false;
                }

                return true;
            }

            if (setAllSlot)
            {
                if (role.GetItemNum(1181) < configLevel.LevelCost || role.Profile.Gold < configLevel.LevelGold)
                {
                    return false;
                }

                return true;
            }

            // Slot filling costs SlotCost of item 1180 per unset slot. For example, SlotCost 5
            // with two unset slots needs 10.
            var setCount = configLevel.SlotCost * Instance.GetNeedSetSlotNum(role, id);
            if (role.GetItemNum(1180) < setCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same unlock gate as the upgrade dot, then checks the next star step's own score
        /// threshold and its item 1182 cost. No next step means max stars.
        /// </summary>
        public bool CheckStarLevelRedDot(Role role, int id)
        {
            var config = DroneConfigCategory.Instance.Get(id);
            var drone = role.DroneContainer.GetDrone(id);

            var playerScore = Instance.GetDroneTotalScore(role);

            if (playerScore < config.NeedScore && drone == null)
            {
                return false;
            }

            var level = drone?.StarLevel ?? 0;
            var configLevel = DroneStarConfigCategory.Instance.GetConfig(id, level + 1);
            if (configLevel == null)
            {
                return false;
            }

            //积分还不够
            if (playerScore < configLevel.NeedScore)
            {
                return false;
            }

            if (role.GetItemNum(1182) < configLevel.Cost)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any slot other than 1 to 3 maps to "Res", including 0 or 5.
        /// </summary>
        public string GetSlotAttrType(int slot)
        {
            if (slot == 1)
            {
                return "Atk";
            }

            if (slot == 2)
            {
                return "Hp";
            }

            if (slot == 3)
            {
                return "Def";
            }

            return "Res";
        }

        /// <summary>
        /// Returns 0 when the skill or the drone config is missing, and logs an error only in the
        /// config case.
        /// </summary>
        public int GetDroneIdBySkill(int skillId)
        {
            //技能配置
            var skill = UnitSkillConfigCategory.Instance.GetSkill(skillId);
            if (skill == null)
            {
                return 0;
            }

            // The drone id is MainID minus 100500, so MainID 100503 gives 3.
            var droneId = (skill.MainID - 100500);

            var config = DroneConfigCategory.Instance.Get(droneId);
            if (config == null)
            {
                Log.Error($"DroneConfig not found for ID: {droneId}");
            }
            else
            {
                return config.Id;
            }

            return 0;
        }

        /// <summary>
        /// Id 0 from a failed lookup gives model 0, unless a config exists for id 0.
        /// </summary>
        public int GetDroneModelBySkill(int skillId)
        {
            var droneId = this.GetDroneIdBySkill(skillId);
            return DroneConfigCategory.Instance.Get(droneId)?.Model ?? 0;
        }
    }
}
