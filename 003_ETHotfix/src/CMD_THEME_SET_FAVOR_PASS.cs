/*
 * Forwards message 1500 to ThemeComponentSystem.CMD_THEME_SET_FAVOR_PASS on the ThemeComponent
 * singleton, returning that task as-is.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 领取主题通行证奖励
	/// </summary>
	public class CMD_THEME_SET_FAVOR_PASS : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1500;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_SET_FAVOR_PASS(ThemeComponent.Instance, role, args);
		}
	}
}
