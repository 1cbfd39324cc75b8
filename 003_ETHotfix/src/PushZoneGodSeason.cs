/*
 * Mails a role the season god region rank reward. The pushed "rank" selects a
 * GodRegionSeasonRewardConfig, whose bonus list becomes the attachment. No mail is sent when that
 * rank has no config.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class PushZoneGodSeason : IPushHandler
    {
        private readonly string Mail_GodRegionSeasonRewardTitle = Mail.Localize("Mail_GodRegionSeasonRewardTitle");

        /// <summary>
        /// This stays a raw key here because Run localizes it for each mail, passing the rank as an
        /// argument.
        /// </summary>
        private readonly string Mail_GodRegionSeasonRewardContent = "Mail_GodRegionSeasonRewardContent";

        public override string Name => "PushZoneGodSeason";

        public override async ETTask Run(Role role, DData args)
        {
            int num = args.QueryInt("rank");
            long time = args.QueryLong("time");
            GodRegionSeasonRewardConfig myGodRegionSeasonRewardConfig = GodRegionSeasonRewardConfigCategory.Instance.Get(num);
            if (myGodRegionSeasonRewardConfig != null)
            {
                var mail = Mail.Personal.Create(this.Mail_GodRegionSeasonRewardTitle, Mail.Localize(this.Mail_GodRegionSeasonRewardContent, num), null);
                mail.SetAttach(myGodRegionSeasonRewardConfig.GetBonusList(), "跨服神域", false);
                mail.SetSendTime(time);
                MailComponentSystem.Post(mail, role.Guid);
            }
            await ETTask.CompletedTask;
        }
    }
}
