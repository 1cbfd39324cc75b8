/*
 * Forwards message 1452 with its role and arguments to ThemeComponentSystem.CMD_THEME_BONUS on the
 * ThemeComponent singleton.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 提取主题小关卡积分奖励
	/// </summary>
	public class CMD_THEME_BONUS : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1452;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BONUS(ThemeComponent.Instance, role, args);
		}
	}
}
