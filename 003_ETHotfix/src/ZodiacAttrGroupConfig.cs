/*
 * Holds the rows of one zodiac attribute group as a list sorted by level. Max is the row count,
 * and GetAttr returns the attribute list of a level by its position.
 */
using System.Collections.Generic;
using ET.Share;

namespace ETHotfix {
  /// <summary>
  /// 指定星座属性分组
  /// </summary>
  public class ZodiacAttrGroupConfig {
    public int Group;   // 属性分组名称
    public List<ZodiacAttrConfig> Attrs;    // 所有等级属性
    // 最大等级
    public int Max {
      get { return Attrs.Count; }
    }
    // 构造属性分组
    public static ZodiacAttrGroupConfig Create(ZodiacAttrConfig cfg) {
      var instance = new ZodiacAttrGroupConfig() {
        Attrs = new List<ZodiacAttrConfig>()
      };
      instance.AddAttr(cfg);
      return instance;
    }
    // 新增属性
    public void AddAttr(ZodiacAttrConfig cfg) {
      Attrs.Add(cfg);
    }
    // 根据等级进行从小到大的排序
    public void SortConfigs() {
      Attrs.SortQ(GetScore, true);
    }
    /// <summary>
    /// 获取等级属性
    /// </summary>
    public List<AttrInfo> GetAttr(int level) {
      // Levels 0 and 1 both map to index 0, and level 3 maps to index 2. A level above Max throws
      // from the List indexer.
      level = level > 0 ? level - 1 : 0;
      return Attrs[level].Infos;
    }
    // 计算分数点
    private ulong GetScore(ZodiacAttrConfig cfg) {
      ulong value = 0;
      // 等级在前 -> 优先排序
      value.SetSortValueBits(0, 10, cfg.Level);
      return value;
    }
  }
}
