/*
 * Passes message 1455 to ThemeComponentSystem.CMD_THEME_SET_NEW with the ThemeComponent singleton,
 * role and arguments.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 设置已查看新主题标志
	/// </summary>
	public class CMD_THEME_SET_NEW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1455;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_SET_NEW(ThemeComponent.Instance, role, args);
		}
	}
}
