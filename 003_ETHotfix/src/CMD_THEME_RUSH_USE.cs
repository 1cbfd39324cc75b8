/*
 * Message 1456 is handed to ThemeComponentSystem.CMD_THEME_RUSH_USE with the ThemeComponent
 * singleton, role and arguments.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 使用冲刺令牌
	/// </summary>
	public class CMD_THEME_RUSH_USE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1456;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_RUSH_USE(ThemeComponent.Instance, role, args);
		}
	}
}
