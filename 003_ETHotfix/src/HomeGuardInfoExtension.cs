/*
 * Extension methods on HomeGuardInfo that read and edit the guard team, build the battle payload,
 * roll assist picks and answer reward and unlock checks. The team lives in the Slots dictionary:
 * each key is a slot number as a string, and each value is cast to DData and read through its
 * "iid" entry. GetTeamDb builds on GetSlotInfos and GetEndlessEnemyLevel. GetAssists draws every
 * pick from one seeded RandomX, passing it through GetRandomAssistUnit, GetRandomAssistBaseEquip
 * and GetRandomAssistUpEquip, and the last of these relies on CheckEquipMax. Endless reward
 * progress is a single counter, EndlessReward, read as three entries per round.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class HomeGuardInfoExtension
    {
        /// <summary>
        /// Returns true at the first slot whose "iid" equals iid; a null or empty Slots dictionary
        /// gives false.
        /// </summary>
        public static bool InTeam(this HomeGuardInfo self, long iid)
        {
            if (self.Slots!=null && self.Slots.Count > 0)
            {
                foreach (DData value in self.Slots.Values)
                {
                    if (value.QueryLong("iid") == iid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the slot keys listed in GlobalConstant.HomeGuardSlotGuard are looked up, as
        /// strings, so units in other slots do not count. Returns true once any of those slots
        /// holds an iid above 0.
        /// </summary>
        public static bool CheakTeam(this HomeGuardInfo self)
        {
            if (self.Slots != null && self.Slots.Count > 0)
            {
                foreach (var value in GlobalConstant.HomeGuardSlotGuard)
                {
                    if (self.Slots.TryGetValue(value.ToString(), out object data))
                    {
                        if (((DData)data).QueryLong("iid")>0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the first slot holding iid by replacing its value with a new DData and returns
        /// that slot key, or null when the unit is not in the team. The InTeam guard also ensures
        /// Slots is non-null before it is enumerated.
        /// </summary>
        public static string DownUnit(this HomeGuardInfo self, long iid)
        {
            if (self.InTeam(iid))
            {
                foreach (var key in self.Slots)
                {
                    if (((DData)key.Value).QueryLong("iid") == iid)
                    {
                        // The method returns right after this Set, so the enumeration does not
                        // continue once the dictionary has been modified.
                        self.Slots.Set(key.Key, new DData());
                        // Assigns Slots to itself so that the property setter runs with the
                        // changed dictionary.
                        self.Slots = self.Slots;
                        return key.Key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when another slot holds a different instance (a different IID) with the
        /// same UnitId as iid. It is false when iid does not resolve through Domain.GetUnit. Slot
        /// ids that do not resolve are skipped, and the unit's own slot is excluded by the id !=
        /// go.IID test.
        /// </summary>
        public static bool CheckSameInTeam(this HomeGuardInfo self, long iid) 
        {
            UnitEns go = self.Domain.GetUnit(iid);
            if (go == null)
            {
                return false;
            }

            if (self.Slots != null && self.Slots.Count > 0)
            {
                foreach (DData value in self.Slots.Values)
                {
                    long id = value.QueryLong("iid");
                    
                    UnitEns tempGo = self.Domain.GetUnit(id);
                    if (tempGo != null)
                    {
                        if (tempGo.UnitId == go.UnitId && id != go.IID)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 守护战斗玩家部队信息
        /// </summary>
        public static DData GetTeamDb(this HomeGuardInfo self, int level, int quality, int battleId, bool isEndless = false)
        {
            // The payload is a root DData keyed by ActorId. It holds a nested "team" with Shape
            // fixed at 100, the slot infos, and a slot list with guard slots first and charger
            // slots after. The battle id is stored under "lv".
            DData team = new DData("ActorId", self.Domain.ActorId);
            DData data = new DData();
            data.SetInt("Shape", 100);
            data.Set("SlotInfos", self.GetSlotInfos(level, quality));
            List<int> slots = new List<int>();
            foreach (var slot in GlobalConstant.HomeGuardSlotGuard)
            {
                slots.Add(slot);
            }
            foreach (var slot in GlobalConstant.HomeGuardSlotCharger)
            {
                slots.Add(slot);
            }
            data.Set("slots", slots);
            team.Set("team", data);
            team.Set("lv", battleId);
            team.Set("isEndless", isEndless);
            // enemyLevel always comes from the endless table, even when isEndless is false.
            team.Set("enemyLevel", self.GetEndlessEnemyLevel());
            return team;
        }

        /// <summary>
        /// 导出守护槽位单位数据
        /// </summary>
        public static List<DData> GetSlotInfos(this HomeGuardInfo self, int level, int quality)
        {
            // The first entry is a fixed unit 90200 at slot 10000 with the given level. Each slot
            // with an iid above 0 is then looked up in UnitContainer, falling back to SpecialUnit,
            // and units found in neither are dropped.
            List<DData> slots = new List<DData>();
            UnitContainer container = self.Domain.UnitContainer;
            DData data = new DData();
            data.Set("UnitId", 90200);
            data.Set("Level", level);
            data.Set("Slot", 10000);
            slots.Add(data);

            foreach (var value in self.Slots)
            {
                long id = ((DData)value.Value).QueryLong("iid");
                if (id > 0)
                {
                    UnitEns ens = container.GetUnit(id);
                    if (ens == null)
                    {
                        ens = self.Domain.SpecialUnit.GetSpecialUnit(id);
                    }

                    if (ens != null)
                    {
                        DData temp = ens.ExportBastData(level, quality);
                        // The slot key is parsed with int.Parse, so a non-numeric key throws
                        // FormatException.
                        temp.Set("Slot", int.Parse(value.Key));
                        slots.Add(temp);
                    }
                }
            }

            // Entries are reordered by each one's SortSlot value instead of the dictionary's
            // iteration order.
            slots.SortQ((value) =>
            {
                return value.SortSlot();
            });

            return slots;
        }

        /// <summary>
        /// The seed is RandomSeed + AssistLevel, so the same seed and assist level reproduce the
        /// same picks. Unit ids and equipment ids share one list, and each picker excludes whatever
        /// is already in it. The first steps try one unit and one equipment pick, then a fill loop
        /// follows.
        /// </summary>
        public static List<long> GetAssists(this HomeGuardInfo self)
        {
            using RandomX random = RandomX.Get(self.RandomSeed + self.AssistLevel);
            List<long> assist = new List<long>();
            void Action1()
            {
                long id = self.GetRandomAssistUnit(assist, random);
                if (id > 0)
                {
                    assist.Add(id);
                }
            }

            // Offers base equipment while no base equipment is owned, and upgrade equipment
            // afterwards. If the base pick returns 0, no upgrade pick is tried in its place.
            void Action2()
            {
                if (!self.CheckHaveBaseEquip())
                {
                    int equip = self.GetRandomAssistBaseEquip(assist, random);
                    if (equip > 0)
                    {
                        assist.Add(equip);
                        return;
                    }
                }
                else
                {
                    int id = self.GetRandomAssistUpEquip(assist, random);
                    if (id > 0)
                    {
                        assist.Add(id);
                    }
                }

            }


            Action1();
            Action2();

            // The start value is taken once, so the loop runs 3 minus the count at that moment.
            // For example, if both first picks succeed it runs once, and if neither succeeds it
            // runs three times. Picks that come back as 0 are not retried, so fewer than three ids
            // can be returned.
            for (int i = assist.Count; i < 3; i++)
            {
                long item = self.GetRandomAssistUnit(assist, random);
                if (item > 0)
                {
                    // When Select returns 0 the drawn unit is kept; otherwise the unit is
                    // discarded and an equipment pick is tried instead.
                    if (random.Select(0, 1) == 0)
                    {
                        assist.Add(item);
                    }
                    else
                    {
                        Action2();
                    }
                }
                else
                {
                    Action2();
                }
            }

            return assist;
        }

        /// <summary>
        /// Returns true when every UnitLevel entry has lv of at least 5; an empty UnitLevel also
        /// gives true, since 0 == 0.
        /// </summary>
        public static bool CheckUnitMaxLevel(this HomeGuardInfo self)
        {
            int all = 0;
            int full = 0;
            foreach (DData value in self.UnitLevel.Values)
            {
                all++;
                if (value.QueryLong("lv") >= 5)
                {
                    full++;
                }
            }

            return all == full;
        }

        /// <summary>
        /// Candidates are the UnitLevel keys, parsed with long.Parse, whose lv is below 5, whose id
        /// is above 0 and which are not in remove. Returns 0 when none remain.
        /// </summary>
        public static long GetRandomAssistUnit(this HomeGuardInfo self, List<long> remove, RandomX random)
        {
            List<long> ids = new List<long>();
            foreach (var value in self.UnitLevel)
            {
                long id = long.Parse(value.Key);
                if (((DData)value.Value).QueryLong("lv") < 5 &&
                (!remove.Contains(id)) &&
                    id > 0)
                {
                    ids.Add(id);
                }
            }

            if (ids.Count == 0)
            {
                return 0;
            }

            return random.SelectItem(ids);
        }

        /// <summary>
        /// 获取随机基础装备
        /// </summary>
        public static int GetRandomAssistBaseEquip(this HomeGuardInfo self, List<long> remove, RandomX random)
        {
            // No base equipment is offered once six equipment entries are owned.
            if (self.Equip.Count>=6)
            {
                return 0;
            }
            List<int> ids = new List<int>();
            // Base ids are filtered only against remove.
            List<int> pool = HomeGuardEquipConfigCategory.Instance.GetBaseList();

            for (int i = 0; i < pool.Count; i++)
            {
                if (!remove.Contains(pool[i]))
                {
                    ids.Add(pool[i]);
                }
            }

            if (ids.Count == 0|| self.Equip.Count>=6)
            {
                return 0;
            }
            return random.SelectItem(ids);
        }

        /// <summary>
        /// 获取随机升级装备
        /// </summary>
        public static int GetRandomAssistUpEquip(this HomeGuardInfo self, List<long> remove, RandomX random)
        {
            // For each owned base equipment that is not yet maxed, the candidates are its child
            // ids that are neither owned nor in remove. Returns 0 when there are none.
            List<int> ids = new List<int>();
            List<int> pool = HomeGuardEquipConfigCategory.Instance.GetBaseList();

            List<int> equipIds = new List<int>();
            if (self.Equip != null && self.Equip.Count > 0)
            {
                foreach (DData value in self.Equip.Values)
                {
                    equipIds.Add(value.QueryInt("id"));
                }
            }

            for (int i = 0; i < pool.Count; i++)
            {
                if (!equipIds.Contains(pool[i]))
                {
                    continue;
                }

                if (self.CheckEquipMax(pool[i]))
                {
                    continue;
                }

                List<int> childs = HomeGuardEquipConfigCategory.Instance.GetChildList(pool[i]);
                for (int j = 0; j < childs.Count; j++)
                {
                    int temp = childs[j];
                    if (equipIds.Contains(temp))
                    {
                        continue;
                    }

                    if (remove.Contains(temp))
                    {
                        continue;
                    }
                    ids.Add(temp);
                }
            }

            if (ids.Count == 0)
            {
                return 0;
            }
            return random.SelectItem(ids);
        }

        /// <summary>
        /// 是否已注册基础装备
        /// </summary>
        public static bool CheckHaveBaseEquip(this HomeGuardInfo self)
        {
            // An entry whose config lookup returns null is skipped and does not count as base
            // equipment.
            if (self.Equip==null || self.Equip.Count==0)
            {
                return false;
            }

            foreach (DData value in self.Equip.Values)
            {
                int id = value.QueryInt("id");
                var config = HomeGuardEquipConfigCategory.Instance.Get(id);
                if (config!=null && config.IsBaseEquip)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 装备是否满级
        /// </summary>
        public static bool CheckEquipMax(this HomeGuardInfo self, int id)
        {
            // Returns true only when every child id of the given equipment is among the owned
            // equipment ids; an equipment with no children gives true.
            List<int> ids = new List<int>();
            if (self.Equip != null && self.Equip.Count > 0)
            {
                foreach (DData value in self.Equip.Values)
                {
                    ids.Add(value.QueryInt("id"));
                }
            }

            List<int> child = HomeGuardEquipConfigCategory.Instance.GetChildList(id);
            for (int i = 0; i < child.Count; i++)
            {
                if (!ids.Contains(child[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 每日重置战斗次数
        /// </summary>
        public static void UpdateDaily(this HomeGuardInfo self)
        {
            // The count is set to 5 outright, whatever was left over.
            self.BattleNum = 5;
        }

        /// <summary>
        /// 是否已有固定位置单位
        /// </summary>
        public static bool CheckSlotLock(this HomeGuardInfo self, int[] lockList)
        {
            // Returns true when some slot in GlobalConstant.HomeGuardSlot that is not in lockList
            // is empty, either missing or with iid 0. Returns false when every unlocked slot is
            // filled. For example, with slots {1,2,3} and lockList {3}, an empty slot 2 gives
            // true. A null or empty lockList or Slots returns true early.
            if (lockList == null || lockList.Length == 0)
            {
                return true;
            }

            if (self.Slots == null || self.Slots.Count == 0)
            {
                return true;
            }

            int[] slots = GlobalConstant.HomeGuardSlot;
            foreach (var slot in slots)
            {
                if(!lockList.Contains(slot))
                {
                    if (self.Slots.TryGetValue(slot.ToString(), out object data))
                    {
                        if (((DData)data).QueryLong("iid") == 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 获取无尽的单位等级
        /// </summary>
        public static int GetEndlessUnitLevel(this HomeGuardInfo self)
        {
            // The index and level arrays are read in parallel, and the first i with EndlessLevel
            // <= index[i] picks level[i]. Past the last threshold the final level is used. For
            // example, with index {10,20} and level {3,6}, an EndlessLevel of 15 gives 6, and 25
            // also gives 6.
            int[] index = CommonConfig.HomeGuardEndlessUnitLevelIndex;
            int[] level = CommonConfig.HomeGuardEndlessUnitLevel;

            for (int i = 0; i < index.Length; i++)
            {
                if(self.EndlessLevel<=index[i])
                {
                    return level[i];
                }
            }

            return level[level.Length - 1];
        }

        /// <summary>
        /// 获取无尽的模拟玩家等级
        /// </summary>
        public static int GetEndlessEnemyLevel(this HomeGuardInfo self)
        {
            // Same threshold lookup as GetEndlessUnitLevel, over the enemy-level arrays.
            int[] index = CommonConfig.HomeGuardEndlessEnemyLevelIndex;
            int[] level = CommonConfig.HomeGuardEndlessEnemyLevel;

            for (int i = 0; i < index.Length; i++)
            {
                if (self.EndlessLevel <= index[i])
                {
                    return level[i];
                }
            }

            return level[level.Length - 1];
        }

        /// <summary>
        /// 获取无尽的关卡
        /// </summary>
        public static int GetEndlessBattleId(this HomeGuardInfo self)
        {
            // Returns the constant 1 whatever the state.
            return 1;
        }

        /// <summary>
        /// 是否可领取大关卡奖励
        /// </summary>
        public static bool CanClaimRewards(this HomeGuardInfo self, int chapter, int index)
        {
            // An entry already recorded by CheckReward cannot be claimed again. Otherwise the
            // config tuple decides: when Item1 is false the answer is false, and when it is true
            // Level must reach Item2.
            if (self.CheckReward(chapter, index))
            {
                return false;
            }

            var reward = HomeGuardLevelConfigCategory.Instance.GetRewardRewardLevel(chapter, index);
            if (!reward.Item1)
            {
                return false;
            }

            return self.Level >= reward.Item2;
        }

        /// <summary>
        /// 是否已解锁下一章节
        /// </summary>
        public static bool CheckUnlockLevel(this HomeGuardInfo self)
        {
            // When no config exists for Level + 1, the result is false. Otherwise it compares the
            // domain's total passed levels with that config's UnlockLevel.
            HomeGuardLevelConfig config = HomeGuardLevelConfigCategory.Instance.Get(self.Level+1);
            if (config==null)
            {
                return false;
            }

            return self.Domain.TotalPassLevel >= config.UnlockLevel;
        }

        /// <summary>
        /// 获取已领取回合
        /// </summary>
        public static int GetEndlessRewardRound(this HomeGuardInfo self)
        {
            // EndlessReward counts claimed entries, three per round, with integer division; for
            // example, 7 gives round 2.
            return self.EndlessReward / 3;
        }

        /// <summary>
        /// 是否已领取无尽奖励
        /// </summary>
        public static bool CheckEndlessReward(this HomeGuardInfo self, int round, int index)
        {
            // The entry (round, index) maps to the ordinal round*3 + index + 1 and counts as
            // claimed once the counter reaches it. For example, round 1, index 2 gives 6, so
            // claims follow one another in order.
            int value = round * 3 + index + 1;
            return self.EndlessReward >= value;
        }

        /// <summary>
        /// 是否可领取无尽奖励
        /// </summary>
        public static bool CanClaimEndlessRewards(this HomeGuardInfo self, int round, int index)
        {
            if (self.CheckEndlessReward(round, index))
            {
                return false;
            }

            // The required EndlessLevel is the ordinal times 50; for example, round 1, index 2
            // needs 6*50 = 300.
            int consume = (round * 3 + index + 1)*50;
            return self.EndlessLevel >= consume;
        }
    }
}
