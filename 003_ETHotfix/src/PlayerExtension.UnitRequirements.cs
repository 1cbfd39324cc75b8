/*
 * Checks whether a player's chosen unit ids satisfy race, job, attribute and quality requirements.
 * Each requirement list is turned into a set, and each usable unit removes the entries it meets.
 * Its qualities are then counted and spent against the quality requirements. The partial class
 * also holds static cache key builders, localized welcome mail texts and bonus data built once
 * when the type is initialized.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        public static bool CheckUnitRequire(this Player self, long[] list, int[] needQualities, int[] needRaces = null, int[] needJobs = null, int[] needAttrs = null)
        {
            // An empty or null selection fails even when no requirement is given.
            if (list == null || list.Length == 0)
            {
                return false;
            }

            //格式转化, 加快lookup速度
            Dictionary<int, int> needRaceDic = new Dictionary<int, int>();
            // A null requirement array means no requirement, and repeated values collapse into one
            // dictionary key.
            if (needRaces != null)
            {
                for (int i = 0, cnt = needRaces.Length; i < cnt; i++)
                {
                    needRaceDic[needRaces[i]] = 1;
                }
            }

            Dictionary<int, int> needJobDic = new Dictionary<int, int>();
            if (needJobs != null)
            {
                for (int i = 0, cnt = needJobs.Length; i < cnt; i++)
                {
                    needJobDic[needJobs[i]] = 1;
                }
            }

            Dictionary<int, int> needAttrDic = new Dictionary<int, int>();
            if (needAttrs != null)
            {
                for (int i = 0, cnt = needAttrs.Length; i < cnt; i++)
                {
                    needAttrDic[needAttrs[i]] = 1;
                }
            }

            // Maps each unit quality to how many selected usable units have it; quality
            // requirements later spend these counts.
            Dictionary<int, int> exist_quality_stat = new Dictionary<int, int>();
            for (int i = 0, cnt = list.Length; i < cnt; i++)
            {
                // One unowned or already assigned id rejects the whole selection. A repeated id
                // passes again and is counted once per occurrence.
                if (!self.ContainsUnit(list[i]) || self.Role.IsUnitAssign(list[i]))
                {
                    return false;
                }
                var unit = self.GetUnit(list[i]);
                // Units failing these checks are not rejected; they are just skipped and meet no
                // requirement.
                if (unit != null && unit.Config() != null && unit.CanAssign())
                {
                    if (!exist_quality_stat.ContainsKey(unit.Quality))
                    {
                        exist_quality_stat[unit.Quality] = 0;
                    }
                    exist_quality_stat[unit.Quality]++;
                    // Removing an absent key does nothing, so one unit can meet a race, a job and
                    // an attribute requirement at once, and each needed value only has to appear
                    // once.
                    needRaceDic.Remove((int)unit.Config().UnitRace);
                    needJobDic.Remove((int)unit.Config().UnitJob);
                    needAttrDic.Remove((int)unit.Config().UnitAttr);
                }
            }
            //种族, 职业, 属性不满足
            if (needRaceDic.Count > 0 || needJobDic.Count > 0 || needAttrDic.Count > 0)
            {
                return false;
            }
            //qualities
            if (needQualities != null)
            {
                for (int i = 0, cnt = needQualities.Length; i < cnt; i++)
                {
                    int need_quality = needQualities[i];
                    // The search scans the Qualities list from the index GetQualityNo returns up
                    // to its end, so a unit whose quality sits later in that list also meets this
                    // requirement.
                    int qualityidx = SingleComponent<CollectionUtil>.Instance.GetQualityNo(need_quality, true);
                    bool bOK = false;
                    for (int j = qualityidx, iLen = SingleComponent<CollectionUtil>.Instance.Qualities.Count; j < iLen; j++)
                    {
                        int quality = SingleComponent<CollectionUtil>.Instance.Qualities[j];
                        if (exist_quality_stat.ContainsKey(quality))
                        {
                            // Each requirement spends one unit. With counts {q:1} and
                            // needQualities [q, q], the first q drops the count to 0 and removes
                            // the key, so the second q finds nothing and the method returns false.
                            exist_quality_stat[quality]--;
                            if (exist_quality_stat[quality] <= 0)
                            {
                                exist_quality_stat.Remove(quality);
                            }
                            bOK = true;
                            break;
                        }
                    }
                    if (!bOK)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Named key builders for battle-related cache entries; this method does not use them.
        /// </summary>
        private static CacheKeyMap s_BattleSeed = CacheKeys.GetBuilder("seed");
        private static CacheKeyMap s_BattleTeam = CacheKeys.GetBuilder("team");
        private static CacheKeyMap s_BattleTactics = CacheKeys.GetBuilder("tactics");
        private static CacheKeyMap s_BattleEnemy = CacheKeys.GetBuilder("enemy");
		private static CacheKeyMap s_BattleDb = CacheKeys.GetBuilder("battledb");
        private static CacheKeyMap s_BattleTeams = CacheKeys.GetBuilder("teams");
        private static CacheKeyMap s_BattleFills = CacheKeys.GetBuilder("battlefills");
        private static CacheKeyMap s_BattleHook = CacheKeys.GetBuilder("hook");
        private static CacheKeyMap s_BattleHookResult = CacheKeys.GetBuilder("bhr");
        private static CacheKeyMap s_BattleInherit = CacheKeys.GetBuilder("binherit");

        private static readonly string Mail_Welcome_Title = Mail.Localize("Mail_Welcome_Title");
        private static readonly string Mai_Welcome_Content = Mail.Localize("Mai_Welcome_Content");

        /// <summary>
        /// Bonus arrays built once from flat int arrays, passed to BonusInfo.Export with null as
        /// its second argument.
        /// </summary>
        private static DData[] s_ReservationBonus = BonusInfo.Export(
            new int[] { 1002, 200 }, null);

        private static DData[] s_AppStoreBonus = BonusInfo.Export(
            new int[] { 1201, 10, 1002, 888 }, null);
    }
}
