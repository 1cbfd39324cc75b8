/*
 * Handles message 1009. A missing or empty code returns Code_FormatInvalid; otherwise the data
 * center's TryExchangeCode result for this role is returned directly.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_GIFTCODE : RoleCommand
{
    public override ushort GetMsgID() => 1009;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        var code = args.QueryString("code");
        if (string.IsNullOrEmpty(code)) return ResponseUtil.CommonError("Code_FormatInvalid");
        return await DataCenterSystem.TryExchangeCode(SingleComponent<DataCenterComponent>.Instance, role, code);
    }
}
