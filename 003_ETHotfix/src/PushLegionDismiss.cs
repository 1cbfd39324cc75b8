/*
 * Handles a pushed legion dismissal: when the role still belongs to the dismissed legion, it runs
 * the quit logic and mails the role a notice.
 */
using ETModel;

namespace ETHotfix
{
	public class PushLegionDismiss : IPushHandler
	{
		public override string Name { get { return "PushLegionDismiss"; } }

		protected readonly string Mail_LegionDimissTitle = Mail.Localize("Mail_LegionDimissTitle");
		protected readonly string Mail_LegionDimissContent = Mail.Localize("Mail_LegionDimissContent");

		public override async ETTask Run(Role role, DData args)
		{
			var targetId = args.QueryString("id");

			// A push naming a legion other than the role's current one is ignored, so no notice
			// mail is sent.
			if (role.Legion.Guid == targetId)
			{
				// The last argument is fixed to true here, where the kickout handler passes the
				// pushed "p" flag.
				role.Legion.OnQuit(targetId, args.QueryLong("ti"), args, true);
				MailComponentSystem.Post(Mail.Personal.Create(Mail_LegionDimissTitle, Mail_LegionDimissContent), role.Guid);
			}
			await ETTask.CompletedTask;
		}
	}
}
