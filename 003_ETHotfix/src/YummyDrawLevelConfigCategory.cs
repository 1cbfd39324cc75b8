/*
 * Indexes the draw-level rows by group and then by level, and answers lookups by group and level
 * with an upper clamp. OnInitialized builds the index after the base setup, and EndInit then
 * publishes the category through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 美食抽抽卡等级配置
  /// </summary>
  [Config]
  public class YummyDrawLevelConfigCategory: ACategory<YummyDrawLevelConfig> {
    // 按照抽奖组级别分配配置，可以方便快速的转换抽奖奖励对应的级别
    private Dictionary<int, Dictionary<int, YummyDrawLevelConfig>> m_Groups;
    
    public static YummyDrawLevelConfigCategory Instance;
    
    /// <summary>
    /// 转换抽奖级别配置
    /// </summary>
    protected override void OnInitialized() {
      base.OnInitialized(); // 这里是必须调用的
      m_Groups = new Dictionary<int, Dictionary<int, YummyDrawLevelConfig>>();
      // Each row is filed under its Group and then its Level through CollectionHelper.Add.
      foreach (var config in dict.Values) {
        // 生成对应的级别
        CollectionHelper.Add(m_Groups, config.Group, config.Level, config);
      }
    } // OnInitialized
    
    /// <summary>
    /// 通过抽卡投抽卡组和级别来获取配置信息
    /// </summary>
    public YummyDrawLevelConfig GetConfig(int group, int level) {
      // 获取对应级别集合
      if (!m_Groups.TryGetValue(group, out var levelGroup)) {
        // 不存在抽卡组
        return null;
      }
      // 修正限制级别
      if (level > levelGroup.Count) {
        // Levels above the group's size are clamped to its count: with levels 1 to 5, a request
        // for 9 returns level 5. The clamp assumes levels are numbered 1 to Count. Values of zero
        // or below are not adjusted and return null unless such a key exists.
        level = levelGroup.Count;
      }
      // 尝试获取目标配置
      if (levelGroup.TryGetValue(level, out var levelConfig)) {
        return levelConfig;
      }
      // 找不到就返回空值
      return null;
    } // GetConfig
    
    /// <summary>
    /// 获取指定抽卡组的总级别
    /// </summary>
    public int GetGroupCount(int group) {
      if (!m_Groups.TryGetValue(group, out var levelGroup)) {
        return 0;
      }
      return levelGroup.Count;
    }

    public override Type ConfigType => typeof (YummyDrawLevelConfig);
    public override string ConfigFile => "Theme/YummyDrawLevelConfig";
    
    public override void EndInit() {
      base.EndInit();
      Instance = this;
    }
  }
}
