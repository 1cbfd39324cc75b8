/*
 * Moves the lode boss from state 2 to state 3 once its deadline has passed; in every other case
 * nothing changes and success is returned.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_BOSS_OVER : RoleCommand
{
    public override ushort GetMsgID() => 6017;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        if (role.Profile.LodeBossType == 2 && role.Profile.LodeBossTime - DateMgr.Game.Now <= 0)
            role.Profile.LodeBossType = 3;
        return await ResponseUtil.SuccessTask();
    }
}
