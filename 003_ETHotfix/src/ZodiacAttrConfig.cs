/*
 * Holds one level row of a zodiac attribute table. A row has its group, an unlock task with target
 * values, a level, up to eight attribute name/value pairs, an extra-attribute condition, a passive
 * skill name and upgrade costs. Getters load the columns lazily through Initialize. OnInitialized
 * also builds Infos, the attribute list that ZodiacAttrGroupConfig.GetAttr returns. CheckAttrTask
 * evaluates the unlock task against a player or a ZodiacInfo, reading level totals from
 * ZodiacConfigCategory. Clone copies a row from the same source data, with the cost and task
 * target scaled for repeated cycles.
 */
using System;
using System.Collections.Generic;
using ET.Share;
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// Derives from BaseAttrConfig, whose Attr and Value this row overrides with its first attribute
  /// pair.
  /// </summary>
  public class ZodiacAttrConfig: BaseAttrConfig {
    /// <summary>
    /// 分组ID
    /// </summary>
    protected int m_Group;
    /// <summary>
    /// 任务
    /// </summary>
    protected int m_Task;
    /// <summary>
    /// 任务值
    /// </summary>
    protected int m_TaskValue;
    /// <summary>
    /// 任务值2
    /// </summary>
    protected int m_TaskValue2;
    /// <summary>
    /// 星座等级
    /// </summary>
    protected int m_Level;
    /// <summary>
    /// 属性类型
    /// </summary>
    protected string m_Attr;
    /// <summary>
    /// 属性数值
    /// </summary>
    protected Fix64 m_Value;
    /// <summary>
    /// 属性类型2
    /// </summary>
    protected string m_Attr2;
    /// <summary>
    /// 属性数值2
    /// </summary>
    protected Fix64 m_Value2;
    /// <summary>
    /// 属性类型3
    /// </summary>
    protected string m_Attr3;
    /// <summary>
    /// 属性数值3
    /// </summary>
    protected Fix64 m_Value3;
    /// <summary>
    /// 属性类型4
    /// </summary>
    protected string m_Attr4;
    /// <summary>
    /// 属性数值4
    /// </summary>
    protected Fix64 m_Value4;
    /// <summary>
    /// 属性类型5
    /// </summary>
    protected string m_Attr5;
    /// <summary>
    /// 属性数值5
    /// </summary>
    protected Fix64 m_Value5;
    /// <summary>
    /// 属性类型6
    /// </summary>
    protected string m_Attr6;
    /// <summary>
    /// 属性数值6
    /// </summary>
    protected Fix64 m_Value6;
    /// <summary>
    /// 属性类型7
    /// </summary>
    protected string m_Attr7;
    /// <summary>
    /// 属性数值7
    /// </summary>
    protected Fix64 m_Value7;
    /// <summary>
    /// 属性类型8
    /// </summary>
    protected string m_Attr8;
    /// <summary>
    /// 属性数值8
    /// </summary>
    protected Fix64 m_Value8;
    /// <summary>
    /// 额外属性触发条件
    /// </summary>
    protected ExtAttrType m_Cond;
    /// <summary>
    /// 星座额外被动技能
    /// </summary>
    protected string m_Skill;
    /// <summary>
    /// 消耗物品ID
    /// </summary>
    protected int m_CostItem;
    /// <summary>
    /// 消耗物品数量
    /// </summary>
    protected int m_CostNum;
    /// <summary>
    /// 消耗金币数量
    /// </summary>
    protected int m_Gold;

    #region 自定义数值

    /// <summary>
    /// 所有属性
    /// </summary>
    public List<AttrInfo> Infos { get; private set; }

    #endregion

    #region 构造
    /// <summary>
    /// Infos is null until this method has run.
    /// </summary>
    protected override void OnInitialized() {
      base.OnInitialized();
      // 构造所有属性
      BuildAtts();
    }

    /// <summary>
    /// 构造属性
    /// </summary>
    private void BuildAtts() {
      // The first pair is always added, even when Attr is empty or Value is zero. It is read
      // through the Attr and Value getters, which trigger Initialize.
      Infos = new List<AttrInfo> {
        AttrInfo.New(Attr, Value)
      };
      // Pairs 2 to 8 are read straight from the row by column name, not through the Attr2 to Attr8
      // properties.
      for(var i = 2;i <= 8;i++) {
        var type = QueryString($"Attr{i}");
        if (string.IsNullOrEmpty(type)) {
          // The first empty attribute name ends the scan: if Attr3 is empty, Attr4 to Attr8 are
          // ignored even when they are filled.
          break;
        }
        var value = QueryFix64($"Value{i}");
        // A named attribute whose value is zero or below is skipped, but the scan goes on. So a
        // zero Value2 drops pair 2 while pair 3 is still read.
        if (value > Fix64.zero) {
          Infos.Add(AttrInfo.New(type, value));
        }
      }
    }

    #endregion

    #region 公开方法

    /// <summary>
    /// 检查属性解锁任务(这个接口只适配星座基础属性)
    /// </summary>
    public bool CheckAttrTask(Player player, UnitJob unitJob) {
      // A task id of zero or below means the level has no unlock condition, so the check passes at
      // once.
      if (Task <= 0) {
        return true;
      }
      switch (Task) {
        case 1051:
          // 判断当前灵宠等级是否大于任务达成要求等级
          return ZodiacConfigCategory.Instance.GetJobLevel(player, unitJob) >= TaskValue;
        case 1052: {
          // 判断职业内的所有星座符号的等级是否达到要求等级
          var allAttrConfigs = ZodiacConfigCategory.Instance.GetJobAttrs(unitJob);
          // Starts true and becomes false at the first non-skill zodiac below TaskValue. With
          // TaskValue 3 and levels 4, 3 and 2, it stops at the third. A job whose zodiacs are all
          // skill stars passes.
          var needLevel = true;
          foreach (var config in allAttrConfigs) {
            // Skill-star zodiacs are left out, the same way GetJobLevel skips them.
            if (config.Type == ZodiacType.SkillStar) {
              continue;
            }
            // Levels are looked up by the ZodiacConfig id, not by this row's id.
            var current = player.Zodiac.GetLevel(config.Id);
            if (current < TaskValue) {
              needLevel = false;
              break;
            }
          }
          return needLevel;
        }
        case 1057: {
          // Compares the role's recorded progress for this task id and job against TaskValue.
          return RoleExtension.GetTaskProg(player.Role, Task, (int) unitJob) >= TaskValue;
        }
      }
      // Any task id without a case fails the check.
      return false;
    }
    
    /// <summary>
    /// 重载属性检查任务(降低临时星座压力版本)
    /// </summary>
    public bool CheckAttrTask(ZodiacInfo info, UnitJob unitJob) {
      // Mirrors the Player overload, but reads levels from a ZodiacInfo passed in directly.
      if (Task <= 0) {
        return true;
      }
      switch (Task) {
        case 1051:
          // 判断当前灵宠等级是否大于任务达成要求等级
          return ZodiacConfigCategory.Instance.GetJobLevel(info, unitJob) >= TaskValue;
        case 1052: {
          // 判断职业内的所有星座符号的等级是否达到要求等级
          var allAttrConfigs = ZodiacConfigCategory.Instance.GetJobAttrs(unitJob);
          var needLevel = true;
          foreach (var config in allAttrConfigs) {
            if (config.Type == ZodiacType.SkillStar) {
              continue;
            }
            var current = info.GetLevel(config.Id);
            if (current < TaskValue) {
              needLevel = false;
              break;
            }
          }
          return needLevel;
        }
        // The progress-based task that the Player overload handles has no case here, so it fails
        // along with every unknown task id.
        default:
          return false;
      }
    }
    
    /// <summary>
    /// 克隆指定配置(循环星座配置的时候需要重新计算属性)
    /// </summary>
    public ZodiacAttrConfig Clone(int loop, int costNum, int taskValue) {
      // Imports DB into a fresh row; the cost and task fields are then rewritten from what that
      // import yields.
      var config = new ZodiacAttrConfig();
      config.Import(DB);
      // Reading CostNum on the copy runs its Initialize before the setter writes, so the columns
      // are loaded first and the write lands on top of them. The result is base × loop + costNum:
      // a base of 10 with loop 3 and costNum 5 gives 35.
      config.CostNum = config.CostNum * loop;
      config.CostNum = config.CostNum + costNum;
      // TaskValue is scaled the same way: a base of 4 with loop 2 and taskValue 1 gives 9. Only
      // CostNum and TaskValue are changed.
      config.TaskValue = config.TaskValue * loop;
      config.TaskValue = config.TaskValue + taskValue;
      return config;
    }
    
    #endregion
    
    /// <summary>
    /// 分组ID
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    /// <summary>
    /// 任务
    /// </summary>
    public int Task {
      get { Initialize(); return m_Task; }
      protected set { m_Task = value; }
    }
    /// <summary>
    /// 任务值
    /// </summary>
    public int TaskValue {
      get { Initialize(); return m_TaskValue; }
      protected set { m_TaskValue = value; }
    }
    /// <summary>
    /// 任务值2
    /// </summary>
    public int TaskValue2 {
      get { Initialize(); return m_TaskValue2; }
      protected set { m_TaskValue2 = value; }
    }
    /// <summary>
    /// 星座等级
    /// </summary>
    public int Level {
      get { Initialize(); return m_Level; }
      protected set { m_Level = value; }
    }
    /// <summary>
    /// 属性类型
    /// </summary>
    public override string Attr {
      // Overrides the base attribute name with the first attribute column; Value below does the
      // same for the amount.
      get { Initialize(); return m_Attr; }
      protected set { m_Attr = value; }
    }
    /// <summary>
    /// 属性数值
    /// </summary>
    public override Fix64 Value {
      get { Initialize(); return m_Value; }
      protected set { m_Value = value; }
    }
    /// <summary>
    /// 属性类型2
    /// </summary>
    public string Attr2 {
      get { Initialize(); return m_Attr2; }
      protected set { m_Attr2 = value; }
    }
    /// <summary>
    /// 属性数值2
    /// </summary>
    public Fix64 Value2 {
      get { Initialize(); return m_Value2; }
      protected set { m_Value2 = value; }
    }
    /// <summary>
    /// 属性类型3
    /// </summary>
    public string Attr3 {
      get { Initialize(); return m_Attr3; }
      protected set { m_Attr3 = value; }
    }
    /// <summary>
    /// 属性数值3
    /// </summary>
    public Fix64 Value3 {
      get { Initialize(); return m_Value3; }
      protected set { m_Value3 = value; }
    }
    /// <summary>
    /// 属性类型4
    /// </summary>
    public string Attr4 {
      get { Initialize(); return m_Attr4; }
      protected set { m_Attr4 = value; }
    }
    /// <summary>
    /// 属性数值4
    /// </summary>
    public Fix64 Value4 {
      get { Initialize(); return m_Value4; }
      protected set { m_Value4 = value; }
    }
    /// <summary>
    /// 属性类型5
    /// </summary>
    public string Attr5 {
      get { Initialize(); return m_Attr5; }
      protected set { m_Attr5 = value; }
    }
    /// <summary>
    /// 属性数值5
    /// </summary>
    public Fix64 Value5 {
      get { Initialize(); return m_Value5; }
      protected set { m_Value5 = value; }
    }
    /// <summary>
    /// 属性类型6
    /// </summary>
    public string Attr6 {
      get { Initialize(); return m_Attr6; }
      protected set { m_Attr6 = value; }
    }
    /// <summary>
    /// 属性数值6
    /// </summary>
    public Fix64 Value6 {
      get { Initialize(); return m_Value6; }
      protected set { m_Value6 = value; }
    }
    /// <summary>
    /// 属性类型7
    /// </summary>
    public string Attr7 {
      get { Initialize(); return m_Attr7; }
      protected set { m_Attr7 = value; }
    }
    /// <summary>
    /// 属性数值7
    /// </summary>
    public Fix64 Value7 {
      get { Initialize(); return m_Value7; }
      protected set { m_Value7 = value; }
    }
    /// <summary>
    /// 属性类型8
    /// </summary>
    public string Attr8 {
      get { Initialize(); return m_Attr8; }
      protected set { m_Attr8 = value; }
    }
    /// <summary>
    /// 属性数值8
    /// </summary>
    public Fix64 Value8 {
      get { Initialize(); return m_Value8; }
      protected set { m_Value8 = value; }
    }
    /// <summary>
    /// 额外属性触发条件
    /// </summary>
    public ExtAttrType Cond {
      get { Initialize(); return m_Cond; }
      protected set { m_Cond = value; }
    }
    /// <summary>
    /// 星座额外被动技能
    /// </summary>
    public string Skill {
      get { Initialize(); return m_Skill; }
      protected set { m_Skill = value; }
    }
    /// <summary>
    /// 消耗物品ID
    /// </summary>
    public int CostItem {
      get { Initialize(); return m_CostItem; }
      protected set { m_CostItem = value; }
    }
    /// <summary>
    /// 消耗物品数量
    /// </summary>
    public int CostNum {
      get { Initialize(); return m_CostNum; }
      protected set { m_CostNum = value; }
    }
    /// <summary>
    /// 消耗金币数量
    /// </summary>
    public int Gold {
      get { Initialize(); return m_Gold; }
      protected set { m_Gold = value; }
    }
    /// <summary>
    /// Sets the base flag m_HasBonus to false for this table.
    /// </summary>
    public ZodiacAttrConfig() {
      m_HasBonus = false;
    }

    public override bool Initialize() {
      // Returns false once m_Initialized is true, so the many getters that call this method load
      // the columns only the first time.
      if (m_Initialized) {
        return false;
      }
      Group = QueryInt(@"Group");
      Task = QueryInt(@"Task");
      TaskValue = QueryInt(@"TaskValue");
      TaskValue2 = QueryInt(@"TaskValue2");
      Level = QueryInt(@"Level");
      // Attr and Value go through the overriding setters. Pairs 2 to 8 are stored here and then
      // read again by name in BuildAtts.
      Attr = QueryString(@"Attr");
      Value = QueryFix64(@"Value");
      Attr2 = QueryString(@"Attr2");
      Value2 = QueryFix64(@"Value2");
      Attr3 = QueryString(@"Attr3");
      Value3 = QueryFix64(@"Value3");
      Attr4 = QueryString(@"Attr4");
      Value4 = QueryFix64(@"Value4");
      Attr5 = QueryString(@"Attr5");
      Value5 = QueryFix64(@"Value5");
      Attr6 = QueryString(@"Attr6");
      Value6 = QueryFix64(@"Value6");
      Attr7 = QueryString(@"Attr7");
      Value7 = QueryFix64(@"Value7");
      Attr8 = QueryString(@"Attr8");
      Value8 = QueryFix64(@"Value8");
      Cond = QueryEnum<ExtAttrType>(@"Cond");
      Skill = QueryString(@"Skill");
      CostItem = QueryInt(@"CostItem");
      CostNum = QueryInt(@"CostNum");
      Gold = QueryInt(@"Gold");
      return base.Initialize();
    } // Initialize
  } // class ZodiacAttrConfig
} // namespace ETHotfix
