/*
 * Mails a role the daily god region rank reward. The pushed "rank" selects a
 * GodRegionDailyRewardConfig, whose bonus list becomes the attachment. No mail is sent when that
 * rank has no config.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class PushZoneGodDaily : IPushHandler
    {
        private readonly string Mail_GodRegionDailyRewardTitle = Mail.Localize("Mail_GodRegionDailyRewardTitle");

        /// <summary>
        /// This stays a raw key here because Run localizes it for each mail, passing the rank as an
        /// argument.
        /// </summary>
        private readonly string Mail_GodRegionDailyRewardContent = "Mail_GodRegionDailyRewardContent";

        public override string Name => "PushZoneGodDaily";

        public override async ETTask Run(Role role, DData args)
        {
            int num = args.QueryInt("rank");
            long time = args.QueryLong("time");
            GodRegionDailyRewardConfig myGodRegionDailyRewardConfig = GodRegionDailyRewardConfigCategory.Instance.Get(num);
            if (myGodRegionDailyRewardConfig != null)
            {
                var mail = Mail.Personal.Create(this.Mail_GodRegionDailyRewardTitle, Mail.Localize(this.Mail_GodRegionDailyRewardContent, num), null);
                mail.SetAttach(myGodRegionDailyRewardConfig.GetBonusList(), "跨服神域", false);
                mail.SetSendTime(time);
                MailComponentSystem.Post(mail, role.Guid);
            }
            await ETTask.CompletedTask;
        }
    }
}
