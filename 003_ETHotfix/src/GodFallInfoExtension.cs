/*
 * Extension methods on GodFallInfo and Player that build teams and skill loadouts for one play
 * mode, mail out unclaimed daily-task and rank rewards, and report join state, service id and
 * score. QuickTeam is the entry point. It rebuilds two groups of teams, where each later team in a
 * group is filled with the already placed units passed as an exclusion list. It then fills two
 * groups of shape-skill slots and two groups of collection-skill slots. Each skill group first
 * copies the player's PVE loadout and then fills the rest with the top candidates ranked by a
 * packed ulong score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public static class GodFallInfoExtension
    {
        /// <summary>
        /// Localized mail texts are resolved once, when the class is first used, and reused by
        /// every expire-bonus mail.
        /// </summary>
        static readonly string Mail_GodFalExpireBonusTitle = Mail.Localize("Mail_GodFalExpireBonusTitle");
        static readonly string Mail_GodFallExpireBonusContent = Mail.Localize("Mail_GodFallExpireBonusContent");

        /// <summary>
        /// Runs the rebuild steps in a fixed sequence: the team groups, which use the role's units,
        /// then the shape-skill groups and collection groups, which use the player.
        /// </summary>
        public static void QuickTeam(this GodFallInfo self)
        {
            var role = self.Domain;

            var player = self.Domain.Player;

            RefreshTeamGroup1(role);

            RefreshTeamGroup2(role);

            QuickSkillGroup1(player);

            QuickSkillGroup2(player);

            QuickCollectionGroup1(player);

            QuickCollectionGroup2(player);
        }

        /// <summary>
        /// Team 46 is filled with the best picks and no exclusions. Team 47 then receives team 46's
        /// unit ids as its exclusion list, so the second team draws from what is left.
        /// </summary>
        private static void RefreshTeamGroup1( Role role)
        {
            var team = role.GetTeam(46);

            if (team == null)
            {
                team = role.Teams.Create(46);
            }
            else
            {
                // An existing team is not reused: it is dropped and a new one is created under the
                // same id, so no earlier placement is carried into the rebuild.
                role.Teams.Drop(46);

                team = role.Teams.Create(46);
            }

            team.QuickTeam( TeamType.God ,GetPoints(role,null));

            // The ids are read before `team` is reassigned below, because afterwards the variable
            // refers to team 47.
            var teamIds = team.GetUnitIds();

            team = role.GetTeam(47);

            if (team == null)
            {
                team = role.Teams.Create(47);
            }
            else
            {
                role.Teams.Drop(47);

                team = role.Teams.Create(47);
            }

            team.QuickTeam( TeamType.God, GetPoints(role, teamIds));
        }

        /// <summary>
        /// Same pattern with three teams, and the exclusions accumulate. Team 48 has none, team 56
        /// excludes team 48's units, and team 57 excludes the units of both 48 and 56.
        /// </summary>
        private static void RefreshTeamGroup2(Role role)
        {
            var team = role.GetTeam(48);

            if (team == null)
            {
                team = role.Teams.Create(48);
            }
            else
            {
                role.Teams.Drop(48);

                team = role.Teams.Create(48);
            }

            team.QuickTeam(TeamType.God, GetPoints(role, null));

            var teamIds = team.GetUnitIds().ToList();

            team = role.GetTeam(56);

            if (team == null)
            {
                team = role.Teams.Create(56);
            }
            else
            {
                role.Teams.Drop(56);

                team = role.Teams.Create(56);
            }

            team.QuickTeam(TeamType.God, GetPoints(role, teamIds));

            // After this line teamIds holds the units of teams 48 and 56 together, which is the
            // exclusion set for team 57.
            teamIds.AddRange(team.GetUnitIds());

            team = role.GetTeam(57);

            if (team == null)
            {
                team = role.Teams.Create(57);
            }
            else
            {
                role.Teams.Drop(57);

                team = role.Teams.Create(57);
            }

            team.QuickTeam(TeamType.God, GetPoints(role, teamIds));
        }

        /// <summary>
        /// Builds the slot-id to unit-id map used to fill a team. It walks every UnitSlotConfig in
        /// order. Slots 10000 and 202 are left out, and 105, 106 and 501 are set to 0. Slots 201,
        /// 301, 302 and 304 each take the first entry of the charger, army, turret or armor list,
        /// or 0 when that list is empty. Every other slot takes the next Guard hero in list order.
        /// Dictionary.Add would throw if a slot id appeared twice.
        /// </summary>
        private static Dictionary<int, long> GetPoints( Role role, IEnumerable<int> excludeList)
        {
            // These candidate lists are fetched once per call with the same exclusion list. A null
            // list is passed for the first team of each group.
            var highLevelHeros = role.UnitContainer.GetHighLevelHeroIIDs(UnitType.Guard,excludeList);
            var highChargers = role.UnitContainer.GetHighLevelHeroIIDs(UnitType.Charger, excludeList);

            var highArmys = role.UnitContainer.GetPartIIDs(UnitType.Army, excludeList,null,true);
            var highTurrets = role.UnitContainer.GetPartIIDs(UnitType.Turret, excludeList, null, true);
            var highArmors = role.UnitContainer.GetPartIIDs(UnitType.Armor, excludeList, null, true);

            var points = new Dictionary<int,long>();

            var configs = UnitSlotConfigCategory.Instance.GetAll();

            // Cursor into highLevelHeros. It advances only when a hero is actually placed.
            var index = 0;

            for (var i = 0; i < configs.Length; i++)
            {
                var config = configs[i] as UnitSlotConfig;

                if (config.Id == 10000 || config.Id == 202)
                {
                    continue;
                }

                if (config.Id == 105 || config.Id==106|| config.Id == 501)
                {
                    points.Add(config.Id,0);  
                }
                else if (config.Id == 201)
                {
                    points.Add(config.Id, highChargers.Count>0?highChargers[0]:0);
                }
                else if (config.Id == 301)
                {
                    points.Add(config.Id, highArmys.Count > 0 ? highArmys[0] : 0);
                }
                else if (config.Id == 302)
                {
                    points.Add(config.Id, highTurrets.Count > 0 ? highTurrets[0] : 0);
                }
                else if (config.Id == 304)
                {
                    points.Add(config.Id, highArmors.Count > 0 ? highArmors[0] : 0);
                }
                else
                {
                    // Example: if the Guard list is [7, 9] and three generic slots appear in
                    // config order, they get 7, 9 and 0. Once the list runs out, every later
                    // generic slot stays 0.
                    points.Add(config.Id, highLevelHeros.Count > index? highLevelHeros[index++] : 0);
                }
            }

            return points;
        }

        /// <summary>
        /// Copies the PVE active skills position by position into slot group 116. It then fills
        /// group 117 with shape skills the player has levelled that are not already in the PVE
        /// list, ranked by GetShapeSkillScore.
        /// </summary>
        private static void QuickSkillGroup1( Player player)
        {
            var activeSkills = player.GetSkillSlots( BattleBehaviourType.Pve);

            if (activeSkills != null)
            {
                for (var i = 0; i < activeSkills.Count; i++)
                {
                    player.SetSlotSkill(i, activeSkills[i], 116);
                }
            }

            // Number of shape-skill slots unlocked. With 0 or less, only the PVE copy is done.
            var shapeSkillCnt = player.GetShapeUnlockSlot();

            if (shapeSkillCnt>0)
            {
                var shapes = new List<ShapesConfig>();

                foreach (ShapesConfig config in ShapesConfigCategory.Instance.GetAll())
                {
                    if (config.Skill >0 
                        && player.GetShapeSkillLevel(config.Skill) > 0
                        && !activeSkills.Contains(config.Skill))
                    {
                        shapes.Add(config);
                    }
                }

                shapes.SortQ((a) =>
                {
                    return GetShapeSkillScore(a, player);
                },false);

                // Takes at most shapeSkillCnt candidates. If fewer qualify, the loop stops early
                // and the remaining slots are not written.
                for (var i = 0; i < shapeSkillCnt; i++)
                {
                    if (i>= shapes.Count)
                    {
                        break;
                    }

                    player.SetSlotSkill(i, shapes[i].Skill,117);
                }
            }
        }

        /// <summary>
        /// Like QuickSkillGroup1, but it copies the PVE list into group 118 and fills two shape
        /// groups, 126 and 127. Picks made for 126 are appended to activeSkills, so the pass for
        /// 127 never repeats them.
        /// </summary>
        private static void QuickSkillGroup2(Player player)
        {
            var activeSkills = player.GetSkillSlots(BattleBehaviourType.Pve);

            if (activeSkills != null)
            {
                for (var i = 0; i < activeSkills.Count; i++)
                {
                    player.SetSlotSkill(i, activeSkills[i], 118);
                }
            }

            var shapeSkillCnt = player.GetShapeUnlockSlot();

            if (shapeSkillCnt > 0)
            {
                var shapes = new List<ShapesConfig>();

                var configs = ShapesConfigCategory.Instance.GetAll();

                for (var i = 0; i < configs.Length; i++)
                {
                    var config = configs[i] as ShapesConfig;

                    if (config.Skill > 0 &&
                        player.GetShapeSkillLevel(config.Skill) > 0
                        && !activeSkills.Contains(config.Skill))
                    {
                        shapes.Add(config);
                    }
                }

                shapes.SortQ((a) =>
                {
                    return GetShapeSkillScore(a, player);
                }, false);

                for (var i = 0; i < shapeSkillCnt; i++)
                {
                    if (i >= shapes.Count)
                    {
                        break;
                    }

                    player.SetSlotSkill(i, shapes[i].Skill, 126);

                    // Recording the pick here is what excludes it from the candidate rebuild
                    // below.
                    activeSkills.Add(shapes[i].Skill);
                }

                // The candidates are rebuilt rather than reused because the exclusion list has
                // grown. Example: with 2 slots and candidates A > B > C > D, group 126 gets A and
                // B and group 127 gets C and D.
                shapes.Clear();

                for (var i = 0; i < configs.Length; i++)
                {
                    var config = configs[i] as ShapesConfig;

                    if (config.Skill > 0 &&
                        player.GetShapeSkillLevel(config.Skill) > 0
                        && !activeSkills.Contains(config.Skill))
                    {
                        shapes.Add(config);
                    }
                }

                shapes.SortQ((a) =>
                {
                    return GetShapeSkillScore(a, player);
                }, false);

                for (var i = 0; i < shapeSkillCnt; i++)
                {
                    if (i >= shapes.Count)
                    {
                        break;
                    }

                    player.SetSlotSkill(i, shapes[i].Skill, 127);
                }
            }
        }

        /// <summary>
        /// Ranking key for a shape skill. config.Sort is written at bit offset 0 with width 7, and
        /// the player's level for that skill at offset 7 with width 20, so the level lies in the
        /// higher bits.
        /// </summary>
        static ulong GetShapeSkillScore( ShapesConfig config, Player player)
        {
            ulong score = 0;

            score.SetSortValueBits(0,7, config.Sort);

            score.SetSortValueBits(7, 20, player.GetShapeSkillLevel(config.Skill));

            return score;
        }
        /// <summary>
        /// Copies the PVE collection skills into group 116. It then fills group 117 from collection
        /// groups that have at least one star and a levelled skill not already in the PVE list,
        /// ranked by GetCollectionSkillScore.
        /// </summary>
        private static void QuickCollectionGroup1(Player player)
        {
            var skills = player.GetCollectionSkills(BattleBehaviourType.Pve);

            if (skills != null)
            {
                for (var i = 0; i < skills.Count; i++)
                {
                    player.SetCollectionSkill(i, skills[i], 116);
                }
            }

            var unlockSlot = player.GetCollectUnlockSlot();

            if (unlockSlot>0)
            {
                var groups = new List<int>();

                foreach ( CollectionGroupConfig config in CollectionGroupConfigCategory.Instance.Values)
                {
                    if (player.GetCollectionGroupStar( config.Id)>0 
                        && player.GetCollectionSkillLevel(config.Skill)>0
                        && !skills.Contains(config.Skill))
                    {
                        groups.Add(config.Skill);
                    }
                }

                groups.SortQ((a) =>
                {
                    return GetCollectionSkillScore(a, player);
                }, false);

                for (var i = 0; i < unlockSlot; i++)
                {
                    if (i >= groups.Count)
                    {
                        break;
                    }

                    player.SetCollectionSkill(i, groups[i], 117);
                }
            }
        }

        /// <summary>
        /// Collection counterpart of QuickSkillGroup2: the PVE copy goes into 118, and two filled
        /// groups go into 126 and 127. Skills placed in 126 are added to `skills`, so the second
        /// pass excludes them.
        /// </summary>
        private static void QuickCollectionGroup2(Player player)
        {
            var skills = player.GetCollectionSkills(BattleBehaviourType.Pve);

            if (skills != null)
            {
                for (var i = 0; i < skills.Count; i++)
                {
                    player.SetCollectionSkill(i, skills[i], 118);
                }
            }

            var unlockSlot = player.GetCollectUnlockSlot();

            if (unlockSlot > 0)
            {
                var groups = new List<int>();

                foreach (CollectionGroupConfig config in CollectionGroupConfigCategory.Instance.Values)
                {
                    if (player.GetCollectionGroupStar(config.Id) > 0
                        && player.GetCollectionSkillLevel(config.Skill) > 0
                        && !skills.Contains(config.Skill))
                    {
                        groups.Add(config.Skill);
                    }
                }

                groups.SortQ((a) =>
                {
                    return GetCollectionSkillScore(a, player);
                }, false);

                for (var i = 0; i < unlockSlot; i++)
                {
                    if (i >= groups.Count)
                    {
                        break;
                    }

                    player.SetCollectionSkill(i, groups[i], 126);

                    skills.Add(groups[i]);
                }

                // The candidate list is rebuilt against the extended `skills` list before filling
                // group 127.
                groups.Clear();

                foreach (CollectionGroupConfig config in CollectionGroupConfigCategory.Instance.Values)
                {
                    if (player.GetCollectionGroupStar(config.Id) > 0
                        && player.GetCollectionSkillLevel(config.Skill) > 0
                        && !skills.Contains(config.Skill))
                    {
                        groups.Add(config.Skill);
                    }
                }

                groups.SortQ((a) =>
                {
                    return GetCollectionSkillScore(a, player);
                }, false);

                for (var i = 0; i < unlockSlot; i++)
                {
                    if (i >= groups.Count)
                    {
                        break;
                    }

                    player.SetCollectionSkill(i, groups[i], 127);
                }
            }
        }

        /// <summary>
        /// Ranking key for a collection skill: the skill id sits at offset 0 with width 30, and the
        /// skill level at offset 40 with width 20.
        /// </summary>
        static ulong GetCollectionSkillScore(int skill, Player player)
        {
            ulong score = 0;

            score.SetSortValueBits(0, 30, skill);

            score.SetSortValueBits(40, 20, player.GetCollectionSkillLevel(skill),true);

            return score;
        }

        /// <summary>
        /// Hands Join to the player's action queue under the name "GodFallJoin". The role that Join
        /// receives is supplied by SendAction.
        /// </summary>
        public static void JoinAreaGodFall(this Player player)
        {
            player.SendAction((r) => Join(r),"GodFallJoin");
        }

        /// <summary>
        /// Pays out unclaimed rewards in one mail. Each daily task not yet rewarded is checked:
        /// Join tasks need BattleCount &gt;= NeedValue and Win tasks need WinCount &gt;= NeedValue.
        /// Then every rank tier from the first unrewarded id up to the tier reached by MaxScore is
        /// paid. Each paid task or tier is marked at once, so a later call does not pay it again.
        /// </summary>
        public static void TryDoExpireBonus(this GodFallInfo self)
        {
            var themes = ThemesConfigCategory.Instance.GetThemeList(177);

            // More than one theme for 177 is treated as a config error: it is logged and nothing
            // is paid.
            if (themes.Count > 1)
            {
                Log.Error($"当前存在多个堡垒主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall={177}");

                return;
            }

            var battleCnt = self.BattleCount;

            var winCount = self.WinCount;

            var bonus = BonusInfos.Create();

            foreach (GodFallDailyTaskConfig config in GodFallDailyTaskConfigCategory.Instance.Values)
            {
                if (self.IsDailyReward( config.Id))
                {
                    continue;
                }

                // Task types other than Join and Win have no case and are skipped.
                switch (config.TaskType)
                {
                    case (int)GodFallDailyTaskType.Join:
                        if (battleCnt< config.NeedValue)
                        {
                            // Inside the switch this `continue` moves the foreach on to the next
                            // task.
                            continue;
                        }

                        bonus.Add( config.GetBonusInfos());

                        self.SetDailyReward(config.Id);
                        break;
                    case (int)GodFallDailyTaskType.Win:
                        if (winCount >= config.NeedValue)
                        {
                            bonus.Add(config.GetBonusInfos());

                            self.SetDailyReward(config.Id);
                        }
                        break;
                }
            }

            var maxRankReward = GodFallRankConfigCategory.Instance.GetConfig(self.MaxScore).Id;

            var firstUnRewarded = self.FirstUnRankReward(GodFallRankConfigCategory.Instance.MaxId);

            // Example: if the first unrewarded tier is 3 and MaxScore maps to tier 5, tiers 3, 4
            // and 5 are paid. If the first unrewarded tier is above the reached tier, the loop
            // runs zero times.
            for (  var i = firstUnRewarded; i <= maxRankReward; i++)
            {
                var config = GodFallRankConfigCategory.Instance.Get(i);

                // Ids with no rank config in the range are skipped without being marked.
                if (config!=null)
                {
                    self.SetRankReward(config.Id);

                    var reachsIds = config.ReachIds;

                    var reachNums = config.ReachNums;

                    // ReachIds and ReachNums are parallel arrays: entry j gives an item id and its
                    // amount, and the item type is looked up per id.
                    for (int j = 0, jmax = reachsIds.Length; j < jmax; j++)
                    {
                        bonus.Add(ItemConfigCategory.Instance.GetItemType(reachsIds[j]), reachNums[j], reachsIds[j]);
                    }
                }
            }

            // No mail is sent when nothing was earned.
            if(bonus.IsEmpty)
            {
                return;
            }

            // The mail goes to the owning domain's Guid, stamped with the current game time.
            MailComponentSystem.Post(Mail.Personal.Create(Mail_GodFalExpireBonusTitle,Mail_GodFallExpireBonusContent)
                .SetAttach(bonus.Export(), "神之陨落")
                .SetSendTime( DateMgr.Game.Now), self.Domain.Guid);

        }

        /// <summary>
        /// Returns the stored service id when it is positive, otherwise the default 51.
        /// </summary>
        public static int GetService(this GodFallInfo self , World world=null)
        {
            var service = self.Service;

            if (service > 0)
            {
                return service;
            }

            return 51;
        }

        /// <summary>
        /// True only when a service is set and the join happened at or after the start of the
        /// current theme, so a join from an earlier theme period does not count. With several
        /// themes it only logs, then uses the first.
        /// </summary>
        public static bool IsJoin(this GodFallInfo self)
        {
            var themes = ThemesConfigCategory.Instance.GetThemeList(177);

            if(themes.Count>1)
            {
                Log.Error($"当前存在多个堡垒主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall={177}");
            }

            var startTime = themes[0].StartTime;

            return self.Service > 0 && self.JoinTime >= startTime;
        }

        /// <summary>
        /// The score has a floor of 1000: a stored score of 400 reports 1000, and 1500 reports
        /// 1500.
        /// </summary>
        public static int GetScore(this GodFallInfo self)
        {
            return Math.Max(1000, self.Score);
        }

        /// <summary>
        /// Looks up the handler for service 51. If it is missing or not a GodFallServiceProxy, `as`
        /// yields null and the call returns without joining.
        /// </summary>
        internal static async ETTask Join(Role role)
        {
            var service = PlayServiceSystem.GetHandler(SingleComponent<PlayServiceComponent>.Instance,51) as GodFallServiceProxy;

            if (service==null)
            {
                return;
            }

            await service.JoinArea(role);
        }
    }
}
