/*
 * Handles a pushed legion boss result for a role. It mails the boss reward, and the kill reward
 * when one is sent, each guarded by its own per-level flag. It then updates two task records.
 */
using ETModel;

namespace ETHotfix
{
	public class PushLegionAddTaskRecord : IPushHandler
	{
		public override string Name { get { return "PushLegionAddTaskRecord"; } }

		private readonly string Mail_LegionBossWinTitle = Mail.Localize("Mail_LegionBossWinTitle");
		private readonly string Mail_LegionBossWinContent = Mail.Localize("Mail_LegionBossWinContent");
		private readonly string Mail_LegionBossKillTitle = Mail.Localize("Mail_LegionBossKillTitle");
		private readonly string Mail_LegionBossKillContent = Mail.Localize("Mail_LegionBossKillContent");
		public override async ETTask Run(Role role, DData args)
		{
			var bossLevel = args.QueryInt("lv");
			var reward = args.QueryDataArray("reward");
			var kill = args.QueryDataArray("kill");
			var time = args.QueryInt("time");

			// The balance flag is set only after the mail is posted, so a repeat push for a level
			// already flagged sends no second reward mail.
			if (!role.Legion.CheckBossBalance(bossLevel))
			{
				var mail = Mail.Personal.Create(Mail_LegionBossWinTitle, Mail_LegionBossWinContent)
					.SetAttach(reward, "公会boss")
					.SetSendTime(time);
				MailComponentSystem.Post(mail, role.Guid);
				role.Legion.SetBossBalance(bossLevel, true);
			}
			// A null kill array means there is no kill reward to send; its flag is separate from
			// the balance flag.
			if (kill != null && !role.Legion.CheckBossKill(bossLevel))
			{
				var mail = Mail.Personal.Create(Mail_LegionBossKillTitle, Mail_LegionBossKillContent)
					.SetAttach(kill, "公会boss")
					.SetSendTime(time);
				MailComponentSystem.Post(mail, role.Guid);
				role.Legion.SetBossKill(bossLevel, true);
			}
			// Task record 1064 is added to on every push, even a repeat that sent no mail.
			role.AddTaskRecord(1064, 1);
			role.SetTaskMaxRecord(1065, bossLevel);
			await ETTask.CompletedTask;
		}
	}
}
