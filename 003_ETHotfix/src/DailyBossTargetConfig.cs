/*
 * Loads weekly boss stage rows, each with a Week and a base Damage, and turns each row's Damage
 * into a list of reward thresholds. The category sets itself as Instance in EndInit, and GetConfig
 * picks a row by server week. Callers then map dealt damage to a reward index with GetBonusIndex,
 * or map an index back to a threshold with GetDamage. Row fields are read lazily: the Week and
 * Damage getters run Initialize, which queries the row once.
 */
using System;
using System.Collections.Generic;
using ETModel;

/// <summary>
/// <para>周活动boss阶段</para>
/// <para>1.基础伤害</para>
/// <para>2.奖励最大阶段数</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 周活动boss阶段.按活动时间查找
    /// </summary>
    [Config(1073742080)]
    public class DailyBossTargetConfigCategory : ACategory<DailyBossTargetConfig>
    {
        #region 单例和初始化

        /// <summary>
        /// Null until EndInit has run on the loaded category.
        /// </summary>
        public static DailyBossTargetConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        #endregion

        #region 通用接口

        /// <summary>
        /// 根据开服周数获取对应配置
        /// </summary>
        public DailyBossTargetConfig GetConfig(int serverWeek)
        {
            // Negative weeks are clamped to 0, so rows with Week 0 still match.
            if (serverWeek < 0)
            {
                serverWeek = 0;
            }
            DailyBossTargetConfig config = null;
            // Each visited row whose Week is at most serverWeek replaces config. A row with a
            // larger Week returns true and is never taken. If no visited row qualifies, the method
            // returns null.
            dict.Foreach((key, value) => {
                if (serverWeek < value.Week)
                {
                    return true;
                }
                config = value;
                return false;
            });
            return config;
        }

        #endregion

        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailyBossTargetConfig); }
        }

        public override string ConfigFile
        {
            get { return "DailyBossTargetConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        #endregion
    }

    /// <summary>
    /// 周活动boss阶段
    /// </summary>
    public class DailyBossTargetConfig : IConfig
    {
        /// <summary>
        /// 伤害节点列表  = 基础伤害 * 倍率
        /// </summary>
        public List<long> DamageList { get; private set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // One threshold is added per ThemeBossFills entry, in the same order.
            DamageList = new List<long>();
            for (int i = 0, size = CommonConfig.ThemeBossFills.Length; i < size; i++)
            {
                // Damage is copied into a long first, so the whole product is computed in 64 bits
                // instead of int.
                long damage = Damage;
                damage = damage * MathUtil.Pow(4) * CommonConfig.ThemeBossFills[i];//转成长整数
                DamageList.Add(damage);
            }
        }

        /// <summary>
        /// 根据伤害寻找加成位阈值 -1表示无奖励
        /// </summary>
        /// <param name="damage"></param>
        /// <returns></returns>
        public int GetBonusIndex(long damage)
        {
            int result = -1;
            // The loop stops at the first threshold above damage, so the result is the last index
            // reached whose threshold damage meets. With thresholds {100, 200, 300}, a damage of
            // 250 gives 1, 50 gives -1, and 400 gives 2.
            for (int i = 0; i < DamageList.Count; i++)
            {
                if (damage < DamageList[i])
                {
                    break;
                }
                result = i;
            }
            return result;
        }

        /// <summary>
        /// 获取最大奖励节点
        /// </summary>
        /// <returns></returns>
        public int GetMaxBonusIndex()
        {
            // An empty list gives -1, the same value GetBonusIndex uses for no reward.
            return DamageList.Count - 1;
        }
        /// <summary>
        /// 根据节点转伤害 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public long GetDamage(int index)
        {
            // A negative index is rejected by this check.
            if (DamageList != null && index >= 0 && DamageList.Count > index)
            {
                return DamageList[index];
            }
            return 0;
        }

        /// <summary>
        /// 获取满级别的伤害
        /// </summary>
        /// <returns></returns>
        public long GetMaxDamage()
        {
            if (DamageList != null && DamageList.Count > 0)
            {
                return DamageList[DamageList.Count - 1];
            }
            // This is the fallback when the list is null or has no thresholds.
            return MathUtil.Pow(8);
        }

        /// <summary>
        /// 获取关卡目标值
        /// </summary>
        /// <returns></returns>
        public long GetTargetDamage()
        {
            // Both operands are widened to long so the product does not overflow int.
            return (long)Damage * (long)MathUtil.Pow(6);
        }
        public int Week
        {
            get
            {
                // Reading the field triggers the one-time row query; once it has run, Initialize
                // returns early.
                Initialize();
                return m_Week;
            }
            protected set { m_Week = value; }
        }
        public int Damage
        {
            get
            {
                Initialize();
                return m_Damage;
            }
            protected set { m_Damage = value; }
        }
        protected int m_Week, m_Damage;

        public DailyBossTargetConfig() { m_HasBonus = false; }

        #region IConfig

        public override bool Initialize()
        {
            // Repeat calls return false without querying the row again.
            if (m_Initialized)
            {
                return false;
            }
            // These assignments go through the setters, which do not call Initialize, so there is
            // no recursion.
            Week = QueryInt("Week");
            Damage = QueryInt("Damage");
            return base.Initialize();
        }

        #endregion
    }
}
