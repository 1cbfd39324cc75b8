using ETModel;

namespace ETHotfix {
  /// <summary>
  /// 可以增益玩家的道具折扣食材
  /// </summary>
  public class YummyDrawPropConfig: IConfig {
    // 卡池分组
    protected int m_Group;
    // 卡池编号
    protected int m_No;
    // 卡池类型
    protected int m_Type;
    // 道具类型集合(当前阶段可以转换为美食列表的道具)
    protected int[] m_Items;
    // 道具转换比率(当前阶段可以赠送美食的比率)
    protected int[] m_Nums;
    // 刷新权重
    protected int m_Weight;
    // 是否跑马灯显示
    protected bool m_IsBroadcast;
    
    /// <summary>
    /// 卡池分组
    /// </summary>
    public int Group {
      get { Initialize(); return m_Group; }
      protected set { m_Group = value; }
    }
    /// <summary>
    /// 卡池编号
    /// </summary>
    public int No {
      get { Initialize(); return m_No; }
      protected set { m_No = value; }
    }
    /// <summary>
    /// 卡池类型
    /// </summary>
    public int Type {
      get { Initialize(); return m_Type; }
      protected set { m_Type = value; }
    }
    /// <summary>
    /// 道具类型集合(当前阶段可以转换为美食列表的道具)
    /// </summary>
    public int[] Items {
      get { Initialize(); return m_Items; }
      protected set { m_Items = value; }
    }
    /// <summary>
    /// 道具转换比率(当前阶段可以赠送美食的比率)
    /// </summary>
    public int[] Nums {
      get { Initialize(); return m_Nums; }
      protected set { m_Nums = value; }
    }
    /// <summary>
    /// 刷新权重
    /// </summary>
    public int Weight {
      get { Initialize(); return m_Weight; }
      protected set { m_Weight = value; }
    }
    /// <summary>
    /// 是否跑马灯显示
    /// </summary>
    public bool IsBroadcast {
      get { Initialize(); return m_IsBroadcast; }
      protected set { m_IsBroadcast = value; }
    }
    
    /// <summary>
    /// 卡池类型 - 一般
    /// </summary>
    public const int TypeNormal = 0;
    /// <summary>
    /// 卡池类型 - 食材
    /// </summary>
    public const int TypeResource = 1;
    /// <summary>
    /// 卡池类型 - 道具
    /// </summary>
    public const int TypeFood = 2;
    /// <summary>
    /// 卡池类型 - 升级
    /// </summary>
    public const int TypeUpgrade = 3;
    
    /// <summary>
    /// Rows of this table carry no bonus columns.
    /// </summary>
    public YummyDrawPropConfig() {
      m_HasBonus = false;
    }

    /// <summary>
    /// Reads each column once. Type is expected to be one of the TypeNormal to TypeUpgrade
    /// constants, but this is not checked here.
    /// </summary>
    public override bool Initialize() {
      if (m_Initialized) {
        return false;
      }
      Group = QueryInt(@"Group");
      No = QueryInt(@"No");
      Type = QueryInt(@"Type");
      Items = QueryIntArrayS(@"Items");
      Nums = QueryIntArrayS(@"Nums");
      Weight = QueryInt(@"Weight");
      IsBroadcast = QueryBoolean(@"IsBroadcast");
      return base.Initialize();
    } // Initialize
  } // class YummyDrawPropConfig
} // namespace ETHotfix
