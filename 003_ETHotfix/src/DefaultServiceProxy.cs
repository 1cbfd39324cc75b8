/*
 * Game-server play-service proxy for the default area type; its nested attribute files role
 * commands under the Game command group.
 */
using ETModel;

namespace ETHotfix
{
	[PlayServiceProxy(AppType.GameServer, (int)AreaType.Default)]
	public class DefaultServiceProxy : GamePlayServiceProxy
	{
		protected class CommandAttribute : RoleCommandAttribute
		{
			public CommandAttribute(ushort msgId) : base((ushort)Command.Game, msgId)
			{
			}
		}
	}
}
