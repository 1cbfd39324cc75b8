/*
 * Handles a pushed kick from a legion: when the role is in that legion, it runs the quit logic.
 */
using ETModel;

namespace ETHotfix
{
	public class PushLegionKickout : IPushHandler
	{
		public override string Name { get { return "PushLegionKickout"; } }
		public override async ETTask Run(Role role, DData args)
		{
			var targetId = args.QueryString("id");

			if (role.Legion.Guid == targetId)
			{
				role.Legion.OnQuit(targetId, args.QueryLong("ti"), args, args.QueryBoolean("p"));
				// A zero or negative "s" value leaves WildRoarPlayerScoreD unchanged.
				if (args.QueryLong("s") > 0)
				{
					role.Legion.WildRoarPlayerScoreD = args.QueryLong("s");
				}
			}
			await ETTask.CompletedTask;
		}
	}
}
