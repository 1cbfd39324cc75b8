/*
 * Groups the prop rows by Group and then by No, and looks them up with a fallback: an unknown
 * group is answered with the entries of group 0. GetConfig goes through GetConfigs, so it inherits
 * that fallback before picking an entry by No.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 可以增益玩家的道具折扣食材
  /// </summary>
  [Config]
  public class YummyDrawPropConfigCategory: ACategory<YummyDrawPropConfig> {
    protected Dictionary<int, Dictionary<int, YummyDrawPropConfig>> m_Configs;
    
    public static YummyDrawPropConfigCategory Instance;
    
    protected override void OnInitialized() {
      base.OnInitialized();
      m_Configs = new Dictionary<int, Dictionary<int, YummyDrawPropConfig>>();
      foreach (var config in dict.Values) {
        CollectionHelper.Add(m_Configs, config.Group, config.No, config);
      }
    } // OnInitialized
    
    /// <summary>
    /// 获取指定分组下的增益道具
    /// </summary>
    public YummyDrawPropConfig GetConfig(int group, int no) {
      var configs = GetConfigs(group);
      // 获取配置
      return CollectionHelper.GetValue(configs, no);
    } // GetConfig
    
    /// <summary>
    /// 获取指定分组下的增益道具
    /// </summary>
    public Dictionary<int, YummyDrawPropConfig> GetConfigs(int group) {
      // 修正集合
      if (m_Configs.TryGetValue(group, out var groupConfigs)) {
        // Returns the stored inner dictionary itself, not a copy, so any change a caller makes
        // alters the index.
        return groupConfigs;
      }
      // 默认随机池
      return CollectionHelper.GetValue(m_Configs, 0);
    } // GetConfigs

    public override Type ConfigType => typeof (YummyDrawPropConfig);
    public override string ConfigFile => "Theme/YummyDrawPropConfig";
    
    public override void EndInit() {
      base.EndInit();
      // Instance is assigned only after base.EndInit returns.
      Instance = this;
    }
  }
}
