/*
 * Routes message 1454 to ThemeComponentSystem.CMD_THEME_SHOP on the ThemeComponent singleton,
 * returning its task directly.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 购买主题商店物资
	/// </summary>
	public class CMD_THEME_SHOP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1454;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_SHOP(ThemeComponent.Instance, role, args);
		}
	}
}
