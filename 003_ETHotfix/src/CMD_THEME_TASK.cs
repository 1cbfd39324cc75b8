/*
 * Forwards message 1453 with role and arguments to ThemeComponentSystem.CMD_THEME_TASK on the
 * ThemeComponent singleton.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 领取主题任务奖励
	/// </summary>
	public class CMD_THEME_TASK : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1453;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_TASK(ThemeComponent.Instance, role, args);
		}
	}
}
