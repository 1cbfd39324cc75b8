/*
 * Groups the synthesis level rows into one list per Group value and hands out those lists by
 * group. Each list keeps the order in which dict.Foreach visits the rows, and nothing sorts them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 美食工坊-食谱配置
  /// </summary>
  [Config]
  public class YummySynthesisLevelConfigCategory: ACategory<YummySynthesisLevelConfig> {
    private Dictionary<int, List<YummySynthesisLevelConfig>> m_Dictionary;

    public static YummySynthesisLevelConfigCategory Instance;

    public override Type ConfigType => typeof (YummySynthesisLevelConfig);
    public override string ConfigFile => "Theme/YummySynthesisLevelConfig";

    #region 构造

    protected override void OnInitialized() {
      base.OnInitialized();
      m_Dictionary = new Dictionary<int, List<YummySynthesisLevelConfig>>();
      // 转换数据
      dict.Foreach((key, value) => {
        // The empty list is created here so that CollectionHelper.Add can append the row to it.
        if (!m_Dictionary.ContainsKey(value.Group)) {
          m_Dictionary.Add(value.Group, new List<YummySynthesisLevelConfig>());
        }
        CollectionHelper.Add(m_Dictionary, value.Group, value);
      });
    }
    #endregion

    #region 公开方法
    /// <summary>
    /// 根据组ID获取对应的关卡配置
    /// </summary>
    public List<YummySynthesisLevelConfig> GetConfigs(int level) {
      // The argument is used as the Group key. An unknown group yields null, and a found list is
      // returned by reference, not copied.
      if (m_Dictionary.ContainsKey(level)) {
        return m_Dictionary[level];
      }
      return null;
    }
    #endregion

    #region 保护方法

    public override void EndInit() {
      base.EndInit();
      Instance = this;
    }
    #endregion
  }
}
