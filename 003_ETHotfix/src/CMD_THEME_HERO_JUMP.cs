/*
 * Forwards message 1493 to ThemeComponentSystem.CMD_THEME_HERO_JUMP with the ThemeComponent
 * singleton, role and arguments.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 无限关卡跳关 
	/// </summary>
	public class CMD_THEME_HERO_JUMP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1493;
		}
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_HERO_JUMP(ThemeComponent.Instance, role, args);
		}
	}
}
