/*
 * Message 1457 goes straight to ThemeComponentSystem.CMD_THEME_HERO_DRAW with the ThemeComponent
 * singleton, role and arguments.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题英雄抽卡
	/// </summary>
	public class CMD_THEME_HERO_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1457;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_HERO_DRAW(ThemeComponent.Instance, role, args);
		}
	}
}
