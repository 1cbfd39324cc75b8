/*
 * Loads the level-growth rows, then in OnInitialized turns them into running totals and groups
 * them by Level and LevelStep. The Gold, exp and dust cost methods subtract the totals of two row
 * ids. GetConfig, GetLastConfig and GetNextConfig resolve a (level, step) pair to a row, falling
 * back to the GetMax() row. EndInit exposes the category as the static Instance.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitGrowFactorConfigCategory : ACategory<UnitGrowFactorConfig>
    {
        /// <summary>
        /// Maps Level to an inner map of LevelStep to row. A repeated LevelStep within one Level
        /// makes the inner Add throw while loading.
        /// </summary>
        Dictionary<int, Dictionary<int, UnitGrowFactorConfig>> m_Groups;
        public static UnitGrowFactorConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The row from Get(MaxId) is the accumulator for the whole pass. The totals only come
            // out cumulative by id if Foreach visits keys in ascending order with this row last.
            var maxConfig = Get(MaxId);
            maxConfig.Init();
            m_Groups = new Dictionary<int, Dictionary<int, UnitGrowFactorConfig>>();
            dict.Foreach(
                    (key, value) =>
                    {
                        // Stat totals skip row 1 and are added before the copy, so a row's TotalHp
                        // includes its own Hp. Resource totals are added after the copy, so a
                        // row's TotalGold covers only earlier rows. With rows 1 to 3 having Gold
                        // 10, 20, 30 and Hp 5, 6, 7, row 2 ends with TotalHp 6 and TotalGold 10,
                        // and row 3 with TotalHp 13 and TotalGold 30.
                        if (key > 1) {
                            maxConfig.TotalHp += value.Hp;
                            maxConfig.TotalAtn += value.Atn;
                            maxConfig.TotalInt += value.Int;
                            maxConfig.TotalDef += value.Def;
                            maxConfig.TotalRes += value.Res;
                            maxConfig.TotalHitValue += value.HitValue;
                            maxConfig.TotalDodgeValue += value.DodgeValue;
                        }
                        // The accumulator row is not copied onto itself and does not add its own
                        // resources.
                        if (value!=maxConfig) {
                            value.Copy(maxConfig);
                            maxConfig.TotalGold += value.Gold;
                            maxConfig.TotalUnitExp += value.UnitExp;
                            maxConfig.TotalHeroDust += value.HeroDust;
                        }
                        if (!m_Groups.TryGetValue(value.Level, out Dictionary<int, UnitGrowFactorConfig> groups))
                        {
                            groups = new Dictionary<int, UnitGrowFactorConfig>();
                            m_Groups.Add(value.Level, groups);
                        }
                        groups.Add(value.LevelStep, value);
                    }
                );
           
        }
        /// <summary>
        /// 判断是否禁用的配置
        /// </summary>
        private bool GetDisable(int lvId,int nextLvId) {
            // A backward step, such as a negative growLvId, or a missing id disables the pair.
            if (nextLvId<lvId || !dict.ContainsKey(lvId) || !dict.ContainsKey(nextLvId)) {
                return true;
            }
           
            return false;
        }
        /// <summary>
        /// The cost from row lvId to row lvId + growLvId is the difference of their TotalGold, that
        /// is, the Gold of rows lvId up to the one before the target. In the loading example,
        /// GetGold(1, 2) is 30 - 0 = 30. A growLvId of 0 costs 0, and a disabled pair returns
        /// int.MaxValue.
        /// </summary>
        public int GetGold(int lvId, int growLvId)
        {
            if (growLvId==0)
            {
                return 0;
            }
            var nextId = lvId + growLvId;
            if (GetDisable(lvId, nextId))
            {
                return int.MaxValue;
            }
            var config = Get(lvId);
            return (int)(Get(nextId).TotalGold - config.TotalGold);
        }

        /// <summary>
        /// Uses the same difference over TotalUnitExp, with the same 0 and int.MaxValue results.
        /// </summary>
        public int GetUnitExp(int lvId, int growLvId)
        {
            if (growLvId == 0)
            {
                return 0;
            }
            var nextId = lvId + growLvId;
            if (GetDisable(lvId, nextId))
            {
                return int.MaxValue;
            }
            var config = Get(lvId);
            return (int)(Get(nextId).TotalUnitExp - config.TotalUnitExp);
        }

        public int GetHeroDust(int lvId, int growLvId)
        {
            if (growLvId == 0)
            {
                return 0;
            }
            var nextId = lvId + growLvId;
            if (GetDisable(lvId, nextId))
            {
                return int.MaxValue;
            }
            var config = Get(lvId);
            return (int)(Get(nextId).TotalHeroDust - config.TotalHeroDust);
        }

        public UnitGrowFactorConfig GetConfig(int level,int step)
        {
            // Tries the exact (level, step) first. When that yields null and level is below the
            // GetMax() row's Level, it takes that level's step keyed Count - 1, or the GetMax()
            // row if the level has no group, and logs an error. A level at or above it returns the
            // GetMax() row without logging.
            UnitGrowFactorConfig config = m_Groups.Get(level, step);
            if (config==null)
            {
                var maxConfig = GetMax();
                if (level < maxConfig.Level)
                {
                    if (m_Groups.TryGetValue(level, out Dictionary<int, UnitGrowFactorConfig> group))
                    {
                        // This indexes by key, so it finds an entry only when the level's steps
                        // run from 0 without gaps; steps 0, 1, 2 give step 2.
                        config = group[group.Count - 1];
                    }
                    else
                    {
                        config = maxConfig;
                    }
                    
                    Log.Error($"存在错误的等级：{level} {step},最终取等级{config.Level} {config.LevelStep}");
                }
                else
                {
                    config = maxConfig;
                }
            }
            return config;
        }

        public UnitGrowFactorConfig GetLastConfig(int level, int step)
        {
            UnitGrowFactorConfig config = GetConfig(level,step);
            // Neighbours are found by Id minus or plus 1, so rows need consecutive Ids. When there
            // is no previous row, row 1 is returned.
            var result = Get(config.Id-1);
            if (result==null)
            {
                return Get(1);
            }
            return result;
        }

        public UnitGrowFactorConfig GetNextConfig(int level, int step)
        {
            UnitGrowFactorConfig config = GetConfig(level, step);
            // Past the last Id, the GetMax() row is returned.
            var result = Get(config.Id + 1);
            if (result == null)
            {
                return GetMax();
            }
            return result;
        }

        public int GetLevelGroupCount(int level)
        {
            if (m_Groups.TryGetValue(level, out Dictionary<int, UnitGrowFactorConfig> group))
            {
                return group.Count;
            }
            return  0;
        }

        public override System.Type ConfigType
        {
            get
            {
                return typeof(UnitGrowFactorConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "Unit/UnitGrowFactorConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
