using ETModel;
namespace ETHotfix {
  /// <summary>
  /// 管理员GMA测试指令
  /// </summary>
  public class gma_oper : IGMCommand {

    /// <summary>
    /// 机器人权限
    /// </summary>
    public override int Level => 1;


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
