/*
 * Forwards message 1474 to ThemeComponentSystem.CMD_THEME_WISH_TIMES_REWARD with the
 * ThemeComponent singleton, role and arguments.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 主题心愿单抽卡次数奖励
	/// </summary>
	public class CMD_THEME_WISH_TIMES_REWARD : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1474;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_WISH_TIMES_REWARD(ThemeComponent.Instance, role, args);
		}
	}
}
