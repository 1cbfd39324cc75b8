/*
 * Forwards message 1458 to ThemeComponentSystem.CMD_THEME_HERO_BATTLE using the ThemeComponent
 * singleton, returning that task as-is.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 挑战主题英雄
	/// </summary>
	public class CMD_THEME_HERO_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1458;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_HERO_BATTLE(ThemeComponent.Instance, role, args);
		}
	}
}
