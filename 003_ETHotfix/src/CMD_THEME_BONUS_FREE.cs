/*
 * Hands message 1450 to ThemeComponentSystem.CMD_THEME_BONUS_FREE with the ThemeComponent
 * singleton, returning that task directly.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 提取主题免费/广告大关卡积分奖励
	/// </summary>
	public class CMD_THEME_BONUS_FREE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1450;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BONUS_FREE(ThemeComponent.Instance, role, args);
		}
	}
}
