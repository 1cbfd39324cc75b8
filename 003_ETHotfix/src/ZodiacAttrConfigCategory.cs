/*
 * Files the zodiac attribute rows into one ZodiacAttrGroupConfig per Group, sorts each group by
 * Level, and serves lookups by group and level. GetConfig addresses rows by position, so level n
 * means the nth row after sorting.
 */
using System;
using System.Collections.Generic;
using ET.Share;
using ETModel;

namespace ETHotfix {
  [Config]
  public class ZodiacAttrConfigCategory : BaseAttrConfigCategory {
    private Dictionary<int, ZodiacAttrGroupConfig> m_Groups;

    public static ZodiacAttrConfigCategory Instance;

    protected override void OnInitialized(){
      base.OnInitialized();
      m_Groups = new Dictionary<int, ZodiacAttrGroupConfig>();
      DictionaryExtend.Foreach(dict, key => {
        // Rows are cast from the base type. The first row of a group creates the group object,
        // which already holds that row, and later rows are appended to it.
        var config = dict[key] as ZodiacAttrConfig;
        if (!m_Groups.ContainsKey(config.Group)) {
          var groupConfig = ZodiacAttrGroupConfig.Create(config);
          m_Groups.Add(config.Group, groupConfig);
        } else {
          m_Groups[config.Group].AddAttr(config);
        }
      });
      // Sorting runs only after every row is filed, so positional lookups see the final order.
      DictionaryExtend.Foreach(m_Groups, key => {
        m_Groups[key].SortConfigs();
      });
    }
    /// <summary>
    /// 获取指定分组下的最大星座等级
    /// </summary>
    public int GetGroupMaxLevel(int group) {
      var groupAttrs = GetGroupAttrs(group);
      return groupAttrs?.Max ?? 0;
    } // GetGroupMaxLevel

    /// <summary>
    /// 获取指定分组下的等级属性
    /// </summary>
    public ZodiacAttrGroupConfig GetGroupAttrs(int group) {
      if (m_Groups.TryGetValue(group, out var config)) {
        return config;
      }
      return null;
    }
    
    /// <inheritdoc cref="GetGroupAttrs"/>
    public ZodiacAttrConfig GetConfig(int group, int level) {
      var groupConfig = GetGroupAttrs(group);
      if (groupConfig == null) {
        Log.Error($"not exist attr group config : {group}-{level}");
        return null;
      }
      // Level 1 maps to index 0: with levels 1, 2 and 3, a request for 2 returns the level-2 row.
      // A level below 1 or above Max makes the List indexer throw.
      return groupConfig.Attrs[level - 1];
    }

    public override Type ConfigType => typeof (ZodiacAttrConfig);
    public override string ConfigFile => "Attr/ZodiacAttrConfig";

    public override void EndInit() {
      base.EndInit();
      Instance = this;
    }
  }
}
