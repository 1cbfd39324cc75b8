/*
 * Extension helpers for EmblemEns that roll skills from configured pools, apply refine levels,
 * pack and unpack integer keys, and run the checks that gate reset, refine, star-up and back
 * actions. Two packing schemes are used. A ClassId above HOLYCLASSID is mainKey*100+subKey, and
 * each slot value is skillId*1000+level. Generate reads the config through GetConfig and
 * dispatches on its EmblemType. Every Check* method returns the key of the first failed condition,
 * or null when all conditions pass.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class EmblemEnsExtension
    {
        public const int SLOTCOUNT = 4;
        public const int SKILLCOUNT = 2;
        /// <summary>
        /// A ClassId above this value is treated as a packed key, and only its main part selects
        /// the config.
        /// </summary>
        public const int HOLYCLASSID = 100000;

        /// <summary>
        /// type and isTemp matter only for Common emblems. Holy emblems always roll a single skill.
        /// </summary>
        public static void Generate(this EmblemEns self, int type = 0, bool isTemp = false)
        {
            EmblemConfig cfg = self.GetConfig();
            EmblemType emblemType = cfg.EmblemType;
            switch (emblemType)
            {
                case EmblemType.Common:
                {
                    self.GenerateCommonEmblem(cfg.Quality, type, isTemp);
                    break;
                }
                case EmblemType.Holy:
                {
                    self.GenerateHolyEmblem(cfg);
                    break;
                }
            }
        }

        public static void GenerateCommonEmblem(this EmblemEns self, int quality, int type, bool isTemp)
        {
            // If no pool group or pool is found, the emblem is left unchanged.
            EmblemPoolGroupConfig configGroup = EmblemPoolConfigCategory.Instance.GetConfig(quality, type);
            if (configGroup == null)
            {
                return;
            }

            EmblemPoolConfig pool = configGroup.GetRandomConfig(RandomX.I);
            if (pool == null)
            {
                return;
            }

            // Each entry of pool.Skills is a level, and the number of entries decides how many
            // slots are filled.
            int length = pool.Skills?.Length ?? 0;
            if (length > 0)
            {
                if (isTemp)
                {
                    // TempSlots is cleared only when a temp roll actually has skills. Permanent
                    // Slots are never cleared and are only overwritten index by index.
                    self.TempSlots?.Clear();
                }

                int subKey = 0;
                for (int i = 0, ii = pool.Skills.Length; i < ii; i++)
                {
                    // The first pick passes 0, and each later pick passes the previous skill's id
                    // to GetRandomSkill.
                    EmblemSkillConfig skill = EmblemSkillConfigCategory.Instance.GetRandomSkill(subKey);
                    if (isTemp)
                    {
                        subKey = skill.Id;
                        self.AddTempSkill(i, skill.Id, pool.Skills[i]);
                    }
                    else
                    {
                        subKey = skill.Id;
                        self.AddSkill(i, skill.Id, pool.Skills[i]);
                    }
                }
            }
        }

        public static void GenerateHolyEmblem(this EmblemEns self, EmblemConfig cfg)
        {
            // A holy emblem gets one skill in slot 0 at the config's SkillLv.
            EmblemSkillConfig skill = EmblemSkillConfigCategory.Instance.GetRandomSkill(0);
            self.AddSkill(0, skill.Id, cfg.SkillLv);
        }

        public static void AddSkill(this EmblemEns self, int slot, int skill, int level)
        {
            self.Slots ??= new List<int>();
            // Pads with zeros up to the slot. For example, an empty list and slot 2 give
            // [0,0,key].
            for (int i = self.Slots.Count; i <= slot; i++)
            {
                self.Slots.Add(0);
            }

            self.Slots[slot] = GetSkillKey(skill, level);
            // Reassigning the same list runs the Slots setter, if it has one, after the in-place
            // edit.
            self.Slots = self.Slots;
        }

        public static void AddTempSkill(this EmblemEns self, int slot, int skill, int level)
        {
            self.TempSlots ??= new List<int>();
            for (int i = self.TempSlots.Count; i <= slot; i++)
            {
                self.TempSlots.Add(0);
            }

            self.TempSlots[slot] = GetSkillKey(skill, level);
            // Reassigns TempSlots to itself for the same reason as AddSkill.
            self.TempSlots = self.TempSlots;
        }

        /// <summary>
        /// 升级
        /// </summary>
        public static void UpgradeEmblem(this EmblemEns self)
        {
            // Reads the config for the next level before incrementing, then overwrites the stats
            // with that row. There is no bound check here; CheckEmblemRefine holds the max-level
            // and cost checks.
            EmblemRefineConfig cfg = EmblemRefineConfigCategory.Instance.Get(self.Level + 1);
            self.Level += 1;
            self.Attr = cfg.Attr;
            self.CD = cfg.SkillCd;
            self.SkillLevel = cfg.SkillLv;
            self.ExtQuality = cfg.AddQuality;
        }

        public static List<string> GetLogSkills(this EmblemEns self)
        {
            // Returns the packed slot values as strings, or null when the list is null or empty.
            if ((self.Slots?.Count ?? 0) > 0)
            {
                List<string> machines = new List<string>();
                foreach (var i in self.Slots)
                {
                    machines.Add(i.ToString());
                }

                return machines;
            }

            return null;
        }

        public static List<string> GetLogTempSkills(this EmblemEns self)
        {
            if ((self.TempSlots?.Count ?? 0) > 0)
            {
                List<string> machines = new List<string>();
                foreach (var i in self.TempSlots)
                {
                    machines.Add(i.ToString());
                }

                return machines;
            }

            return null;
        }

        public static int BuildKey(int key, int subKey)
        {
            // Example: BuildKey(1234, 5) gives 123405, and GetMainKey and GetSubKey return 1234
            // and 5. subKey must stay below 100 to round-trip.
            return key * 100 + subKey;
        }

        public static int GetMainKey(long value)
        {
            return (int)(value / 100);
        }

        public static int GetSubKey(long value)
        {
            return (int)(value % 100);
        }

        public static int GetMainKey(this int value) => GetMainKey((long)value);

        public static int GetSubKey(this int value) => GetSubKey((long)value);

        public static int GetAmount(this EmblemEns self)
        {
            // Free copies are Amount minus the number of equipers, and a null Equipers list counts
            // as 0.
            return self.Amount - self.GetUsed();
        }

        public static int GetUsed(this EmblemEns self)
        {
            return self.Equipers?.Count ?? 0;
        }

        public static EmblemConfig GetConfig(this EmblemEns self)
        {
            // For example, ClassId 123405 loads config 1234. A ClassId up to 100000 is used as-is.
            if (self.ClassId > HOLYCLASSID)
            {
                return EmblemConfigCategory.Instance.Get(GetMainKey(self.ClassId));
            }
            else
            {
                return EmblemConfigCategory.Instance.Get(self.ClassId);
            }
        }

        public static int GetSkillKey(int id, int level)
        {
            // Example: id 17 and level 3 pack to 17003. The level must stay below 1000.
            return id * 1000 + level;
        }

        public static int GetSkillId(int data)
        {
            return data / 1000;
        }

        public static int GetSkillLevel(int data)
        {
            return data % 1000;
        }

        public static int GetQuality(this EmblemEns self)
        {
            EmblemConfig cfg = self.GetConfig();
            // ExtQuality comes from refining (UpgradeEmblem), so the effective quality can exceed
            // the config quality.
            return cfg.Quality + self.ExtQuality;
        }

        public static int GetSkillId(this EmblemEns self, int slot, int level)
        {
            // Returns 0 when the slot is beyond the list or the list is null.
            if ((self.Slots?.Count ?? 0) > slot)
            {
                int data = self.Slots[slot];
                return GetSkillId(data);
            }

            return 0;
        }

        public static (int, int) GetSkillInfo(this EmblemEns self, int slot)
        {
            return GetSkillInfo(self.Slots, slot, self.SkillLevel);
        }

        public static (int, int) GetTempSkillInfo(this EmblemEns self, int slot)
        {
            return GetSkillInfo(self.TempSlots, slot, self.SkillLevel);
        }

        private static (int, int) GetSkillInfo(List<int> slots, int slot, int skillLevel)
        {
            if ((slots?.Count ?? 0) > slot)
            {
                int data = slots[slot];
                int skillId = GetSkillId(data);
                int skillLevel2 = GetSkillLevel(data);
                int maxLevel = EmblemSkillConfigCategory.Instance.Get(skillId).MaxLevel;
                // The effective level is the stored level plus the emblem's SkillLevel, capped at
                // the skill's MaxLevel. For example, 17003 with SkillLevel 2 and MaxLevel 4 gives
                // (17, 4).
                int level = Math.Min(maxLevel, skillLevel2 + skillLevel);
                return (skillId, level);
            }

            return (0, 0);
        }

        public static EmblemType GetSlotEmblemType(int slot)
        {
            // Slots 0–1 are Common and 2–3 are Holy. Any other slot also falls back to Common.
            switch (slot)
            {
                case 0:
                case 1:
                {
                    return EmblemType.Common;
                }
                case 2:
                case 3:
                {
                    return EmblemType.Holy;
                }
            }

            return EmblemType.Common;
        }

        public static EmblemBackConfig GetBackConfig(this EmblemEns self)
        {
            return EmblemBackConfigCategory.Instance.Get(GetMainKey(self.ClassId));
        }

        public static EmblemCostConfig GetCostConfig(this EmblemEns self)
        {
            return EmblemCostConfigCategory.Instance.GetCostConfig(GetMainKey(self.ClassId));
        }

        public static string CheckCommonEmblem(this EmblemEns self)
        {
            if (self.GetConfig().EmblemType != EmblemType.Common)
            {
                return "Data_Error";
            }

            return null;
        }

        public static string CheckHolyEmblem(this EmblemEns self)
        {
            if (self.GetConfig().EmblemType != EmblemType.Holy)
            {
                return "Data_Error";
            }

            return null;
        }

        public static string CheckEmblemReset(this EmblemEns self, Player player, bool rare = false, bool showTip = false)
        {
            var quality = self.GetQuality();
            // Reset is allowed only for quality above Green and not above Gold. Gold and item
            // costs come from the reset row for that quality.
            if (quality.IsQualitySmallerOrEqual(Quality.Green) || quality.IsQualityGreater(Quality.Gold))
            {
                return "Emblem_Reset_QualityLimit";
            }

            var resetCfg = EmblemResetConfigCategory.Instance.Get(quality);

            if (!player.CheckGold(resetCfg.Gold))
            {
                return "NotEnough_Gold";
            }

            if (!player.CheckCost(resetCfg.Item, resetCfg.Amount))
            {
                return "NotEnough_Item";
            }

            return null;
        }

        public static string CheckEmblemRefine(this EmblemEns self, Player player, bool showTip = false)
        {
            var quality = self.GetQuality();
            // Refine needs quality at least Red and below Gold, and a level below the table's
            // MaxId. It then checks the item cost of the next level's row.
            if (quality.IsQualitySmaller(Quality.Red) || quality.IsQualityGreaterOrEqual(Quality.Gold))
            {
                return "Emblem_Refine_QualityLimit";
            }

            if (self.Level >= EmblemRefineConfigCategory.Instance.MaxId)
            {
                return "Emblem_Refine_MaxLevel";
            }

            var value = self.Level + 1;
            var cfg = EmblemRefineConfigCategory.Instance.Get(value);

            if (!player.CheckCost(cfg.Item, cfg.Amount))
            {
                return "NotEnough_Item";
            }

            return null;
        }

        public static string CheckEmblemStar(this EmblemEns emblem, bool isEquip = false, bool needSource = true)
        {
            var emblemCfg = emblem.GetConfig();

            // Uses the config quality only, without ExtQuality. An emblem not being equipped must
            // also have a free copy.
            if (emblemCfg.Quality.IsQualityGreaterOrEqual(Quality.Gold))
            {
                return "Emblem_MaxStar";
            }

            if (!isEquip)
            {
                if (emblem.GetAmount() < 1)
                {
                    return "NotEnough_Material";
                }
            }

            var costCfg = emblem.GetCostConfig();
            // The material is the emblem built from ItemId1 with this emblem's sub key. If that is
            // this same unequipped emblem, one extra copy is needed, for example ItemNum1 2
            // becomes 3.
            var otherId = EmblemEnsExtension.BuildKey(costCfg.ItemId1, EmblemEnsExtension.GetSubKey(emblem.ClassId));
            var amount = !isEquip && emblem.ClassId == otherId ? costCfg.ItemNum1 + 1 : costCfg.ItemNum1;

            var other = emblem.Domain?.Emblems.Get(otherId);

            // A missing domain or material emblem counts as zero available.
            if ((other?.GetAmount() ?? 0) < amount)
            {
                return "NotEnough_Material";
            }

            // 这里还需要 判断一下银色圣痕 是否已经开启了鎏金圣痕 开启则不能继续强化银色圣痕
            if (emblem.Lock)
            {
                return "Emblem_Cant_CostLockHoly";
            }
            
            if (!emblem.Domain.CheckCost(costCfg.ItemId2, costCfg.ItemNum2))
            {
                return "NotEnough_Item2";
            }

            return null;
        }

        public static string CheckEmblemBack(this EmblemEns emblem)
        {
            // Sending an emblem back needs at least one unequipped copy and no lock. It also needs
            // a back config and enough diamonds.
            if (emblem.GetAmount() <= 0)
            {
                return "Emblem_Cant_Back";
            }
            // 这里还需要 判断一下银色圣痕 是否已经开启了鎏金圣痕 开启则不能继续强化银色圣痕
            if (emblem.Lock)
            {
                return "Emblem_Cant_CostLockHoly";
            }
            
            var backCfg = emblem.GetBackConfig();

            if (backCfg == null)
            {
                return "Data_Error";
            }
            else
            {
                if (!emblem.Domain.CheckDiamond(backCfg.Diamond))
                {
                    return "NotEnough_Diamond";
                }
            }

            return null;
        }
    }
}
