/*
 * Routes message 1451, role and arguments, to ThemeComponentSystem.CMD_THEME_BUY on the shared
 * ThemeComponent instance.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 购买主题
	/// </summary>
	public class CMD_THEME_BUY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1451;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BUY(ThemeComponent.Instance, role, args);
		}
	}
}
