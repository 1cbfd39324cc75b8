/*
 * Describes one zodiac: its icon, owning job, kind, maximum level, and the attribute group its
 * levels come from, with the usual lazy column loading. GetName finds a display name through the
 * group's level-1 attribute row and that row's skill. When that fails, it falls back to a name key
 * built from the zodiac id.
 */
using ET.Share;
using ETModel;

namespace ETHotfix {
  public class ZodiacConfig: IConfig {
    /// <summary>
    /// 资源
    /// </summary>
    protected string m_Icon;
    /// <summary>
    /// 职业
    /// </summary>
    protected UnitJob m_Job;
    /// <summary>
    /// 种类
    /// </summary>
    protected ZodiacType m_Type;
    /// <summary>
    /// 允许提升的最大等级
    /// </summary>
    protected int m_MaxLv;
    /// <summary>
    /// 属性ID
    /// </summary>
    protected int m_Group;
    /// <summary>
    /// 获取星座属性名称(通过属性的技能ID来动态抽取(目前星座是这样做的))
    /// </summary>
    public string GetName() {
      // A group that exists always holds at least one row, so asking for level 1 stays inside the
      // list. A missing group makes the category log an error and return null.
      var attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(Group, 1);
      if (attrConfig != null && !string.IsNullOrEmpty(attrConfig.Skill)) {
        var skillConfig = SingleComponent<BehaviourComponent>.Instance.ExportSkillConfig(attrConfig.Skill);
        if (skillConfig == null) {
          // A skill name with no matching skill is logged, then falls through to the key below
          // instead of returning null.
          Log.Error($"[ZodiacAttrConfig-{attrConfig.Id}] 配置了错误的技能:{attrConfig.Skill}");
        } else {
          return skillConfig.Name;
        }
      }
      // This fallback uses the same key format as ZodiacConfigCategory.GetName.
      return $"Zoc_Name_{Id}";
    } // GetName

    /// <summary>
    /// 资源
    /// </summary>
    public string Icon {
      get { Initialize(); return m_Icon; }
      protected set { m_Icon = value; }
    }
    /// <summary>
    /// 职业
    /// </summary>
    public UnitJob Job {
      get { Initialize(); return m_Job; }
      protected set { m_Job = value; }
    }
    /// <summary>
    /// 种类
    /// </summary>
    public ZodiacType Type {
      get { Initialize(); return m_Type; }
      protected set { m_Type = value; }
    }
    /// <summary>
    /// 允许提升的最大等级
    /// </summary>
    public int MaxLv {
      get { Initialize(); return m_MaxLv; }
      protected set { m_MaxLv = value; }
    }
    /// <summary>
    /// 属性ID
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    public ZodiacConfig() {
      m_HasBonus = false;
    }

    public override bool Initialize() {
      if (m_Initialized) {
        return false;
      }
      Icon = QueryString(@"Icon");
      Job = QueryEnum<UnitJob>(@"Job");
      Type = QueryEnum<ZodiacType>(@"Type");
      MaxLv = QueryInt(@"MaxLv");
      Group = QueryInt(@"Group");
      return base.Initialize();
    } // Initialize
  } // class ZodiacConfig
} // namespace ETHotfix
