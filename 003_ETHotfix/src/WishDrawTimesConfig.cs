/*
 * Describes one row of a draw-count bonus table: a group, a draw count, and one bonus id with its
 * amount. Every getter calls Initialize first, so the row's columns are read on first access.
 * Initialize fills the fields through the protected setters rather than the getters, which keeps
 * it from calling itself again.
 */
using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 万能祈愿抽奖次数配置模块
  /// </summary>
  public class WishDrawTimesConfig: IConfig {
    // 抽奖次数配置分组
    protected int m_Group;
    // 抽奖次数
    protected int m_Times;
    // 抽奖次数奖励配置ID
    protected int m_BonusId1;
    // 抽奖次数奖励数量
    protected int m_BonusNum1;
    
    /// <summary>
    /// 抽奖次数配置分组
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    /// <summary>
    /// 抽奖次数
    /// </summary>
    public int Times {
      get { Initialize(); return m_Times; }
      protected set { m_Times = value; }
    }
    /// <summary>
    /// 抽奖次数奖励配置ID
    /// </summary>
    public int BonusId1 {
      get { Initialize(); return m_BonusId1; }
      protected set { m_BonusId1 = value; }
    }
    /// <summary>
    /// 抽奖次数奖励数量
    /// </summary>
    public int BonusNum1 {
      get { Initialize(); return m_BonusNum1; }
      protected set { m_BonusNum1 = value; }
    }
    
    public WishDrawTimesConfig() {
      m_HasBonus = true;
    }

    public override bool Initialize() {
      // Once m_Initialized is true this returns false without reading anything. Otherwise it
      // copies each named column into its field and lets the base decide the result.
      if (m_Initialized) {
        return false;
      }
      Group = QueryInt(@"Group");
      Times = QueryInt(@"Times");
      BonusId1 = QueryInt(@"BonusId1");
      BonusNum1 = QueryInt(@"BonusNum1");
      return base.Initialize();
    } // Initialize
  } // class WishDrawTimesConfig
} // namespace ETHotfix
