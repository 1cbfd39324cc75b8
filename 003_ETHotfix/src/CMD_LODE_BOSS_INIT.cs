/*
 * Updates the lode boss state according to the hour of day. From hour 7 up to 24, and at most once
 * per daily flag, state 0 or an expired state 3 becomes 1 if a config exists for the current
 * level, and 3 if it does not. At hour 24 or before 7, states 1 and 3 and an expired state 2 fall
 * back to 0.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LODE_BOSS_INIT : RoleCommand
{
  public override ushort GetMsgID() => 6016;

  public override async ETTask<DData> ProcessCommand(Role role, DData args)
  {
    int hour = DateMgr.Game.GetHourOfDay();
    if (hour >= 7 && hour < 24 && !role.Daily.RefreshLodeBoss)
    {
      // && binds tighter than ||, so the deadline matters only for state 3; state 0 qualifies on
      // its own.
      if (role.Profile.LodeBossType == 0 || role.Profile.LodeBossType == 3 && role.Profile.LodeBossTime - DateMgr.Game.Now <= 0)
      {
        LodeBossConfig config = LodeBossConfigCategory.Instance.GetConfig(role.Profile.LodeBossLevel, 0);
        if (config != null)
        {
          role.Profile.LodeBossType = 1;
          role.Daily.RefreshLodeBoss = true;
          TA.LogMineBoss(role, 0, config.Id, config.Level, false);
        }
        else
          role.Profile.LodeBossType = 3;
      }
    }
    else if (hour == 24 || hour < 7)
    {
      if (role.Profile.LodeBossType == 1 || role.Profile.LodeBossType == 3)
        role.Profile.LodeBossType = 0;
      else if (role.Profile.LodeBossType == 2 && role.Profile.LodeBossTime - DateMgr.Game.Now <= 0)
        role.Profile.LodeBossType = 0;
    }
    return await ResponseUtil.SuccessTask();
  }
}
