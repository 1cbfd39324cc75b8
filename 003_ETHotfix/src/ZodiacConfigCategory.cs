/*
 * Groups the zodiac rows by job and computes job-wide level totals from a player's or a
 * ZodiacInfo's per-zodiac levels. GetJobLevel sums over the list that GetJobAttrs returns for a
 * job. ZodiacAttrConfig.CheckAttrTask uses both methods for its unlock checks.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix {
  [Config]
  public class ZodiacConfigCategory: ACategory<ZodiacConfig> {
    private Dictionary<UnitJob, List<ZodiacConfig>> m_JobAttrs;
    
    public static ZodiacConfigCategory Instance;

    protected override void OnInitialized() {
      base.OnInitialized();
      m_JobAttrs = new Dictionary<UnitJob, List<ZodiacConfig>>();
      // Each list keeps the order in which DictionaryExtend.Foreach visits the rows.
      DictionaryExtend.Foreach(dict, key => {
        var config = dict[key];
        if (!m_JobAttrs.ContainsKey(config.Job)) {
          m_JobAttrs.Add(config.Job, new List<ZodiacConfig>());
        }
        m_JobAttrs[config.Job].Add(config);
      });
    }

    /// <summary>
    /// 输出所有职业属性
    /// </summary>
    public List<ZodiacConfig> GetJobAttrs(UnitJob unitJob) {
      // Returns the stored list itself, or null for a job with no rows.
      if (m_JobAttrs.TryGetValue(unitJob, out var config)) {
        return config;
      }
      return null;
    } // GetJobAttrs

    /// <summary>
    /// 指定灵宠总等级
    /// </summary>
    public int GetJobLevel(Player player, UnitJob unitJob) {
      return GetJobLevel(player.Zodiac, unitJob);
    } // GetJobLevel
    
    /// <summary>
    /// 获取指定灵宠信息的职业等级
    /// </summary>
    public int GetJobLevel(ZodiacInfo zodiac, UnitJob unitJob) {
      // 获取职业的所有星座
      var attrs = GetJobAttrs(unitJob);
      var level = 0;
      foreach (var attr in attrs) {
        if (attr.Type == ZodiacType.SkillStar) {
          // 技能星不计入等级计算
          continue;
        }
        // With three zodiacs, one of them a skill star and the others at levels 5 and 2, the total
        // is 7.
        level += zodiac.GetLevel(attr.Id);
      }
      return level;
    } // GetJobLevel
    
    /// <summary>
    /// 获取星座属性名称
    /// </summary>
    public string GetName(int id) {
      var config = Get(id);
      if (config != null) {
        return config.GetName();
      }
      // A missing id gives the same key that ZodiacConfig.GetName falls back to.
      return $"Zoc_Name_{id}";
    }

    public override Type ConfigType => typeof (ZodiacConfig);
    public override string ConfigFile => "ZodiacConfig";

    public override void EndInit() {
      base.EndInit();
      Instance = this;
    }
  }
}
