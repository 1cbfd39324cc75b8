/*
 * Passes message 1459 straight to ThemeComponentSystem.CMD_THEME_HERO_BALANCE with the
 * ThemeComponent singleton, returning its task unawaited.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题英雄挑战结算
	/// </summary>
	public class CMD_THEME_HERO_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1459;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_HERO_BALANCE(ThemeComponent.Instance, role, args);
		}
	}
}
