/*
 * Player-level accessors and rule checks for a game role. Most methods forward to the player's
 * Role or read its Profile, DiamondAdventure and ResonanceInfo data. The methods with their own
 * logic are: collection-skill lookups and mutex checks across team groups, the reward board and
 * diamond adventure gates, resonance equipment generation, profit (bonus) arithmetic,
 * global-attribute and achievement record updates, unit acquisition bookkeeping and draw-slot
 * unlocking. Profit math reads Role.ProfitData, and record counters go through the Role record
 * API. Several methods chain: GainNewUnit feeds AddGlobalAttrRecord, which then refreshes relative
 * records and cultivate collect attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        /// <summary>
        /// Returns the collection skills stored for a team type. If CollectionSkillsData is null,
        /// this creates an empty DData on the profile, so even a read changes the profile. Team
        /// types that are not multi-skill mutex all share key "0". When the key is absent or holds
        /// no list, a new empty list is returned, so callers never get null.
        /// </summary>
        public static List<int> GetCollectionSkills(this Player self, int teamType)
        {
            if (self.Profile.CollectionSkillsData == null)
            {
                self.Profile.CollectionSkillsData = new DData();
            }
            // Non-mutex team types are folded into key 0. For example, two non-mutex types both
            // read the entry stored under "0", while a mutex type reads the entry under its own
            // number.
            if (!TeamConfig.IsMultiSkillMutex((TeamType)teamType))
            {
                teamType = 0;
            }
            if (self.Profile.CollectionSkillsData.ContainsKey(teamType.ToString()))
            {
                List<int> skills = self.Profile.CollectionSkillsData.QueryIntList(teamType.ToString());
                if (skills == null)
                {
                    skills = new List<int>();
                }
                return skills;
            }
            return new List<int>();
        }

        /// <summary>
        /// Takes a team number, not a team type, and converts it before touching the data. Only
        /// mutex team types have their own key, so non-mutex teams are left alone. Removing here
        /// would wipe the shared "0" entry for every non-mutex team.
        /// </summary>
        public static void DelCollectionsSkills(this Role self, int teamNo)
        {
            var teamType = TeamConfig.GetTeamType(teamNo);
            if (TeamConfig.IsMultiSkillMutex(teamType))
            {
                var data = self.Profile.CollectionSkillsData;
                if (data != null)
                {
                    data.Remove(((int)teamType).ToString());
                    // Writes the same instance back to the profile after removal.
                    self.Profile.CollectionSkillsData = data;
                }
            }
        }

        /// <summary>
        /// True when another team in the same mutex group already holds skillId. The caller's own
        /// team is skipped, so moving a skill within one team is not a conflict. Teams without
        /// SkillMutex, or with no group list, always report false.
        /// </summary>
        public static bool CheckCollectionSkillSlotsMutex(this Player self, int teamType, int skillId)
        {
            //相同分组的所有队伍
            int teamNo = TeamConfig.GetTeam((TeamType)teamType);
            RoleTeamConfig teamConfig = RoleTeamConfigCategory.Instance.GetConfig(teamNo);
            if (teamConfig != null && teamConfig.SkillMutex)
            {
                List<RoleTeamConfig> teamConfigs = RoleTeamConfigCategory.Instance.GetConfigs(teamConfig.Group);
                if (teamConfigs != null)
                {
                    foreach (RoleTeamConfig roleTeamConfig in teamConfigs)
                    {
                        if (roleTeamConfig.Id == teamNo)
                            continue;
                        List<int> skillIds = self.GetCollectionSkills((int)roleTeamConfig.TeamType);
                        if (skillIds.Contains(skillId))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// True when skillId is set anywhere in the team's mutex group, including the team's own
        /// slot. For teams without SkillMutex, or with a missing config, it checks only this team
        /// type's own list, using the same key folding as GetCollectionSkills.
        /// </summary>
        public static bool CheckCollectionSkillIsConfig(this Player self, int teamType, int skillId)
        {
            //相同分组的所有队伍
            int teamNo = TeamConfig.GetTeam((TeamType)teamType);
            RoleTeamConfig teamConfig = RoleTeamConfigCategory.Instance.GetConfig(teamNo);
            if (teamConfig != null && teamConfig.SkillMutex)
            {
                List<RoleTeamConfig> teamConfigs = RoleTeamConfigCategory.Instance.GetConfigs(teamConfig.Group);
                if (teamConfigs != null)
                {
                    foreach (RoleTeamConfig roleTeamConfig in teamConfigs)
                    {
                        List<int> skillIds = self.GetCollectionSkills((int)roleTeamConfig.TeamType);
                        if (skillIds.Contains(skillId))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            var collection = self.GetCollectionSkills(teamType);
            if (collection == null)
            {
                return false;
            }
            return collection.Contains(skillId);
        }

        #region 奖励板
        /// <summary>
        /// Capacity is a fixed base of 20000 plus the integer profit "RewardBoardMaxPoints". For
        /// example, a profit of 5000 gives 25000.
        /// </summary>
        public static int GetMaxRewardBoardPoints(this Player self)
        {
            return 20000 + self.GetProfitInt("RewardBoardMaxPoints");
        }
        /// <summary>
        /// Ratio of held item 1271 to the capacity. The float multiply avoids integer division, and
        /// Clamp01 caps overflow at 1. For example, 30000 held against 25000 gives 1, and 5000 held
        /// gives 0.2.
        /// </summary>
        public static float GetRewardBoardPointsPercent(this Player self)
        {
            long curPoints = self.GetItemNum(1271);
            int maxPoints = self.GetMaxRewardBoardPoints();
            return UnityEngine.Mathf.Clamp01((curPoints * 1f) / maxPoints);
        }

        public static int GetRewardBoardTaskCount(this Player self)
        {
            return 6;
        }

        public static int GetRewardBoardRefreshCount(this Player self)
        {
            return 1;
        }
        #endregion


        #region 钻石冒险
        /// <summary>
        /// 每周周几开启, 当天12点开始
        /// </summary>
        public static bool IsOpenDiamondAdventure(this Player self, bool checkHour = true)
        {
            if (!self.IsUnlock(97))
            {
                return false;
            }
            if (checkHour && DateMgr.Game.GetHourOfDay() < 12)
            {
                return false;
            }
            int day = DateMgr.Game.GetDayOfWeek();
            foreach (var item in CommonConfig.DiamondAdventureStartDay)
            {
                if (day == item) return true;
            }
            return false;
        }
        /// <summary>
        /// Returns null when the event may run, otherwise a localization key for the error. The
        /// event must match the config of the next level (Level + 1) at the current node, and the
        /// adventure state must not be 1.
        /// </summary>
        public static string CanDiamondAdvEvent(this Player self, int eventId)
        {
            if (!self.IsOpenDiamondAdventure())
            {
                return "Activity_NoOpen";
            }
            int level = self.DiamondAdventure.Level;
            int inNode = self.DiamondAdventure.InNode;
            var config = DiamondAdventureDataConfigCategory.Instance.GetConfig(level + 1, inNode);
            if (config == null)
            {
                return "Unknow_Error";
            }
            if (self.DiamondAdventure.State == 1)
            {
                return "Unknow_Error";
            }
            if (config.EventType != eventId)
            {
                return "Unknow_Error";
            }
            return null;
        }
        #endregion

        public static ItemEns GetItemOrEquip(this Player self, long iid)
        {
            return self.Role.GetItemOrEquip(iid);
        }

        public static ItemEns GetItem(this Player self, long iid)
        {
            return self.Role.GetItem(iid);
        }

        /// <summary>
        /// Looks in the bag equipment first and falls back to hero equipment. GetBagEquip checks
        /// the bag only.
        /// </summary>
        public static EquipEns GetEquip(this Player self, long iid)
        {
            return self.Role.GetEquip(iid) ?? self.Role.GetHeroEquip(iid);
        }

        public static EquipEns GetBagEquip(this Player self, long iid)
        {
            return self.Role.GetEquip(iid);
        }

        public static HeroEquipEns GetHeroEquip(this Player self, long iid)
        {
            return self.Role.GetHeroEquip(iid);
        }

        /// <summary>
        /// Builds a transient equipment instance from the resonance slot's quality. Gold or better
        /// draws the item from the unit's equipment group skill config. Otherwise, quality of at
        /// least 4 picks a hero equipment by slot index and quality. Any lower quality returns
        /// null. The branch order matters, because the Gold test must win before the lower
        /// threshold.
        /// </summary>
        public static HeroEquipEns GetUnitResonanceEquip(this Player self, long unitIID, EquipType eType)
        {
            HeroEquipEns equip = null;
            var resoEquipInfo =  self.ResonanceInfo.GetEquipInfo(eType);
            if (resoEquipInfo.Quality.IsQualityGreaterOrEqual(Quality.Gold))
            {
                int groupId = self.ResonanceInfo.GetEquipGroup(eType, unitIID);
                // List<int>.Find returns 0 when no item in the group has this equipment type.
                int id = EquipGroupSkillConfigCategory.Instance.Get(groupId).GetItems().Find(x => {
                    return ItemConfigCategory.Instance.GetEquipType(x) == eType;
                });
                equip = EquipEnsExtension.GenerateResonanceEquip(unitIID, id);
            }
            else if (resoEquipInfo.Quality.IsQualityGreaterOrEqual(4))
            {
                // The slot index is log2 of the EquipType value, truncated to int. For example, a
                // flag value of 8 gives index 3.
                int id = ItemConfigCategory.Instance.GetHeroEquip((int)Math.Log((int)eType, 2), (Quality)resoEquipInfo.Quality);
                equip = EquipEnsExtension.GenerateResonanceEquip(unitIID, id);
            }
            // Growth stats come from the resonance slot, not from the generated item, so every
            // unit in resonance sees the slot's level, star, awake and SLevel.
            if (equip != null)
            {
                equip.Level = resoEquipInfo.Level;
                equip.Star = resoEquipInfo.Star;
                equip.Awake = resoEquipInfo.Awake;
                equip.SLevel = resoEquipInfo.SLevel;
            }
            return equip;
        }

        public static HolyItemEns GetHolyItem(this Player self, int id)
        {
            // Holy items are keyed by string, so the numeric id is converted.
            return self.Role.GetHolyItem(id.ToString());
        }

        public static HolyItemEns GetHolyItem(this Player self, string iid)
        {
            return self.Role.GetHolyItem(iid);
        }

        public static int GetItemNumByIID(this Player self, long iid)
        {
            return self.Role.GetItemNumByIID(iid);
        }

        public static int GetItemOrEquipNumByIID(this Player self, long iid)
        {
            return self.Role.GetItemOrEquipNumByIID(iid);
        }

        /// <summary>
        /// Ids 1001, 1002 and 1012 are read directly from profile fields (Gold, Diamond, UnitExp).
        /// Every other id is counted in the role inventory.
        /// </summary>
        public static long GetItemNum(this Player self, int classId)
        {
            switch (classId)
            {
                case 1001:
                    return self.Profile.Gold;
                case 1002:
                    return self.Profile.Diamond;
                case 1012:
                    return self.Profile.UnitExp;
                default:
                    return self.Role.GetItemNum(classId);
            }
        }

        /// <summary>
        /// itemId is used only by the default branch. For the three currency types it is ignored.
        /// </summary>
        public static long GetItemNumByType(this Player self, ItemType itemType, int itemId = 0)
        {
            switch (itemType)
            {
                case ItemType.Diamond:
                    return self.Profile.Diamond;
                case ItemType.Gold:
                    return self.Profile.Gold;
                case ItemType.UnitExp:
                    return self.Profile.UnitExp;
                default:
                    return self.Role.GetItemNum(itemId);
            }
        }

        public static bool CheckBagAmount(this Player self, int itemId, int amount)
        {
            // CheckBonus returns null when the amount can be received, so null maps to true.
            return self.Role.CheckBonus(itemId, amount) == null;
        }

        /// <summary>
        /// True as soon as any box config has at least ChipNum chips held. The integer division
        /// makes partial sets count as 0. For example, 7 chips with ChipNum 5 gives 1, so true. 4
        /// chips gives 0. Null or empty box lists return false.
        /// </summary>
        public static bool CheckBoxAvailable(this Player self)
        {
            var boxList = BoxConfigCategory.Instance?.GolinBoxList;
            if (boxList == null || boxList.Count == 0) return false;
            for (int i = 0; i < boxList.Count; i++)
            {
                var boxCfg = boxList[i];
                if (boxCfg == null) continue;
                if ((self.GetItemNum(boxCfg.ChipId) / boxCfg.ChipNum) > 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Diamond cost to finish early. The remaining seconds become whole minutes, rounded down.
        /// The minutes are then billed per started block of QuickCompleteDiamond[0] minutes at
        /// QuickCompleteDiamond[1] each. For example, with config [10, 5] and 900 seconds left: 15
        /// minutes gives 1 full block (5) plus a partial block (5), for a cost of 10.
        /// </summary>
        public static int GetQuickCompleteDiamond(this Player self, long finishTime, int newTime)
        {
            if (newTime >= finishTime)
            {
                return 0;
            }
            // The long difference is cast to int before dividing. Under 60 seconds left gives 0
            // minutes, so the cost is 0.
            int mins = (int)(finishTime - newTime) / 60;
            int gapTime = CommonConfig.QuickCompleteDiamond[0], gapCost = CommonConfig.QuickCompleteDiamond[1];
            int cost = mins / gapTime * gapCost + (mins % gapTime != 0 ? gapCost : 0);
            return cost;
        }

        /// <summary>
        /// A cost of 0 (already finished, or under a minute left) returns false rather than true,
        /// so nothing is charged for a free completion.
        /// </summary>
        public static bool CheckQuickCompleteDiamond(this Player self, long finishTime, int newTime)
        {
            long cost = self.GetQuickCompleteDiamond(finishTime, newTime);
            if (cost == 0)
            {
                return false;
            }
            return self.Profile.Diamond >= cost;
        }

        /// <summary>
        /// 获取神器等级
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitId"></param>
        /// <returns>-1 没有神器</returns>
        public static int GetHolyItemLevel(this Player self, int unitId)
        {
            // A holy item held through resonance takes priority and reports the shared resonance
            // holy level. Otherwise the unit's own holy item level is used, or -1 if it has none.
            if (self.ResonanceInfo.CheckHolyItem(unitId))
            {
                return self.ResonanceInfo.GetHolyLevel();
            }
            return self.GetHolyItem(unitId)?.Level ?? -1;
        }

        public static long GetProfit(this Player self, long value, bool up, string attr)
        {
            return self.Role.GetProfit(value, up, attr);
        }

        public static int GetProfit(this Player self, int value, bool up, string attr)
        {
            return self.Role.GetProfit(value, up, attr);
        }

        public static bool GetProfit(this Player self, ref int value, bool up, string attr)
        {
            return self.Role.GetProfit(ref value, up, attr);
        }

        public static int GetProfit(this Player self, int value, bool up, string attr, string attr2)
        {
            return self.Role.GetProfit(value, up, attr, attr2);
        }

        public static bool GetProfit(this Player self, ref int value, bool up, string attr, string attr2)
        {
            return self.Role.GetProfit(ref value, up, attr, attr2);
        }

        public static Fix64 GetProfit(this Player self, string attr)
        {
            return self.Role.GetProfit(attr);
        }
        public static Fix64 GetProfit(this Player self, string attr, string attr2)
        {
            return self.Role.GetProfit(attr, attr2);
        }

        public static int GetProfitInt(this Player self, string attr)
        {
            return self.Role.GetProfitInt(attr);
        }

        public static int GetProfitInt(this Player self, int value, bool up, string attr)
        {
            return self.Role.GetProfitInt(value, up, attr);
        }

        public static bool HasProfit(this Player self, string attr)
        {
            return self.Role.HasProfit(attr);
        }

        /// <summary>
        /// Percentage profit: up multiplies by (1 + attr), down by (1 - attr). The math is done in
        /// float and then cast to long. For example, attr 0.2 on 100 gives 120 up or 80 down. A
        /// zero attribute returns value unchanged.
        /// </summary>
        public static long GetProfit(this Role self, long value, bool up, string attr)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            if (attrValue != Fix64.zero)
            {
                return (long) (up
                    ? ((1 + attrValue.flt_value) * value)
                    : ((1 - attrValue.flt_value) * value));
            }
            return value;
        }

        /// <summary>
        /// Same percentage rule in Fix64, converted through int_value.
        /// </summary>
        public static int GetProfit(this Role self, int value, bool up, string attr)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            if (attrValue != Fix64.zero)
            {
                return up ? ((1 + attrValue) * value).int_value : ((1 - attrValue) * value).int_value;
            }
            return value;
        }

        /// <summary>
        /// Applies the percentage in place and reports whether any attribute was present. When the
        /// attribute is zero, value is untouched and the method returns false.
        /// </summary>
        public static bool GetProfit(this Role self, ref int value, bool up, string attr)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            if (attrValue != Fix64.zero)
            {
                value = up ? ((1 + attrValue) * value).int_value : ((1 - attrValue) * value).int_value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns only the bonus part, attr × value, and 0 when the attribute is zero. It does not
        /// return the adjusted total.
        /// </summary>
        public static int GetProfit(this Role self, int value, string attr)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            if (attrValue != Fix64.zero)
            {
                return (attrValue * value).int_value;
            }
            return 0;
        }

        /// <summary>
        /// The two attributes are summed before being applied once. For example, 0.1 and 0.15 on
        /// 200 up gives 250. Attributes that cancel to zero leave value unchanged.
        /// </summary>
        public static int GetProfit(this Role self, int value, bool up, string attr, string attr2)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            var attrValue2 = self.ProfitData.GetAttr(attr2);

            var sum = attrValue + attrValue2;
            if (sum != Fix64.zero)
            {
                return up ? ((1 + sum) * value).int_value : ((1 - sum) * value).int_value;
            }
            return value;
        }

        public static bool GetProfit(this Role self, ref int value, bool up, string attr, string attr2)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            var attrValue2 = self.ProfitData.GetAttr(attr2);

            var sum = attrValue + attrValue2;
            if (sum != Fix64.zero)
            {
                value = up ? ((1 + sum) * value).int_value : ((1 - sum) * value).int_value;
                return true;
            }
            return false;
        }

        public static Fix64 GetProfit(this Role self, string attr)
        {
            return self.ProfitData.GetAttr(attr);
        }

        public static Fix64 GetProfit(this Role self, string attr, string attr2)
        {
            var attrValue = self.ProfitData.GetAttr(attr);
            var attrValue2 = self.ProfitData.GetAttr(attr2);

            return attrValue + attrValue2;
        }

        public static int GetProfitInt(this Role self, string attr)
        {
            return self.ProfitData.GetIntAttr(attr);
        }

        /// <summary>
        /// Flat profit: the integer attribute is added (up) or subtracted (down), and the result is
        /// floored at 0. For example, 5 down by 3 gives 2, and 2 down by 3 gives 0.
        /// </summary>
        public static int GetProfitInt(this Role self, int value, bool up, string attr)
        {
            var attrValue = self.ProfitData.GetIntAttr(attr);
            if (attrValue != 0)
            {
                value = up ? value + attrValue : value - attrValue;
            }
            return value < 0 ? 0 : value;
        }

        /// <summary>
        /// Only a positive integer attribute counts, so zero and negative values both read as
        /// absent.
        /// </summary>
        public static bool HasProfit(this Role self, string attr)
        {
            return self.ProfitData.GetIntAttr(attr) > 0;
        }

        #region 全局属性成就
        /// <summary>
        /// Each global-attribute change goes through record type 1501 keyed by the subtype. Then
        /// dependent records and the cultivate collect attributes are refreshed, in that order, so
        /// both see the new count. Unlike Set and Remove, this always refreshes, without checking
        /// CultivateData.Groups.
        /// </summary>
        public static void AddGlobalAttrRecord(this Player self, GlobalAttrRequire subType, int value = 1, Action callback = null)
        {
            self.AddRecord(1501, (int)subType, value, callback);
            self.RefreshRecordRelative(subType);
            self.Role.CultivateData.RefreshCollectAttr(subType);
        }
        /// <summary>
        /// The cultivate refresh is skipped while CultivateData.Groups is null.
        /// </summary>
        public static void SetGlobalAttrRecord(this Player self, GlobalAttrRequire subType, int value, Action callback = null)
        {
            self.SetRecord(1501, (int)subType, value, callback);
            self.RefreshRecordRelative(subType);
            if (self.Role.CultivateData.Groups != null)
            {
                self.Role.CultivateData.RefreshCollectAttr(subType);
            }
        }
        public static void RemoveGlobalAttrRecord(this Player self, GlobalAttrRequire subType, Action callback = null)
        {
            self.RemoveRecord(1501, (int)subType, callback);
            if (self.Role.CultivateData.Groups != null)
            {
                self.Role.CultivateData.RefreshCollectAttr(subType);
            }
        }
        #endregion

        #region 成就
        /// <summary>
        /// The achievement records below forward to Role. Overloads differ by a bool flag versus an
        /// int value, so a literal true/false and a literal number resolve to different methods.
        /// Passing an int subType together with a bool picks the subtype flag form.
        /// </summary>
        public static bool SetRecord(this Player self, int type, bool flag = true, Action callback = null)
        {
            return self.Role.SetRecord(type, flag, callback);
        }

        public static bool SetRecord(this Player self, int type, int subType, bool flag, Action callback = null)
        {
            return self.Role.SetRecord(type, subType, flag, callback);
        }

        public static void SetRecord(this Player self, int type, int value, Action callback = null)
        {
            self.Role.SetRecord(type, value, callback);
        }

        public static void SetRecord(this Player self, int type, int subType, int value, Action callback = null)
        {
            self.Role.SetRecord(type, subType, value, callback);
        }

        public static bool SetMaxRecord(this Player self, int type, int value, Action callback = null)
        {
            return self.Role.SetMaxRecord(type, value, callback);
        }

        public static bool SetMaxRecord(this Player self, int type, int subType, int value, Action callback = null)
        {
            return self.Role.SetMaxRecord(type, subType, value, callback);
        }

        public static void AddRecord(this Player self, int type, int value = 1, Action callback = null)
        {
            self.Role.AddRecord(type, value, callback);
        }

        public static void AddRecord(this Player self, int type, int subType, int value, Action callback = null)
        {
            self.Role.AddRecord(type, subType, value, callback);
        }

        public static void RemoveRecord(this Player self, int type, Action callback = null)
        {
            self.Role.RemoveRecord(type, callback);
        }

        public static void RemoveRecord(this Player self, int type, int subType, Action callback = null)
        {
            self.Role.RemoveRecord(type, subType, callback);
        }

        public static int GetRecord(this Player self, int type)
        {
            return self.Role.GetRecord(type);
        }

        public static int GetRecord(this Player self, int type, int subType)
        {
            return self.Role.GetRecord(type, subType);
        }

        public static bool HasRecord(this Player self, int type)
        {
            return self.Role.HasRecord(type);
        }

        public static bool HasRecord(this Player self, int type, int subType)
        {
            return self.Role.HasRecord(type, subType);
        }

        /// <summary>
        /// The daily counterparts mirror the permanent record overloads one for one.
        /// </summary>
        public static bool SetDailyRecord(this Player self, int type, bool flag, Action callback = null)
        {
            return self.Role.SetDailyRecord(type, flag, callback);
        }

        public static bool SetDailyRecord(this Player self, int type, int subType, bool flag, Action callback = null)
        {
            return self.Role.SetDailyRecord(type, subType, flag, callback);
        }

        public static void SetDailyRecord(this Player self, int type, int value, Action callback = null)
        {
            self.Role.SetDailyRecord(type, value, callback);
        }

        public static void SetDailyRecord(this Player self, int type, int subType, int value, Action callback = null)
        {
            self.Role.SetDailyRecord(type, subType, value, callback);
        }

        public static void AddDailyRecord(this Player self, int type, int value, Action callback = null)
        {
            self.Role.AddDailyRecord(type, value, callback);
        }

        public static void AddDailyRecord(this Player self, int type, int subType, int value, Action callback = null)
        {
            self.Role.AddDailyRecord(type, subType, value, callback);
        }

        public static void RemoveDailyRecord(this Player self, int type, Action callback = null)
        {
            self.Role.RemoveDailyRecord(type, callback);
        }

        public static void RemoveDailyRecord(this Player self, int type, int subType, Action callback = null)
        {
            self.Role.RemoveDailyRecord(type, subType, callback);
        }

        public static int GetDailyRecord(this Player self, int type)
        {
            return self.Role.GetDailyRecord(type);
        }

        public static int GetDailyRecord(this Player self, int type, int subType)
        {
            return self.Role.GetDailyRecord(type, subType);
        }

        public static bool HasDailyRecord(this Player self, int type)
        {
            return self.Role.HasDailyRecord(type);
        }

        public static bool HasDailyRecord(this Player self, int type, int subType)
        {
            return self.Role.HasDailyRecord(type, subType);
        }
        #endregion

        /// <summary>
        /// Searches only the regular unit container. The long overload also checks special units.
        /// </summary>
        public static UnitEns GetUnit(this Player self, string iid)
        {
            return self.Role.UnitContainer.GetUnit(iid);
        }

        /// <summary>
        /// Regular units are checked first. Special units are searched only when the regular lookup
        /// returns null.
        /// </summary>
        public static UnitEns GetUnit(this Player self, long iid)
        {
            var unit = self.Role.UnitContainer.GetUnit(iid);
            if (unit != null) return unit;
            return self.Role.SpecialUnit.GetSpecialUnit(iid);
        }

        public static List<long> GetUnitList(this Player self, int classId)
        {
            return self.Role.UnitContainer.GetUnitList(classId);
        }

        public static List<long> GetSpecialUnitList(this Player self, int classId)
        {
            return self.Role.SpecialUnit.GetSpecialUnitList(classId);
        }

        public static bool HasUnit(this Player self, int classId)
        {
            return self.Role.UnitContainer.HasUnit(classId);
        }

        /// <summary>
        /// The container is keyed by the UID() form of the id, not the raw long.
        /// </summary>
        public static bool ContainsUnit(this Player self, long iid)
        {
            return self.Role.UnitContainer.Contains(iid.UID());
        }

        /// <summary>
        /// Sums picture scores over every unit id of the job. Record 1527 for an id gives a count
        /// n, and entries 1 through n at that unit's quality are each added. For example, n = 3
        /// adds the scores of entries 1, 2 and 3. n = 0 adds nothing.
        /// </summary>
        public static int GetUnitJobScore(this Player self, UnitJob job)
        {
            int score = 0;
            var ids = UnitConfigCategory.Instance.GetUnitList(job);
            foreach (var id in ids)
            {
                int count = self.GetRecord(1527, id);
                for (int i = 1; i <= count; i++)
                {
                    var unitCfg = UnitConfigCategory.Instance.Get(id);
                    var cfg = UnitPictureConfigCategory.Instance.GetNewConfig(unitCfg.Quality, i);
                    score += cfg.Score;
                }
            }
            return score;
        }

        /// <summary>
        /// Adds global-attribute counters for a newly gained unit. The job, race and type switches
        /// run independently, and an elemental unit adds one more, so a single unit can raise up to
        /// four counters. Values not listed in a switch add nothing. This method only reads record
        /// 1509 as its guard and never writes it.
        /// </summary>
        public static void GainNewUnit(this Player self, UnitConfig unitConfig)
        {
            if (unitConfig == null) return;
            if (self.HasRecord(1509, unitConfig.Id)) return;
            switch (unitConfig.UnitJob)
            {
                case UnitJob.Summoner:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainSummoner, 1);
                    break;
                case UnitJob.Mage:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainMage, 1);
                    break;
                case UnitJob.Archer:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainArcher, 1);
                    break;
                case UnitJob.Guardian:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainGuardian, 1);
                    break;
                case UnitJob.Vanguard:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainCharge, 1);
                    break;
                    //不包含召唤物
            }
            switch (unitConfig.UnitRace)
            {
                case UnitRace.Demigod:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainDemigod, 1);
                    break;
                case UnitRace.Human:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainHuman, 1);
                    break;
                case UnitRace.Demon:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainDemon, 1);
                    break;
                case UnitRace.Elf:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainElf, 1);
                    break;
                case UnitRace.Darkin:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainDarkin, 1);
                    break;
                case UnitRace.Machinery:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainMachinery, 1);
                    break;
                case UnitRace.OtherWorld:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainOtherWorld, 1);
                    break;
            }
            switch (unitConfig.UnitType)
            {
                case UnitType.Turret:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainTurret, 1);
                    break;
                case UnitType.Armor:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainArmor, 1);
                    break;
                case UnitType.Amplifier:
                    self.AddGlobalAttrRecord(GlobalAttrRequire.GainAmplifier, 1);
                    break;
            }
            if (unitConfig.UnitAttr != UnitAttr.None)
            {
                self.AddGlobalAttrRecord(GlobalAttrRequire.ElementHero, 1);
            }
        }

        /// <summary>
        /// Unless noRecord is set, quality-up progress counters are updated first. Charger and
        /// Guard units also add record 1518 for the quality, theme 16 and event 10005. Other
        /// non-Castle units add only theme 26. Record 1507 then keeps the unit's best quality.
        /// </summary>
        public static void AfterRefreshUnitQuality(this Player self, UnitConfig unitConfig, int quality, bool noRecord = false)
        {
            if (!noRecord)
            {
                if (unitConfig.UnitType == UnitType.Charger || unitConfig.UnitType == UnitType.Guard)
                {
                    self.AddRecord(1518, quality, 1);
                    self.Role.AddThemeProg(16, 1, quality);
                    Game.EventSystem.Publish(10005, self.Role, unitConfig.Id, quality);
  
                }
                else if (unitConfig.UnitType != UnitType.Castle)
                {
                    self.Role.AddThemeProg(26, 1, quality);
                }
            }

            // The stored best quality is first raised to the unit's base quality, so an empty or
            // lower record is compared against the base.
            int oldQ = self.GetRecord(1507, unitConfig.Id);
            var isUpdate = oldQ.IsQualitySmaller(unitConfig.Quality);
            if (isUpdate)
            {
                oldQ = unitConfig.Quality;
            }
            // A strict improvement stores the new quality. For Armor, Army and Turret units it
            // also offers a part-quality gift pack. If there is no improvement but the base raised
            // the floor, the quality is still written.
            if (quality.GetQualityDelta(oldQ) > 0)
            {
                self.SetRecord(1507, unitConfig.Id, quality);
                if (unitConfig.UnitType == UnitType.Armor || unitConfig.UnitType == UnitType.Army || unitConfig.UnitType == UnitType.Turret)
                {
                    GiftPackComponentSystem.TryPushPartQuality(SingleComponent<GiftPackComponent>.Instance, self.Role, quality);
                }
            }
            else if (isUpdate)
            {
                self.SetRecord(1507, unitConfig.Id, quality);
            }
        }

        /// <summary>
        /// 刷新抽卡槽位解锁
        /// </summary>
        /// <param name="self"></param>
        /// <param name="level"></param>
        public static void RefreshSlotUnlock(this Player self, int beforeLevel, int level)
        {
            //按等级解锁
            var unlockSlots = SingleComponent<SlotHelper>.Instance.GetLevelConfigs(beforeLevel, level);
            self.RefreshSlotUnlock(unlockSlots);
        }

        /// <summary>
        /// Gathers reinforcement slots from the sorted slot configs. A slot qualifies when its
        /// unlock feature is open or the player level meets its value. Slots with other unlock
        /// types are not gathered here.
        /// </summary>
        public static void RefreshReinforcementsSlotUnlock(this Player self)
        {
            //按等级解锁
            var unlockSlots = UnitSlotConfigCategory.Instance.GetSortConfigs();
            List<UnitSlotConfig> cfgs = new List<UnitSlotConfig>();
            for (int i = 0; i < unlockSlots.Count; i++)
            {
                UnitSlotConfig cfg = unlockSlots[i];
                if (cfg.UnitType == UnitType.Reinforcements)
                {
                    if(cfg.SlotUnlockType == SlotUnlockType.Unlock && self.IsUnlock(cfg.SlotUnlockValue))
                    {
                        cfgs.Add(cfg);
                    }
                    else if(cfg.SlotUnlockType == SlotUnlockType.Level && self.Level >= cfg.SlotUnlockValue)
                    {
                        cfgs.Add(cfg);
                    }
                }
            }
            self.RefreshSlotUnlock(cfgs);
        }

        /// <summary>
        /// Unlocks each config in list order. Slots that are already unlocked are skipped.
        /// Unlock-type slots need their feature open, and Front-type slots need the slot with the
        /// previous id unlocked. Level thresholds are not rechecked, so callers must pass only
        /// level-eligible configs. A null list does nothing.
        /// </summary>
        public static void RefreshSlotUnlock(this Player self, List<UnitSlotConfig> cfgs)
        {
            if (cfgs == null) return;
            //解锁所有符合等级的槽位
            foreach (var item in cfgs)
            {
                if (self.Profile.IsSlotUnlock(item.Id)) continue;
                //符合解锁组件的解锁槽位
                if (item.SlotUnlockType == SlotUnlockType.Unlock && !self.IsUnlock(item.SlotUnlockValue))
                    continue;
                //符合前一个槽位
                if (item.SlotUnlockType == SlotUnlockType.Front && !self.Profile.IsSlotUnlock(item.Id - 1))
                    continue;
                self.Role.SetSlotUnlock(item, true);
            }
        }

        /// <summary>
        /// 刷新第一格召唤师
        /// </summary>
        public static void RefreshFirstSlotUnit(this Player self, int magicType = 0)
        {
            int doTimes = self.GetRecord(1026);
            int oldTimes = doTimes;
            //符合条件刷新
            int unlockTime = 401;
            int firstSlotUnit = 94004;
            if (self.IsSlotUnlock(unlockTime) && doTimes % 100 < 10)
            {
                self.AddUnit(firstSlotUnit, "解锁", magicType);
                doTimes += 10;
            }
            // The record is written only when the grant happened.
            if (oldTimes != doTimes)
            {
                self.SetRecord(1026, doTimes);
            }
        }

        /// <summary>
        /// 单位共鸣下阵
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid"></param>
        public static void ResonateUnitDown(this Player self, long iid)
        {
            var unit = self.GetUnit(iid);
            if (unit != null)
            {
                self.Role.GetUnitMaxSlot();
                var slotCount = self.Role.ResonanceInfo.GetUnitSlotCount();
                for (int i = 0; i < slotCount; i++)
                {
                    if(self.Role.ResonanceInfo.GetUnit(i) == iid)
                    {
                        self.Role.ResonanceInfo.SetUnitSlot(i, 0);
                        self.Role.ResonanceInfo.SetSlotCool(1, i, DateMgr.Game.Now + 86400);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Always adds exactly one unit.
        /// </summary>
        public static bool AddUnit(this Player self, int id, string logFrom, int magicType = 0, int quality = 0, int ensType = 0)
        {
            return self.Role.AddUnit(id, 1, logFrom, magicType, quality, ensType);
        }

        public static long AddPart(this Player self, int id, string logFrom, int quality, int amount, int magicType = 0, int ensType = 0)
        {
            return self.Role.AddPart(id, logFrom, quality, amount, magicType, ensType);
        }

        /// <summary>
        /// iid is passed by ref, so the Role call can write the new special unit's id back to the
        /// caller.
        /// </summary>
        public static bool AddSpecialUnit(this Player self, ref long iid, int id, string logFrom, int ensType, int magicType = 0, int quality = 0)
        {
            return self.Role.AddSpecialUnit(ref iid, id, 1, logFrom, ensType, magicType, quality);
        }

        public static void RemoveUnit(this Player self, long iid, string logFrom)
        {
            self.Role.RemoveUnit(iid, logFrom);
        }

        public static void RemoveSpecialUnit(this Player self, long iid, string logFrom)
        {
            self.Role.RemoveSpecialUnit(iid, logFrom);
        }

        /// <summary>
        /// Removes every special unit of the given type, one RemoveSpecialUnit call each, using a
        /// fixed log source tag. A null list does nothing.
        /// </summary>
        public static void ClearSpecialUnits(this Player self, UnitEnsType type)
        {
            var list = self.SpecialUnit.GetUnitEnsList(type);
            if(list != null)
            {
                foreach(var item in list)
                {
                    self.RemoveSpecialUnit(item.IID, "试炼山谷");
                }
            }
        }
    }
}
