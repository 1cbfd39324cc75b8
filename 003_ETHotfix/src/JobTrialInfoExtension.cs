/*
 * Sets up job-trial state for a player: it builds the trial teams and skill slots from the
 * player's PVE setup, refreshes the daily battle count, works out which of four trial types is
 * active on the current server day, and tracks per-type stage and box progress. UpdateDaily and
 * AddVipCardBattleCount share BattleCount, which both keep at or under 200 when they add their
 * regular amounts. Each trial type maps to its own level field, box field and pair of config
 * tables through the switch helpers, which return 0 or null for any type outside 1 to 4.
 * IsDoubleTeam and GetBattleType chain those helpers to read the next stage of today's type.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class JobTrialInfoExtension
    {
        /// <summary>
        /// Copies the PVE teams into the two trial teams, unit-downs slot 501 in each, then builds
        /// a third team, keyed "52", from a fresh slot layout. If the second trial team has Army
        /// parts, the first one found is placed in slot 301. It ends by filling the player's trial
        /// skill and collection slots.
        /// </summary>
        public static void QuickTeam(this JobTrialInfo self)
        {
            var domain = self.Domain;
            domain.Player.TeamContainer.CopyFromPve(50);
            TeamEns temp = domain.GetTeam(TeamType.JobTrial1);
            temp?.UnitDown(501);

            domain.Player.TeamContainer.CopyFromPve(51);
            TeamEns pve = domain.GetTeam(TeamType.JobTrial2);
            pve?.UnitDown(501);
            // Part IDs are read from the second trial team after its UnitDown, so the unit removed
            // from slot 501 is not among them.
            var ids = pve.GetUnitIds();
            List<long> parts = domain.UnitContainer.GetPartIIDs(UnitType.Army, ids);

            DData data = new DData();
            // The new team is generated from a DData filled with slot 10000 and the castle's IID.
            RoleSystem.BuildTeamSlot(data, 10000, self.Domain.Castle.IID);
            TeamEns team = domain.Player.TeamContainer.New(52.ToString(), RoleSystem.GenerateTeam(data)) as TeamEns;

            if (parts != null && parts.Count>0)
            {
                var part = self.Domain.UnitContainer.GetUnit(parts[0]);
                if (part!=null)
                {
                    team.UnitUp(301, part);
                }
            }

            self.Domain.Player.QuickSkillJob();
            self.Domain.Player.QuickCollection();
        }

        /// <summary>
        /// Fills skill slots in two passes: first the player's PVE slot skills in order under
        /// source JobTrial, then up to GetShapeUnlockSlot() shape skills under source JobTrial2,
        /// starting again at index 0.
        /// </summary>
        private static void QuickSkillJob(this Player self)
        {
            int count = 0;

            var skills = self.GetSkillSlots(BattleBehaviourType.Pve);
            if (skills != null)
            {
                for (int i = 0; i < skills.Count; i++)
                {
                    self.SetSlotSkill(i, skills[i], (int)SkillSlotSourceType.JobTrial);
                }
            }


            count = self.GetShapeUnlockSlot();
            if (count > 0)
            {
                List<ShapesConfig> configs = new List<ShapesConfig>();
                var manager = ShapesConfigCategory.Instance.GetAll();
                foreach (IConfig config in manager)
                {
                    var temp = config as ShapesConfig;

                    // A shape is a candidate only if it has a skill, the player has that skill at
                    // level 1 or above, and the skill is not already among the PVE slot skills.
                    if (temp.Skill > 0 && self.GetShapeSkillLevel(temp.Skill) > 0 && !skills.Contains(temp.Skill))
                    {
                        configs.Add(temp);
                    }
                }
                // Ordered by GetShapeSkillScoreJob; the loop below then takes the first entries in
                // that order.
                configs.SortQ((a) =>
                {
                    return a.GetShapeSkillScoreJob(self);
                });

                // Stops early when there are fewer candidates than unlocked slots, so extra slots
                // are left unchanged.
                for (int i = 0; i < count; i++)
                {
                    if (i >= configs.Count)
                    {
                        break;
                    }
                    self.SetSlotSkill(i, configs[i].Skill, (int)SkillSlotSourceType.JobTrial2);
                }
            }
        }
        /// <summary>
        /// Packs a sort key into one ulong: the config's Sort value at offset 0 with width 7 and
        /// the player's skill level at offset 7 with width 20, so the level outweighs Sort and Sort
        /// only separates equal levels.
        /// </summary>
        private static ulong GetShapeSkillScoreJob(this ShapesConfig self, Player player)
        {
            ulong score = 0;

            score.SetSortValueBits(0, 7, self.Sort, false);
            score.SetSortValueBits(7, 20, player.GetShapeSkillLevel(self.Skill), false);

            return score;
        }

        /// <summary>
        /// Same two-pass pattern as QuickSkillJob, for collection skills: PVE collection skills
        /// first under JobTrial, then up to GetCollectUnlockSlot() extra skills under JobTrial2
        /// from index 0.
        /// </summary>
        private static void QuickCollection(this Player self)
        {
            int count = 0;

            var skills = self.GetCollectionSkills(BattleBehaviourType.Pve);
            if (skills != null)
            {
                for (int i = 0; i < skills.Count; i++)
                {
                    self.SetCollectionSkill(i, skills[i], (int)SkillSlotSourceType.JobTrial);
                }
            }


            count = self.GetCollectUnlockSlot();
            if (count > 0)
            {
                List<int> configs = new List<int>();
                var manager = CollectionGroupConfigCategory.Instance.Values;
                foreach (CollectionGroupConfig config in manager)
                {
                    // A group qualifies only with at least one star, a learned skill, and a skill
                    // not already in the PVE collection list.
                    if (self.GetCollectionGroupStar(config.Id) > 0 && self.GetCollectionSkillLevel(config.Skill) > 0 && !skills.Contains(config.Skill))
                    {
                        configs.Add(config.Skill);
                    }
                }
                configs.SortQ((a) =>
                {
                    return a.GetCollectionSkillScore(self);
                });

                for (int i = 0; i < count; i++)
                {
                    if (i >= configs.Count)
                    {
                        break;
                    }
                    self.SetCollectionSkill(i, configs[i], (int)SkillSlotSourceType.JobTrial2);
                }
            }
        }

        /// <summary>
        /// The key holds the skill ID at offset 0 with width 30 and the skill level at offset 40
        /// with width 20, so the level outweighs the ID; the level is written with the last flag
        /// set to true, unlike the ID.
        /// </summary>
        private static ulong GetCollectionSkillScore(this int skill, Player player)
        {
            ulong score = 0;
            score.SetSortValueBits(0, 30, skill, false);
            score.SetSortValueBits(40, 20, player.GetCollectionSkillLevel(skill), true);
            return score;
        }


        /// <summary>
        /// Runs at most once per game day, and not at all until the JobTrial feature is unlocked.
        /// </summary>
        public static void UpdateDaily(this JobTrialInfo self)
        {
            if (!self.Domain.IsUnlock(UnlockKind.JobTrial))
            {
                return;
            }
            // Compared with RefreshTime and divided by 86400 below, so both are counted in
            // seconds.
            int day = DateMgr.Game.GetDayStartTime();

            if (self.RefreshTime >= day)
            {
                return;
            }

            // First refresh: adds 20 and one pending reissue, with no 200 cap on those, then the
            // VIP bonus.
            if(self.RefreshTime <= 0)
            {
                self.BattleCount += 20;
                if(self.Reissue>0)
                {
                    self.BattleCount += self.ReissueNum;
                    self.Reissue -= 1;
                }
                self.AddVipCardBattleCount();
            }
            else
            {
                // On later refreshes the VIP bonus is added once, however many days were missed.
                self.AddVipCardBattleCount();
                // Whole days since the last refresh. Example: BattleCount 190, Reissue 0, three
                // days missed: the first day raises it to 210, which is clamped to 200, and the
                // other two days add nothing.
                int count = (day - self.RefreshTime) / 86400;
                for (int i = 0; i < count; i++)
                {
                    if (self.Reissue > 0)
                    {
                        self.BattleCount += self.ReissueNum;
                        self.Reissue -= 1;
                    }
                    // The reissue amount added above is not capped, so it can push the count past
                    // 200, and then this daily 20 is skipped.
                    if (self.BattleCount<200)
                    {
                        self.BattleCount += 20;
                        if(self.BattleCount>200)
                        {
                            self.BattleCount = 200;
                        }
                    }
                }
            }

            // Stored so that a second call on the same day returns at the RefreshTime check.
            self.RefreshTime = day;
        }

        /// <summary>
        /// Adds 5 while IsInHeroSpiritCard(0) holds, clamped to 200, and adds nothing once the
        /// count is already at 200 or more.
        /// </summary>
        public static void AddVipCardBattleCount(this JobTrialInfo self)
        {
            if (self.Domain.IsInHeroSpiritCard(0))
            {
                if (self.BattleCount < 200)
                {
                    self.BattleCount += 5;
                    if (self.BattleCount > 200)
                    {
                        self.BattleCount = 200;
                    }
                }
            }
        }

        /// <summary>
        /// 职业试炼关卡在第几天
        /// </summary>
        public static int GetBattleTypeDay(this JobTrialInfo self, int battleType)
        {
            // Position of today in a four-day rotation. The C# remainder keeps the sign, so it
            // lies in 0 to 3 only when ServerDay is at least 36.
            int day = (self.Domain.Daily.ServerDay - 36) % 4;
            int value = battleType-1;
            int result = 0;

            // Returns how many days until this type's turn. Example: ServerDay 42 gives day 2, so
            // type 3 gives 0, type 4 gives 1, and type 1 gives 4 - 2 + 0 = 2.
            if (value>day)
            {
                result = value - day;
            }
            else if (value<day)
            {
                result = 4 - day + value;
            }
            else if (value == day) 
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// 职业试炼关卡类型
        /// </summary>
        public static int GetBattleType(this JobTrialInfo self)
        {
            // Returns the first type whose wait is 0; returns 0 when none matches, as happens when
            // the rotation value is negative.
            for (int i = 1; i <= 4; i++)
            {
                if (self.GetBattleTypeDay(i)==0)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Each type reads its own battle table; the result is null for a type outside 1 to 4 or
        /// when Get returns null for that level.
        /// </summary>
        public static int[] GetBattleId(int type, int lv)
        {
            switch (type)
            {
                case 1:
                    return JobTrialBattle1ConfigCategory.Instance.Get(lv)?.Battles;
                case 2:
                    return JobTrialBattle2ConfigCategory.Instance.Get(lv)?.Battles;
                case 3:
                    return JobTrialBattle3ConfigCategory.Instance.Get(lv)?.Battles;
                case 4:
                    return JobTrialBattle4ConfigCategory.Instance.Get(lv)?.Battles;
            }

            return null;
        }

        public static long[] GetBattlePower(int type, int lv)
        {
            switch (type)
            {
                case 1:
                    return JobTrialBattle1ConfigCategory.Instance.Get(lv)?.Powers;
                case 2:
                    return JobTrialBattle2ConfigCategory.Instance.Get(lv)?.Powers;
                case 3:
                    return JobTrialBattle3ConfigCategory.Instance.Get(lv)?.Powers;
                case 4:
                    return JobTrialBattle4ConfigCategory.Instance.Get(lv)?.Powers;
            }

            return null;
        }

        public static List<BonusInfo> GetBattleReward(int type, int lv)
        {
            switch (type)
            {
                case 1:
                    return JobTrialBattle1ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 2:
                    return JobTrialBattle2ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 3:
                    return JobTrialBattle3ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 4:
                    return JobTrialBattle4ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
            }

            return null;
        }

        /// <summary>
        /// Unknown types read as level 0, and AddBattleLevel ignores them.
        /// </summary>
        public static int GetBattleLevel(this JobTrialInfo self, int type)
        {
            switch (type)
            {
                case 1:
                    return self.JobLevel1;
                case 2:
                    return self.JobLevel2;
                case 3:
                    return self.JobLevel3;
                case 4:
                    return self.JobLevel4;
            }
            return 0;
        }

        public static void AddBattleLevel(this JobTrialInfo self, int type)
        {
            switch (type)
            {
                case 1:
                    self.JobLevel1++;
                    break;
                case 2:
                    self.JobLevel2++;
                    break;
                case 3:
                    self.JobLevel3++;
                    break;
                case 4:
                    self.JobLevel4++;
                    break;
            }
        }

        public static int GetBoxLevel(this JobTrialInfo self, int type)
        {
            switch (type)
            {
                case 1:
                    return self.Box1;
                case 2:
                    return self.Box2;
                case 3:
                    return self.Box3;
                case 4:
                    return self.Box4;
            }
            return 0;
        }

        /// <summary>
        /// The highest box ID in the type's box table is taken as the box's top level.
        /// </summary>
        public static int GetBoxMaxLevel(this JobTrialInfo self, int type)
        {
            switch (type)
            {
                case 1:
                    return JobTrialBox1ConfigCategory.Instance.MaxId;
                case 2:
                    return JobTrialBox2ConfigCategory.Instance.MaxId;
                case 3:
                    return JobTrialBox3ConfigCategory.Instance.MaxId;
                case 4:
                    return JobTrialBox4ConfigCategory.Instance.MaxId;
            }
            return 0;
        }

        public static List<BonusInfo> GetBoxReward(int type, int lv)
        {
            switch (type)
            {
                case 1:
                    return JobTrialBox1ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 2:
                    return JobTrialBox2ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 3:
                    return JobTrialBox3ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
                case 4:
                    return JobTrialBox4ConfigCategory.Instance.Get(lv)?.GetBonusInfos();
            }

            return null;
        }

        public static void AddBoxLevel(this JobTrialInfo self, int type)
        {
            switch (type)
            {
                case 1:
                    self.Box1++;
                    break;
                case 2:
                    self.Box2++;
                    break;
                case 3:
                    self.Box3++;
                    break;
                case 4:
                    self.Box4++;
                    break;
            }
        }

        /// <summary>
        /// Returns a status key for box lv, which is tied to battle level lv*5. A box level already
        /// at or above lv gives "Activity_Bonused". Otherwise, with lv 2, a battle level of 10
        /// gives null, 9 gives "Activity_NotFinish" and 11 gives "Activity_Bonused".
        /// </summary>
        public static string CheckBox(this JobTrialInfo self, int type, int lv)
        {
            int target = self.GetBattleLevel(type);
            if (self.GetBoxLevel(type) >= lv)
            {
                return "Activity_Bonused";
            }

            if (target>lv*5 )
            {
                return "Activity_Bonused";
            }
            else if(target< lv * 5)
            {
                return "Activity_NotFinish";
            }

            return null;
        }

        public static bool IsDoubleTeam(this JobTrialInfo self)
        {
            int type = self.GetBattleType();
            // Looks at the next stage of today's type. With no active type (0), GetBattleId
            // returns null and the answer is false.
            int lv = self.GetBattleLevel(type) + 1;
            int[] battles = GetBattleId(type, lv);
            return battles != null && battles.Length > 1;
        }
    }
}
