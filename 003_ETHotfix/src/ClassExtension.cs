/*
 * Extension methods over saved game data. A monthly data bag resets itself when a new month
 * starts. For the origin altar maps, the code unlocks maps from the total score, checks whether a
 * node may be activated, and lists the inactive nodes before it. For the player profile, it keeps
 * flags for head icons, frames, chat frames, dress, exercise progress, race tower battle counts
 * and claimed bonuses. Profit data attributes are read and written by name. Most profile methods
 * turn a config class id into a flag index by subtracting a base id, change bit flags, then queue
 * a refresh message on the owning domain.
 */
using System;
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    public static class MonthlyDataExtension
    {
        /// <summary>
        /// Keys named here are taken out of the removal list, so ClearDatas leaves them in place.
        /// </summary>
        private static string[] s_NoClearKeys = new string[] { "time" };

        /// <summary>
        /// Returns true and resets the data when the stored Time is in a different month from time,
        /// or when force is set. Time becomes the start of time's month. Time is written before
        /// ClearDatas runs, and ClearDatas skips the "time" key.
        /// </summary>
        public static bool Update(this MonthlyData monthly, long time, bool force = false)
        {
            bool toUpdate = !DateMgr.Game.IsSameMonth(monthly.Time, time);

            if (toUpdate || force)
            {
                // Runs while the old month's values are still stored, before Time and the keys
                // change.
                PreUpdate(monthly);
                monthly.Time = (long)DateMgr.Game.GetMonthStartTime(time);
                ClearDatas(monthly);
                return true;
            }

            return false;
        }

        private static void PreUpdate(this MonthlyData monthly)
        {

        }

        private static void ClearDatas(this MonthlyData monthly)
        {
            // The names in s_NoClearKeys are taken out of this list first; every key left in it is
            // then removed from the data.
            List<string> keys = monthly.MutableKeys;

            foreach (string key in s_NoClearKeys)
            {
                keys.Remove(key);
            }

            foreach (string key in keys)
            {
                monthly.Remove(key);
            }
        }
    }
    /// <summary>
    /// Node keys pack a map and a grid cell into one int as map*10000 + x*100 + y, so x and y each
    /// use two decimal digits.
    /// </summary>
    public static class OriginAltarInfoExtension
    {
        /// <summary>
        /// Total score is computed once, before the loop, from maps 1..MaxMap, so begin nodes
        /// activated during the loop do not add to it. Example: MaxMap 2, score 150, map 3 needs
        /// 100, map 4 needs 200. MaxMap becomes 3, map 3's begin node is set, and the loop stops at
        /// map 4. Only consecutive maps unlock; the first map above the score ends the loop.
        /// </summary>
        public static void TryUnclokMap(this OriginAltarInfo self)
        {
            // MaxId is used as the last map number; a player already at or past it has nothing
            // left to unlock.
            int maxMap = OriginAltarMapListConfigCategory.Instance.MaxId;
            if (self.MaxMap >= maxMap)
                return;
            int score = self.GetAllScore();
            // Starts at the map after the current MaxMap, so the check for map n decides whether
            // MaxMap may grow to n.
            for (int map = self.MaxMap + 1; map <= maxMap; map++)
            {
                OriginAltarMapListConfig cfg = OriginAltarMapListConfigCategory.Instance.Get(map);
                if (score < cfg.UnlockNum || self.MaxMap >= maxMap)
                    break;
                self.MaxMap++;
                self.SetNode(OriginAltarMapConfigCategory.Instance.GetBeginMapNodeKey(self.MaxMap), true);
            }
        }
        /// <summary>
        /// Returns null when the node can be activated; otherwise it returns a message key. Checks
        /// run in this order: map unlocked, node has a type, node not already active, type config
        /// exists, predecessor active (skipped for begin nodes), enough PictureScore to pay the
        /// config's CostNum.
        /// </summary>
        public static string CheckNodeActive(this OriginAltarInfo self, int key, bool isTip = false)
        {
            int map = GetMap(key);
            if (self.MaxMap < map)
                return "OriginAltar_Lock";

            int type = OriginAltarMapConfigCategory.Instance.GetMapNodeType(key);
            if (type <= 0)
                return "OriginAltar_EmptyNode";

            if (self.IsNodeActive(key))
                return "OriginAltar_NodeActived";

            var cfg = OriginAltarNodeConfigCategory.Instance.Get(type);
            if (cfg == null)
                return "OriginAltar_EmptyNode";

            if (!cfg.Begin && !self.CheckNodeCondition(map, key))
                return "OriginAltar_FrontLock";

            if (!self.Domain.CheckCost(CurrencyType.PictureScore, cfg.CostNum))
                return "NotEnough_Item";

            return null;
        }
        /// <summary>
        /// Runs the same checks as CheckNodeActive except the predecessor check. It tests the
        /// caller's cost against PictureScore instead of the config's CostNum.
        /// </summary>
        public static string CheckNodeActiveQuick(this OriginAltarInfo self, int key, int cost, bool isTip = false)
        {
            int map = GetMap(key);
            if (self.MaxMap < map)
                return "OriginAltar_Lock";

            int type = OriginAltarMapConfigCategory.Instance.GetMapNodeType(key);
            if (type <= 0)
                return "OriginAltar_EmptyNode";

            if (self.IsNodeActive(key))
                return "OriginAltar_NodeActived";
            var cfg = OriginAltarNodeConfigCategory.Instance.Get(type);
            if (cfg == null)
                return "OriginAltar_EmptyNode";

            if (!self.Domain.CheckCost(CurrencyType.PictureScore, cost))
                return "NotEnough_Item";

            return null;
        }
        /// <summary>
        /// Gives "Data_Error" for a map above MaxMap. ResetTimes is compared with the current time
        /// as a moment before which resets are refused.
        /// </summary>
        public static string CheckMapReset(this OriginAltarInfo self, int map)
        {
            if (self.MaxMap < map)
                return "Data_Error";

            if (self.ResetTimes > DateMgr.Game.Now)
                return "OriginAltar_ResetCool";

            return null;
        }
        /// <summary>
        /// A node's type encodes its predecessor: dropping the last digit (type / 10) gives the
        /// predecessor's type. Example: type 123 needs the node of type 12 in the same map to be
        /// active. Types of zero or below never qualify.
        /// </summary>
        public static bool CheckNodeCondition(this OriginAltarInfo self, int map, int key)
        {
            int type = OriginAltarMapConfigCategory.Instance.GetMapNodeType(key);
            if (type <= 0)
                return false;
            int front = OriginAltarMapConfigCategory.Instance.GetMapNodeKey(map, type / 10);
            if (self.IsNodeActive(front))
                return true;

            return false;
        }
        /// <summary>
        /// Strips one trailing decimal digit from key on each pass, while the value is above
        /// max(10, map), and treats each result as a node type. Example: key 1234 with map 1 checks
        /// 123, then 12, then 1. A type is listed when its node exists in the map (key &gt; 0), its
        /// config exists, it is not a begin node, and its node is inactive. needThis also adds key
        /// itself when it is inactive. The result is sorted ascending.
        /// </summary>
        public static List<int> GetBeforeNodeList(this OriginAltarInfo self, int map, int key, bool needThis = false)
        {
            List<int> lis = new List<int>();
            int types = key;
            while (types > Math.Max(10, map))
            {
                types /= 10;
                OriginAltarNodeConfig cfg = OriginAltarNodeConfigCategory.Instance.Get(types);
                int begin = OriginAltarMapConfigCategory.Instance.GetMapNodeKey(map, types);
                if (begin > 0 && cfg != null && !cfg.Begin && !self.IsNodeActive(begin))
                    lis.Add(types);
            }
            if (needThis && !self.IsNodeActive(key))
                lis.Add(key);
            lis.Sort();
            return lis;
        }
        /// <summary>
        /// Builds the node key from map and coordinate through OriginAltarMapInfo.GetNodeKey, then
        /// reports whether that node is active.
        /// </summary>
        public static bool CheckNode(this OriginAltarInfo self, int map, UnityEngine.Vector2Int coordinate)
        {
            int key = OriginAltarMapInfo.GetNodeKey(map, coordinate);
            return self.IsNodeActive(key);
        }
        /// <summary>
        /// Steps to the four adjacent cells by changing y by one (top and bottom) or x by one (left
        /// and right) inside the packed key.
        /// </summary>
        private static readonly Func<int, int>[] s_Neighbors = new Func<int, int>[]
       {
            GetTop, GetBottom, GetLeft, GetRight,
       };
        /// <summary>
        /// Example: key 30512 gives map 3, x 5, y 12. GetLeft adds 100, moving to x 6; GetTop adds
        /// 1, moving to y 13. No bounds are checked, so GetBottom on y 0 gives x one lower and y
        /// 99.
        /// </summary>
        public static int GetMap(int key) => key / 10000;
        public static int GetX(int key) => (key % 10000) / 100;
        public static int GetY(int key) => key % 100;
        public static int GetTop(int key) => key + 1;
        public static int GetBottom(int key) => key - 1;
        public static int GetLeft(int key) => key + 100;
        public static int GetRight(int key) => key - 100;

        /// <summary>
        /// Sums GetMapScore over maps 1..MaxMap; the result is 0 when MaxMap is below 1.
        /// </summary>
        public static int GetAllScore(this OriginAltarInfo self)
        {
            int score = 0;
            for (int map = 1; map <= self.MaxMap; map++)
            {
                score += self.GetMapScore(map);
            }
            return score;
        }
        /// <summary>
        /// Visits every configured node of the map and adds its type config's Score when the node's
        /// packed key is active.
        /// </summary>
        public static int GetMapScore(this OriginAltarInfo self, int map)
        {
            int score = 0;
            foreach (var node in OriginAltarMapConfigCategory.Instance.GetMapInfo(map).Nodes.Values)
            {
                int key = OriginAltarMapInfo.GetNodeKey(map, node.Coordinate());
                if (self.IsNodeActive(key))
                {
                    OriginAltarNodeConfig cfg = OriginAltarNodeConfigCategory.Instance.Get(node.Type);
                    score += cfg.Score;
                }
            }
            return score;
        }
    }
    public static partial class PlayerProfileExtension
    {
        /// <summary>
        /// Flag index = classId - base id, e.g. head icon 30005 maps to flag 4. Ids at or below a
        /// base give an index of 0 or less; the Has* methods treat these as always owned, and the
        /// Set* methods ignore them.
        /// </summary>
        private const int HeadIconBaseId = 30001;
        private const int HeadFrameBaseId = 36001;
        private const int ChatFrameBaseId = 37001;

        #region 战斗作弊
        /// <summary>战斗作弊</summary>
        public static int GetCheatCount(this PlayerProfile self)
        {
            return self.GetDData().QueryInt("cheat", 0);
        }

        /// <summary>
        /// Writes the same "cheat" key that GetCheatCount reads through GetDData.
        /// </summary>
        public static void SetCheatCount(this PlayerProfile self, int value)
        {
            self.SetInt("cheat", value);
        }

        /// <summary>战斗作弊次数叠加</summary>
        public static void AddCheatCount(this PlayerProfile self, int value)
        {
            int value2 = self.GetCheatCount() + value;
            self.SetInt("cheat", value2);
            // Logs only when the new total lands exactly on a multiple of 5. Example: 4+1 = 5 and
            // 7+3 = 10 log, but 4+2 = 6 skips 5 and logs nothing.
            if (value2 >= 5 && value2 % 5 == 0)
            {
                self.Domain.LogError($"玩家战斗作弊次数达到: {value2}次");
            }
        }
        #endregion

        /// <summary>
        /// TotalCheckLevel starts equal to TotalPassLevel. It drops by one when the player is
        /// before the last chapter and BattleLevel is past that chapter's level count. Task
        /// progress is refreshed only after both totals are written.
        /// </summary>
        public static void RefreshTotalPassLevel(this PlayerProfile self) 
        {
            self.Domain.TotalPassLevel = LevelHelper.Instance.GetTotalLevelCount(self.BattleChapter, self.BattleLevel, true);
            self.Domain.TotalCheckLevel = self.Domain.TotalPassLevel;

            if (self.BattleChapter < LevelHelper.Instance.MaxBattleChapter
                && LevelHelper.Instance.GetLevelNum(self.BattleChapter) < self.BattleLevel)
            {
                self.Domain.TotalCheckLevel--;
            }

            // 试炼关卡数
            self.Domain.RefreshTaskProg(eRoleRecordType.TotalPassLevel);
        }

        /// <summary>
        /// Example with 10 chapters: chapter 10 with 20 levels and BattleLevel 21 gives 10. The
        /// same chapter with BattleLevel 5 gives 9. For earlier chapters the result is always
        /// BattleChapter - 1.
        /// </summary>
        public static int GetPassChapter(this PlayerProfile self)
        {
            int chapter = self.BattleChapter - 1;

            if (self.BattleChapter >= LevelHelper.Instance.MaxBattleChapter 
                && LevelHelper.Instance.GetLevelNum(self.BattleChapter) < self.BattleLevel)
            {
                chapter += 1;
            }

            return chapter;
        }

        #region Head Icon

        public static bool HasHeadIcon(this PlayerProfile self, int classId)
        {
            int temp = classId - HeadIconBaseId;
            return temp <= 0 || PlayerProfile.HeadIconFlags.Check(self, temp);
        }

        /// <summary>
        /// Class ids of 80001 and above also refresh the player image attributes and queue an
        /// attribute bonus message, after the flag and the figure refresh.
        /// </summary>
        public static void SetGotHeadIcon(this PlayerProfile self, int classId)
        {
            int temp = classId - HeadIconBaseId;
            if (temp > 0)
            {
                PlayerProfile.HeadIconFlags.Set(self, temp, true);
                self.RefreshFigureItem((int)eFigureItemType.HeadIcon);

                // 刷新角色形象相关属性
                if (classId >= 80001)
                {
                    PlayerCultivateDataExtensions.RefreshPlayerImageAttr(self.Domain.CultivateData);
                    self.Domain.AddExtraMessage(ExtMSGID.RefreshAttrBonus, (int)eAttrBonusType.RaceTowerDice);
                }
                    
            }
        }

        /// <summary>
        /// With classId 0, every owned head icon flag up to the highest configured index is passed
        /// to HeadIconNewFlags through Dump. Otherwise only that icon's flag is set. A refresh is
        /// queued in both cases.
        /// </summary>
        public static void SetNewHeadIcon(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.HeadIcon) - HeadIconBaseId;
                PlayerProfile.HeadIconFlags.Dump(self, maxTemp, self, PlayerProfile.HeadIconNewFlags);
            }
            else
            {
                int temp = classId - HeadIconBaseId;
                if (temp > 0)
                    PlayerProfile.HeadIconNewFlags.Set(self, temp, true);
            }

            self.RefreshFigureItem((int)eFigureItemType.HeadIcon);
        }

        /// <summary>
        /// An icon counts as new when it is owned but its flag in HeadIconNewFlags is not set. With
        /// classId 0, only the counts of set flags are compared: 5 owned and 4 marked gives true.
        /// </summary>
        public static bool HasNewHeadIcon(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.HeadIcon) - HeadIconBaseId;
                return PlayerProfile.HeadIconFlags.TotalTrue(self, maxTemp) != PlayerProfile.HeadIconNewFlags.TotalTrue(self, maxTemp);
            }
            else
            {
                int temp = classId - HeadIconBaseId;

                if (temp <= 0)
                    return false;

                return PlayerProfile.HeadIconFlags.Check(self, temp) && !PlayerProfile.HeadIconNewFlags.Check(self, temp);
            }
        }

        #endregion

        #region Head Frame
        /// <summary>
        /// A time-limited frame that is owned stops counting once the current time reaches its stop
        /// time in LimitedHead. A stop time of 0, or no LimitedHead, means no expiry. Non-positive
        /// indices still return true.
        /// </summary>
        public static bool HasHeadFrame(this PlayerProfile self, int classId)
        {
            int temp = classId - HeadFrameBaseId;

            FigureItemConfig cfg = FigureItemConfigCategory.Instance.Get(classId);
            if (cfg != null && cfg.IsTimeLimit() && PlayerProfile.HeadFrameFlags.Check(self, temp))
            {
                long limitTime = self.LimitedHead?.QueryLong(temp.ToString(), 0) ?? 0;
                if (limitTime > 0 && DateMgr.Game.Now >= limitTime)
                    return false;
            }

            return temp <= 0 || PlayerProfile.HeadFrameFlags.Check(self, temp);
        }

        /// <summary>
        /// The owned flag and the refresh come first, so they stay in effect even when this returns
        /// false. For limit type 1, the duration timeValue - time extends the stored stop time, or
        /// starts from now when none is stored. Example: timeValue 100, time 30, no stop time, now
        /// 1000 gives stop time 1070. A duration of 0 or less returns false. Type 2 writes the
        /// existing stop time back unchanged, which creates a 0 entry when there is none.
        /// </summary>
        public static bool SetGotHeadFrame(this PlayerProfile self, int classId, int time = 0)
        {
            int temp = classId - HeadFrameBaseId;
            if (temp > 0)
            {
                PlayerProfile.HeadFrameFlags.Set(self, temp, true);
                self.RefreshFigureItem((int)eFigureItemType.HeadFrame);

                FigureItemConfig cfg = FigureItemConfigCategory.Instance.Get(classId);
                if (cfg != null)
                {
                    long timeValue = cfg.GetTimeLimitValue(self.Domain.Player);
                    if (cfg.IsTimeLimit())
                    {
                        // A new DData is only attached to the profile in the two switch cases that
                        // assign LimitedHead.
                        DData limit = self.LimitedHead ?? new DData();
                        long last = limit.QueryLong(temp.ToString(), 0);

                        switch (cfg.TimeLimitType)
                        {
                            case 1:
                                long value1 = timeValue - time;
                                if (value1 <= 0)
                                    return false;

                                long stopTime1 = last == 0 ? DateMgr.Game.Now + value1 : last + value1;
                                limit.Set(temp.ToString(), stopTime1);
                                self.LimitedHead = limit;
                                break;
                            case 2:
                                limit.Set(temp.ToString(), last);
                                self.LimitedHead = limit;
                                break;
                        }
                    }

                    return true;
                }
            }

            return true;
        }

        public static void SetNewHeadFrame(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.HeadFrame) - HeadFrameBaseId;
                PlayerProfile.HeadFrameFlags.Dump(self, maxTemp, self, PlayerProfile.HeadFrameNewFlags);
            }
            else
            {
                int temp = classId - HeadFrameBaseId;
                if (temp > 0)
                    PlayerProfile.HeadFrameNewFlags.Set(self, temp, true);
            }

            self.RefreshFigureItem((int)eFigureItemType.HeadFrame);
        }

        /// <summary>
        /// With classId 0, each index goes through HasHeadFrame, so expired time-limited frames are
        /// not counted as new. A specific classId checks only the two flags and ignores expiry.
        /// </summary>
        public static bool HasNewHeadFrame(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.HeadFrame) - HeadFrameBaseId;
                for (int i = 1; i <= maxTemp; i++)
                {
                    if (self.HasHeadFrame(i + HeadFrameBaseId)
                        && PlayerProfile.HeadFrameFlags.Check(self, i) && !PlayerProfile.HeadFrameNewFlags.Check(self, i))
                        return true;
                }

                return false;
            }
            else
            {
                int temp = classId - HeadFrameBaseId;

                if (temp <= 0)
                    return false;

                return PlayerProfile.HeadFrameFlags.Check(self, temp) && !PlayerProfile.HeadFrameNewFlags.Check(self, temp);
            }
        }
        #endregion

        #region Chat Frame

        /// <summary>
        /// Chat frames follow the head icon rules without time limits or attribute refreshes.
        /// </summary>
        public static bool HasChatFrame(this PlayerProfile self, int classId)
        {
            int temp = classId - ChatFrameBaseId;
            return temp <= 0 || PlayerProfile.ChatFrameFlags.Check(self, temp);
        }

        public static void SetGotChatFrame(this PlayerProfile self, int classId)
        {
            int temp = classId - ChatFrameBaseId;
            if (temp > 0)
            {
                PlayerProfile.ChatFrameFlags.Set(self, temp, true);
                self.RefreshFigureItem((int)eFigureItemType.ChatFrame);
            }
        }

        public static void SetNewChatFrame(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.ChatFrame) - ChatFrameBaseId;
                PlayerProfile.ChatFrameFlags.Dump(self, maxTemp, self, PlayerProfile.ChatFrameNewFlags);
            }
            else
            {
                int temp = classId - ChatFrameBaseId;
                if (temp > 0)
                    PlayerProfile.ChatFrameNewFlags.Set(self, temp, true);
            }

            self.RefreshFigureItem((int)eFigureItemType.ChatFrame);
        }

        /// <summary>
        /// With classId 0, like head icons, only the totals of set flags up to the highest
        /// configured index are compared.
        /// </summary>
        public static bool HasNewChatFrame(this PlayerProfile self, int classId = 0)
        {
            if (classId == 0)
            {
                int maxTemp = FigureItemConfigCategory.Instance.GetMaxId((int)eFigureItemType.ChatFrame) - ChatFrameBaseId;
                return PlayerProfile.ChatFrameFlags.TotalTrue(self, maxTemp) != PlayerProfile.ChatFrameNewFlags.TotalTrue(self, maxTemp);
            }
            else
            {
                int temp = classId - ChatFrameBaseId;

                if (temp <= 0)
                    return false;

                return PlayerProfile.ChatFrameFlags.Check(self, temp) && !PlayerProfile.ChatFrameNewFlags.Check(self, temp);
            }
        }
        #endregion

        #region Legion Icon

        /// <summary>
        /// Legion icons keep no flags here: setting only queues a refresh, and HasNewLegionIcon
        /// always returns false.
        /// </summary>
        public static void SetNewLegionIcon(this PlayerProfile self, int classId = 0)
        {
            self.RefreshFigureItem((int)eFigureItemType.LegionIcon);
        }

        public static bool HasNewLegionIcon (this PlayerProfile self, int classId = 0)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Each Set* method in this class that changes figure flags calls this to queue a
        /// RefreshFigureItem message carrying the figure item type.
        /// </summary>
        static void RefreshFigureItem(this PlayerProfile self, int type)
        {
            self.Domain.AddExtraMessage(ExtMSGID.RefreshFigureItem, type);
        }
    }
    /// <summary>
    /// Attributes are found by name in PlayerAttrConfig; an unknown name makes setters do nothing
    /// and getters return 0. IsValue selects how a value is scaled in storage.
    /// </summary>
    public static class ProfitDataExtension
    {
        public static void SetAttr(this ProfitData self, string attr, Fix64 value = default)
        {
            PlayerAttrConfig cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return;

            self.SetValue(cfg.Id, value, cfg.IsValue);
        }

        public static void AddAttr(this ProfitData self, string attr, Fix64 value)
        {
            PlayerAttrConfig cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return;

            self.AddValue(cfg.Id, value, cfg.IsValue);
        }

        public static void SubAttr(this ProfitData self, string attr, Fix64 value)
        {
            PlayerAttrConfig cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return;

            // The stored value is compared with value when IsValue is true, and with value*100
            // otherwise. Example: subtracting 5 from a non-value attribute needs more than 500
            // stored. At or below that, the attribute is set to 0, so it never goes negative.
            if (self.GetValue(cfg.Id) > (cfg.IsValue ? value : value * 100))
            {
                self.SubValue(cfg.Id, value, cfg.IsValue);
            }
            else
            {
                // Written with isValue true so the raw stored value becomes exactly 0.
                self.SetValue(cfg.Id, (Fix64)0, true);
            }
        }

        public static Fix64 GetAttr(this ProfitData self, string attr)
        {
            PlayerAttrConfig cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg == null)
                return (Fix64)0;

            if (!cfg.IsValue)
            {
                // Non-value attributes are scaled down by 10000 on read: a stored 2500 reads as
                // 0.25.
                return self.GetValue(cfg.Id) / 10000;
            }
            else
            {
                return self.GetValue(cfg.Id);
            }
        }

        /// <summary>
        /// Returns the stored int with no 1/10000 scaling, even for non-value attributes. A null or
        /// empty name returns 0 before any config lookup.
        /// </summary>
        public static int GetIntAttr(this ProfitData self, string attr)
        {
            if (string.IsNullOrEmpty(attr))
                return 0;

            PlayerAttrConfig cfg = PlayerAttrConfigCategory.Instance.GetConfig(attr);
            if (cfg != null)
                return self.GetValueAsInt(cfg.Id);

            return 0;
        }

        /// <summary>
        /// Clears every value but keeps Day.
        /// </summary>
        public static void Reset(this ProfitData self)
        {
            int day = self.Day;
            self.Clear();
            self.Day = day;
        }
    }
    public static partial class PlayerProfileExtension
    {
        #region Exercise

        /// <summary>
        /// An exercise group counts as finished when FirstFalse over its configured id range [min,
        /// max] returns an index above max. That means every flag in the range is set.
        /// </summary>
        public static bool IsExercisePveBeginnerFinish(this PlayerProfile self)
        {
            var (min, max) = ExerciseDataConfigCategory.Instance.GetBounds(1, 1);

            return PlayerProfile.ExerciseFlag.FirstFalse(self, max, min) > max;
        }

        public static bool IsExercisePveAdvanceFinish(this PlayerProfile self)
        {
            var (min, max) = ExerciseDataConfigCategory.Instance.GetBounds(1, 2);

            return PlayerProfile.ExerciseFlag.FirstFalse(self, max, min) > max;
        }

        public static bool IsExercisePvpBeginnerFinish(this PlayerProfile self)
        {
            var (min, max) = ExerciseDataConfigCategory.Instance.GetBounds(2, 1);

            return PlayerProfile.ExerciseFlag.FirstFalse(self, max, min) > max;
        }

        public static bool IsExercisePvpAdvanceFinish(this PlayerProfile self)
        {
            var (min, max) = ExerciseDataConfigCategory.Instance.GetBounds(2, 2);

            return PlayerProfile.ExerciseFlag.FirstFalse(self, max, min) > max;
        }
        #endregion
    }
    public static partial class PlayerProfileExtension
    {
        #region Unit Dress

        /// <summary>
        /// Walks save keys 1..GetMaxSaveKey, maps owned ones to config ids, and skips keys with no
        /// config.
        /// </summary>
        public static List<int> GetAllUnitDress(this PlayerProfile self)
        {
            List<int> temps = new List<int>();

            int max = UnitDressConfigCategory.Instance.GetMaxSaveKey();
            for (int i = 1; i <= max; i++)
            {
                if (!self.GetHaveDress(i))
                    continue;

                UnitDressConfig cfg = UnitDressConfigCategory.Instance.GetConfig(i);
                if (cfg != null)
                    temps.Add(cfg.Id);
            }

            return temps;
        }

        public static void SetNewDress(this PlayerProfile self, int saveKey)
        {
            PlayerProfile.DressNewFlags.Set(self, saveKey, true);
        }

        /// <summary>
        /// With saveKey 0, dress is new when more dresses are owned than marked. This uses
        /// greater-than, unlike the inequality used for icons.
        /// </summary>
        public static bool HasNewDress(this PlayerProfile self, int saveKey = 0)
        {
            if (saveKey == 0)
            {
                int maxKey = UnitDressConfigCategory.Instance.GetMaxSaveKey();
                return PlayerProfile.HaveDress.TotalTrue(self, maxKey) > PlayerProfile.DressNewFlags.TotalTrue(self, maxKey);
            }

            return PlayerProfile.HaveDress.Check(self, saveKey) && !PlayerProfile.DressNewFlags.Check(self, saveKey);
        }
        #endregion
    }
    public static partial class PlayerProfileExtension
    {
        /// <summary>
        /// Saves the current tower levels as the old levels, then runs the daily race tower battle
        /// top-up.
        /// </summary>
        public static void UpdateDaily(this PlayerProfile self)
        {
            self.TowerOldLevel = self.TowerLevel;
            self.RaceTowerOldLevel = self.GetRaceTowerAllLevel();

            self.SetRaceBattleNum();
        }

        public static int GetRaceTowerAllLevel(this PlayerProfile self)
        {
            int all = 0;
            int[] races = CommonConfig.RaceTowerOpenRaces;
            foreach (var race in races)
            {
                all += self.Domain.GetRecord(eRoleRecordType.RaceTowerLevel, race);
            }

            return all;
        }

        /// <summary>
        /// Runs at most once per day: the day start is stored and compared on the next call. For
        /// each race open today, battles increase by up to 10, capped at 30. Example: 25 adds 5, 12
        /// adds 10, 30 adds nothing.
        /// </summary>
        public static void SetRaceBattleNum(this PlayerProfile self)
        {
            if (!self.Domain.IsUnlock(UnlockKind.RaceTower))
                return;

            int now = DateMgr.Game.GetDayStartTime();
            if (self.Domain.GetRecord(eRoleRecordType.RaceTowerDailyReset) >= now)
                return;

            self.Domain.SetRecord(eRoleRecordType.RaceTowerDailyReset, now);

            int day = DateMgr.Game.GetDayOfWeek();
            foreach (var race in CommonConfig.RaceTowerOpenRaces)
            {
                if (CommonHelper.Instance.GetRaceTowerOpenDay(race).Contains(day))
                {
                    int num = self.Domain.GetRecord(eRoleRecordType.RaceTowerBattleNum, race);
                    if (num < 30)
                    {
                        int add = num + 10 > 30 ? 30 - num : 10;
                        self.Domain.AddRecord(eRoleRecordType.RaceTowerBattleNum, race, add);
                    }
                }
            }
        }

        /// <summary>
        /// Returns int.MaxValue when no races are configured.
        /// </summary>
        public static int GetRaceTowerMinLevel(this PlayerProfile self)
        {
            int min = int.MaxValue;

            int[] races = CommonConfig.RaceTowerOpenRaces;
            foreach (var race in races)
            {
                int level = self.Domain.GetRecord(eRoleRecordType.RaceTowerLevel, race);
                if (level < min)
                    min = level;
            }

            return min;
        }
    }
    public static partial class PlayerProfileExtension
    {
        #region Collect Attr Bonus Reward
        public static bool IsCollectAttrBonus(this PlayerProfile self, int id)
        {
            return PlayerProfile.CollectAttrFlagValue.Check(self, id);
        }

        public static void SetCollectAttrBonus(this PlayerProfile self, int id, bool flag = true)
        {
            PlayerProfile.CollectAttrFlagValue.Set(self, id, flag);
        }

        public static void ResetCollectAttrBonus(this PlayerProfile self, int id)
        {
            PlayerProfile.CollectAttrFlagValue.Reset(self, id);
        }

        #endregion

        #region Recommend Hero 概览推荐英雄领取奖励
        /// <summary>
        /// RecommendHeroBonus holds one int per id, with one bit per reward index. The value is
        /// read, SetBit is called on it for index, and the value is written back.
        /// </summary>
        public static void SetRecommendHeroBonus(this PlayerProfile self, int id, int index)
        {
            int value = PlayerProfile.RecommendHeroBonus.Get(self, id);
            value.SetBit(index, true);
            PlayerProfile.RecommendHeroBonus.Set(self, id, value);
        }

        public static bool IsRecommendHeroBonusRecived(this PlayerProfile self, int id, int index)
        {
            return PlayerProfile.RecommendHeroBonus.Get(self, id).CheckBit(index);
        }
        #endregion

        #region HandBook2Flags 图鉴2
        public static bool CheckHandBook2Flags(this PlayerProfile self, int no)
        {
            return PlayerProfile.HandBook2Flags.Check(self, no);
        }

        public static void SetHandBook2Flags(this PlayerProfile self, int no, bool flag = true)
        {
            PlayerProfile.HandBook2Flags.Set(self, no, flag);
        }
        #endregion
    }
}
