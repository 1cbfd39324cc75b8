/*
 * Mails a role the host reissue reward from a push. The "g" and "f" amounts become bonus entries
 * with ids 1138 and 1131. They are attached under one fixed localized title and content, and the
 * mail uses the pushed send time.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class GodRegionHostReissueResult : IPushHandler
    {
        private readonly string Mail_GodRegionHostReissue = Mail.Localize("Mail_GodRegionHostReissue");

        private readonly string Mail_GodRegionHostReissueContent = Mail.Localize("Mail_GodRegionHostReissueContent");

        public override string Name => "GodRegionHostReissueResult";

        public override async ETTask Run(Role role, DData args)
        {
            int _Gold = args.QueryInt("g");
            int _Quan = args.QueryInt("f");
            DData[] _BonusArray = null;
            // Both amounts positive gives two entries, and only "g" positive gives one 1138 entry.
            // Any other case gives one 1131 entry holding the "f" value, even when that value is
            // zero.
            if (_Gold > 0 && _Quan > 0)
            {
                _BonusArray = new DData[2];
                _BonusArray[0] = BonusInfo.Export(1138, _Gold);
                _BonusArray[1] = BonusInfo.Export(1131, _Quan);
            }
            else if (_Gold > 0)
            {
                _BonusArray = new DData[1];
                _BonusArray[0] = BonusInfo.Export(1138, _Gold);
            }
            else
            {
                _BonusArray = new DData[1];
                _BonusArray[0] = BonusInfo.Export(1131, _Quan);
            }
            // Every branch above fills the array, so this mail is always posted.
            var mail = Mail.Personal.Create(this.Mail_GodRegionHostReissue, this.Mail_GodRegionHostReissueContent, null);
            mail.SetAttach(_BonusArray, "跨服神域", false);
            mail.SetSendTime(args.QueryLong("time"));
            MailComponentSystem.Post(mail, role.Guid);
            await ETTask.CompletedTask;
        }
    }
}
