using ETModel;
namespace ETHotfix {
  /// <summary>
  /// GMB操作工具
  /// </summary>
  public class gmb_oper : IGMCommand {

    /// <summary>
    /// GMB系管理员
    /// </summary>
    public override int Level => 2;


    /// <summary>
    /// 执行GM指令
    /// </summary>
    public override async ETTask<DData> Handle(Player player, DData args) {
      // Every type is rejected; the handler only reports back the type it received.
      string _Type = args.QueryString("type");
      return ResponseUtil.CommonError("未支持的操作类型(" + _Type + ")");
    }
  }
}
