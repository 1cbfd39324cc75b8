/*
 * Hands message 1463 to ThemeComponentSystem.CMD_THEME_WISH_DRAW_SET on the ThemeComponent
 * singleton, returning that task as-is.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 设置心愿单英雄
	/// </summary>
	public class CMD_THEME_WISH_DRAW_SET : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1463;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_WISH_DRAW_SET(ThemeComponent.Instance, role, args);
		}
	}
}
