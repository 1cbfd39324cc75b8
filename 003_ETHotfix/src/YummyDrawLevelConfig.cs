/*
 * Describes one level row of a tiered draw table. A row holds its group and level, two cost
 * item/amount pairs, four integer arrays about food rewards, and two bonus id/amount pairs. As
 * with the other rows, each getter triggers Initialize, which reads every column once: the arrays
 * come from QueryIntArrayS and everything else from QueryInt. YummyDrawLevelConfigCategory files
 * these rows by Group and then by Level, so both columns decide where a row can be found.
 */
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 美食抽抽卡级别
  /// </summary>
  public class YummyDrawLevelConfig: IConfig {
    // 抽卡级别组
    protected int m_Group;
    // 抽卡级别
    protected int m_Level;
    // 消耗类型1
    protected int m_Item1;
    // 消耗数量1
    protected int m_Num1;
    // 消耗类型2
    protected int m_Item2;
    // 消耗数量2
    protected int m_Num2;
    // 概率食材列表
    protected int[] m_Foods;
    // 概率食材属性 次数|下一个胜利级别概率修改
    protected int[] m_FoodProps;
    // 概率食材下限值 概率在下限以下只奖固定数量
    protected int[] m_FoodLower;
    // 概率食材上限限制 普通次数是否制裁上限
    protected int[] m_FoodUpper;
    // 抽卡次数奖励配置
    protected int m_BonusId1;
    // 抽卡次数奖励数量
    protected int m_BonusNum1;
    // 级别奖励配置
    protected int m_BonusId2;
    // 级别奖励数量
    protected int m_BonusNum2;
    
    /// <summary>
    /// 抽卡级别组
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    /// <summary>
    /// 抽卡级别
    /// </summary>
    public int Level {
      get { Initialize(); return m_Level; }
      protected set { m_Level = value; }
    }
    /// <summary>
    /// 消耗类型1
    /// </summary>
    public int Item1 {
      get { Initialize(); return m_Item1; }
      protected set { m_Item1 = value; }
    }
    /// <summary>
    /// 消耗数量1
    /// </summary>
    public int Num1 {
      get { Initialize(); return m_Num1; }
      protected set { m_Num1 = value; }
    }
    /// <summary>
    /// 消耗类型2
    /// </summary>
    public int Item2 {
      get { Initialize(); return m_Item2; }
      protected set { m_Item2 = value; }
    }
    /// <summary>
    /// 消耗数量2
    /// </summary>
    public int Num2 {
      get { Initialize(); return m_Num2; }
      protected set { m_Num2 = value; }
    }
    /// <summary>
    /// 概率食材列表
    /// </summary>
    public int[] Foods {
      // Returns the array held by the row, not a copy, so any change a caller makes to its
      // elements is seen by every later reader.
      get { Initialize(); return m_Foods; }
      protected set { m_Foods = value; }
    }
    /// <summary>
    /// 概率食材属性 次数|下一个胜利级别概率修改
    /// </summary>
    public int[] FoodProps {
      get { Initialize(); return m_FoodProps; }
      protected set { m_FoodProps = value; }
    }
    /// <summary>
    /// 概率食材下限值 概率在下限以下只奖固定数量
    /// </summary>
    public int[] FoodLower {
      get { Initialize(); return m_FoodLower; }
      protected set { m_FoodLower = value; }
    }
    /// <summary>
    /// 概率食材上限限制 普通次数是否制裁上限
    /// </summary>
    public int[] FoodUpper {
      get { Initialize(); return m_FoodUpper; }
      protected set { m_FoodUpper = value; }
    }
    /// <summary>
    /// 抽卡次数奖励配置
    /// </summary>
    public int BonusId1 {
      get { Initialize(); return m_BonusId1; }
      protected set { m_BonusId1 = value; }
    }
    /// <summary>
    /// 抽卡次数奖励数量
    /// </summary>
    public int BonusNum1 {
      get { Initialize(); return m_BonusNum1; }
      protected set { m_BonusNum1 = value; }
    }
    /// <summary>
    /// 级别奖励配置
    /// </summary>
    public int BonusId2 {
      get { Initialize(); return m_BonusId2; }
      protected set { m_BonusId2 = value; }
    }
    /// <summary>
    /// 级别奖励数量
    /// </summary>
    public int BonusNum2 {
      get { Initialize(); return m_BonusNum2; }
      protected set { m_BonusNum2 = value; }
    }
    
    /// <summary>
    /// Sets the base flag m_HasBonus to true for this table before anything is loaded.
    /// </summary>
    public YummyDrawLevelConfig() {
      m_HasBonus = true;
    }

    public override bool Initialize() {
      // The early return stops the many getter calls from reading the columns again once
      // m_Initialized is true.
      if (m_Initialized) {
        return false;
      }
      // Group and Level are the two keys the category uses to file this row.
      Group = QueryInt(@"Group");
      Level = QueryInt(@"Level");
      Item1 = QueryInt(@"Item1");
      Num1 = QueryInt(@"Num1");
      Item2 = QueryInt(@"Item2");
      Num2 = QueryInt(@"Num2");
      // The four food arrays are parsed one by one, so their lengths come from the data
      // independently. Code that walks them in parallel relies on the table keeping them aligned.
      Foods = QueryIntArrayS(@"Foods");
      FoodProps = QueryIntArrayS(@"FoodProps");
      FoodLower = QueryIntArrayS(@"FoodLower");
      FoodUpper = QueryIntArrayS(@"FoodUpper");
      BonusId1 = QueryInt(@"BonusId1");
      BonusNum1 = QueryInt(@"BonusNum1");
      BonusId2 = QueryInt(@"BonusId2");
      BonusNum2 = QueryInt(@"BonusNum2");
      return base.Initialize();
    } // Initialize
  } // class YummyDrawLevelConfig
} // namespace ETHotfix
