/*
 * Registers two commands, 1415 and 1416, that both make the same
 * ThemeComponentSystem.CMD_THEME_SHAPE_DRAW call with identical arguments, so nothing in these
 * classes tells the two requests apart; any difference must come from args or role.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题形象卡池抽卡(将该命令分为2条)
	/// </summary>
	public class CMD_THEME_SHAPE_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1415;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_SHAPE_DRAW(ThemeComponent.Instance, role, args);
		}
	}
	
	/// <summary>
	/// 王座卡池抽卡
	/// </summary>
	public class CMD_THEME_THRONE_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1416;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_SHAPE_DRAW(ThemeComponent.Instance, role, args);
		}
	}
}
