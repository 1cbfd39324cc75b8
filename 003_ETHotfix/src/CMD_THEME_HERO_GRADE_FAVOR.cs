/*
 * Hands message 1435 to ThemeComponentSystem.CMD_THEME_HERO_GRADE_FAVOR on the ThemeComponent
 * singleton and returns that task directly.
 */
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 领取主题进阶通行证奖励
	/// </summary>
	public class CMD_THEME_HERO_GRADE_FAVOR : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1435;
		}

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_HERO_GRADE_FAVOR(ThemeComponent.Instance, role, args);
		}
	}
}
