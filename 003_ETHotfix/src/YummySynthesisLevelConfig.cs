using ETModel;
using ET.Share;

namespace ETHotfix {
  /// <summary>
  /// 美食工坊合成关卡配置
  /// </summary>
  public class YummySynthesisLevelConfig: IConfig {
    /// <summary>
    /// 分组
    /// </summary>
    protected int m_Group;
    /// <summary>
    /// 合成数量
    /// </summary>
    protected int m_Score;
    /// <summary>
    /// 配置奖励ID1
    /// </summary>
    protected int m_BonusId1;
    /// <summary>
    /// 配置奖励数值1
    /// </summary>
    protected int m_BonusNum1;
    /// <summary>
    /// 配置奖励ID2
    /// </summary>
    protected int m_BonusId2;
    /// <summary>
    /// 配置奖励数值2
    /// </summary>
    protected int m_BonusNum2;
    /// <summary>
    /// 配置奖励ID3
    /// </summary>
    protected int m_BonusId3;
    /// <summary>
    /// 配置奖励数值3
    /// </summary>
    protected int m_BonusNum3;
    /// <summary>
    /// 分组
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    /// <summary>
    /// 合成数量
    /// </summary>
    public int Score {
      get { Initialize(); return m_Score; }
      protected set { m_Score = value; }
    }
    /// <summary>
    /// 配置奖励ID1
    /// </summary>
    public int BonusId1 {
      get { Initialize(); return m_BonusId1; }
      protected set { m_BonusId1 = value; }
    }
    /// <summary>
    /// 配置奖励数值1
    /// </summary>
    public int BonusNum1 {
      get { Initialize(); return m_BonusNum1; }
      protected set { m_BonusNum1 = value; }
    }
    /// <summary>
    /// 配置奖励ID2
    /// </summary>
    public int BonusId2 {
      get { Initialize(); return m_BonusId2; }
      protected set { m_BonusId2 = value; }
    }
    /// <summary>
    /// 配置奖励数值2
    /// </summary>
    public int BonusNum2 {
      get { Initialize(); return m_BonusNum2; }
      protected set { m_BonusNum2 = value; }
    }
    /// <summary>
    /// 配置奖励ID3
    /// </summary>
    public int BonusId3 {
      get { Initialize(); return m_BonusId3; }
      protected set { m_BonusId3 = value; }
    }
    /// <summary>
    /// 配置奖励数值3
    /// </summary>
    public int BonusNum3 {
      get { Initialize(); return m_BonusNum3; }
      protected set { m_BonusNum3 = value; }
    }
    /// <summary>
    /// Each row gives a synthesis score threshold in its group, with up to three bonus pairs.
    /// </summary>
    public YummySynthesisLevelConfig() {
      m_HasBonus = true;
    }

    /// <summary>
    /// Columns are read once. Group must be readable here because the category buckets rows by it.
    /// </summary>
    public override bool Initialize() {
      if (m_Initialized) {
        return false;
      }
      Group = QueryInt(@"Group");
      Score = QueryInt(@"Score");
      BonusId1 = QueryInt(@"BonusId1");
      BonusNum1 = QueryInt(@"BonusNum1");
      BonusId2 = QueryInt(@"BonusId2");
      BonusNum2 = QueryInt(@"BonusNum2");
      BonusId3 = QueryInt(@"BonusId3");
      BonusNum3 = QueryInt(@"BonusNum3");
      return base.Initialize();
    } // Initialize
  } // class YummySynthesisLevelConfig
} // namespace ETHotfix
