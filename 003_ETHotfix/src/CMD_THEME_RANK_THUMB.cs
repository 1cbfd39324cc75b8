/*
 * Routes message 1461 to ThemeComponentSystem.CMD_THEME_RANK_THUMB on the ThemeComponent
 * singleton, returning its task unchanged.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题英雄点赞
	/// </summary>
	public class CMD_THEME_RANK_THUMB : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1461;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_RANK_THUMB(ThemeComponent.Instance, role, args);
		}
	}
}
