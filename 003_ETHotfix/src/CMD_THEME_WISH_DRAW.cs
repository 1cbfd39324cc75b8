/*
 * Message 1462 goes straight to ThemeComponentSystem.CMD_THEME_WISH_DRAW with the ThemeComponent
 * singleton, and its task is returned unawaited.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题英雄心愿单抽卡
	/// </summary>
	public class CMD_THEME_WISH_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1462;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_WISH_DRAW(ThemeComponent.Instance, role, args);
		}
	}
}
