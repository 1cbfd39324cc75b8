/*
 * Builds ladder opponent robot teams as DData trees and looks up daily and weekly rank rewards
 * from config categories. Both GenerateRobot overloads wrap the team in an outer DData holding
 * ActorId and IsRobot. The id-based overload either returns a fixed team or hands a RandomX
 * obtained from the actor id to the random overload. The random overload derives levels from the
 * player's LadderInfo and then fills slots from several config categories.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [HideInHierarchy]
    public class LadderHelper : SingleComponent<LadderHelper>
    {
        /// <summary>
        /// Daily and weekly lookups differ only in which config category is asked for the rank's
        /// bonus.
        /// </summary>
        public RankBonusConfig GetDailyBonusConfig(int rank)
        {
            return LadderDayBonusConfigCategory.Instance.GetRankBonus(rank);
        }

        public RankBonusConfig GetWeeklyBonusConfig(int rank)
        {
            return LadderSeasonBonusConfigCategory.Instance.GetRankBonus(rank);
        }

        public DData GenerateRobot(Player player, long actorId)
        {
            // Actor id 999 skips randomness and returns a fixed team parsed from the embedded
            // JSON, tagged with TeamType 999.
            if (actorId == 999)
            {
                var team = new DData("{\"SlotInfos\":[{\"Slot\":10000,\"UnitId\":90001,\"Level\":12,\"Skill\":\"\"},{\"Slot\":301,\"UnitId\":91011,\"Level\":12},{\"Slot\":104,\"UnitId\":12002,\"Level\":1,\"Quality\":2},{\"Slot\":103,\"UnitId\":13002,\"Level\":10,\"Quality\":2},{\"Slot\":102,\"UnitId\":13009,\"Level\":10,\"Quality\":3},{\"Slot\":101,\"UnitId\":12003,\"Level\":10,\"Quality\":3}]}");
                team.SetInt("TeamType", 999);
                return new DData("team", team, "ActorId", actorId, "IsRobot", true);
            }

            // The using block disposes the RandomX once the team is built.
            using (var random = RandomX.Get(actorId))
                return new DData("team", GenerateRobot(player, random), "ActorId", actorId, "IsRobot", true);
        }

        public DData GenerateRobot(Player player, RandomX random)
        {
            var teamData = new DData();
            teamData.SetInt("TeamType", 999);
            var ladderLevel = player.LadderInfo.LadderLevel;
            // The robot level is drawn from ladderLevel - 10 to ladderLevel and floored at 1; with
            // ladderLevel 5 the draw lies between -5 and 5, and anything below 1 becomes 1.
            var level = Mathf.Max(1, random.Next(ladderLevel - 10, ladderLevel));
            // Unit level spans from 15 below the ladder unit level up to 5 below the ladder unit
            // level, also floored at 1.
            var unitLevel = Mathf.Max(1, random.Next(player.LadderInfo.LadderUnitLevel - 15, player.LadderInfo.LadderUnitLevel - 5));
            var slotInfos = new List<DData>();
            // Slot 10000 is always the first entry, at the robot level with an empty skill.
            slotInfos.Add(new DData("Slot", 10000, "UnitId", 90001, "Level", level, "Skill", string.Empty));
            var unitIds = new List<int>();
            var shapes = new int[GlobalConstant.GuardRoboteSlot.Length];
            for (var i = 0; i < shapes.Length; i++)
                shapes[i] = 1;
            // Slot ids available at this level are grouped by unit type; only Guard, Charger and
            // Hero slots are kept.
            var slotCache = new Dictionary<UnitType, List<int>>();
            var slotConfigs = UnitSlotConfigCategory.Instance.GetSlotConfigs(level);
            foreach (var slotInfo in slotConfigs)
            {
                var unitType = slotInfo.UnitType;
                if (unitType == UnitType.Guard || unitType == UnitType.Charger || unitType == UnitType.Hero)
                {
                    if (!slotCache.ContainsKey(slotInfo.UnitType))
                        slotCache.Add(slotInfo.UnitType, new List<int>());

                    slotCache[slotInfo.UnitType].Add(slotInfo.Id);
                }
            }
            
            foreach (var kvp in slotCache)
            {
                unitIds.Clear();
                for (var i = 0; i < CommonConfig.LadderRobotQuality.Length; i++)
                    unitIds.AddRange(UnitConfigCategory.Instance.GetUnitIdList(kvp.Key, (Quality) CommonConfig.LadderRobotQuality[i], false));
                // The loop walks backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (var i = unitIds.Count - 1; i >= 0; i--)
                {
                    if (UnitConfigCategory.Instance.GetRobotDisable(unitIds[i]))
                    {
                        unitIds.RemoveAt(i);
                    }
                }
                // Each chosen index points into unitIds, and the i-th choice fills the i-th slot
                // of this type.
                var selectUnitIds = random.SelectNFromM(unitIds.Count, kvp.Value.Count);
                for (var i = 0; i < selectUnitIds.Length; i++)
                {
                    // Hero slots take part in the selection but get no slot entry.
                    if (kvp.Key == UnitType.Guard || kvp.Key == UnitType.Charger)
                    {
                        var lv = unitLevel;
                        // lv is passed by ref, so the level written to the slot is whatever
                        // GetQualityByLv leaves in it.
                        var quality = UnitQualityConfigCategory.Instance.GetQualityByLv(unitIds[selectUnitIds[i]], ref lv);
                        slotInfos.Add(new DData("Slot", kvp.Value[i], "UnitId", unitIds[selectUnitIds[i]], "Level", lv, "Quality", quality));
                    }
                }
            }

            // The LadderRobot row keyed by unitLevel sets the quality of slots 301, 304 and 302;
            // the item for each is picked at random from its CommonConfig list.
            var LadderRobot = LadderRobotCategory.Instance.Get(unitLevel);
            slotInfos.Add(SlotHelper.Instance.BuildSlot(301, CommonConfig.RobotArmy[random.Next(CommonConfig.RobotArmy.Length)], level, LadderRobot.ArmyQuality));
            slotInfos.Add(SlotHelper.Instance.BuildSlot(304, CommonConfig.RobotArmor[random.Next(CommonConfig.RobotArmor.Length)], level, LadderRobot.ArmorQuality));
            slotInfos.Add(SlotHelper.Instance.BuildSlot(302, CommonConfig.RobotTurret[random.Next(CommonConfig.RobotTurret.Length)], level, LadderRobot.TurretQuality));
            teamData.Add("SlotInfos", slotInfos);
            teamData.Add("Shape", CommonConfig.RobotShape[random.Next(CommonConfig.RobotShape.Length)]);
            // slotConfigs goes back to the pool only after its last use in the grouping loop.
            Pools.Release(slotConfigs);
            return teamData;
        }
    }
}
