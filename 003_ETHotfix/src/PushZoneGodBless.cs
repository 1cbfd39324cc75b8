/*
 * Mails a role its blessing settlement from a push, building bonus entries 1138 and 1131 from the
 * "g" and "e" amounts. The boolean "s" picks between the two localized title and content pairs.
 * The pushed "time" becomes the mail's send time.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class PushZoneGodBless : IPushHandler
    {
        private readonly string Mail_GodRegionBlessingSettle1 = Mail.Localize("Mail_GodRegionBlessingSettle1");

        private readonly string Mail_GodRegionBlessingSettlContent1 = Mail.Localize("Mail_GodRegionBlessingSettlContent1");

        private readonly string Mail_GodRegionBlessingSettle2 = Mail.Localize("Mail_GodRegionBlessingSettle2");

        private readonly string Mail_GodRegionBlessingSettlContent2 = Mail.Localize("Mail_GodRegionBlessingSettlContent2");

        public override string Name => "PushZoneGodBless";

        public override async ETTask Run(Role role, DData args)
        {
            int gg = args.QueryInt("g");
            int ee = args.QueryInt("e");
            DData[] _BonusArray = null;
            // Both amounts positive gives two entries, and only "g" positive gives one 1138 entry.
            // Every other case gives one 1131 entry holding "e", even when that value is zero.
            if (gg > 0 && ee > 0)
            {
                _BonusArray = new DData[2];
                _BonusArray[0] = BonusInfo.Export(1138, gg);
                _BonusArray[1] = BonusInfo.Export(1131, ee);
            }
            else if (gg > 0)
            {
                _BonusArray = new DData[1];
                _BonusArray[0] = BonusInfo.Export(1138, gg);
            }
            else
            {
                _BonusArray = new DData[1];
                _BonusArray[0] = BonusInfo.Export(1131, ee);
            }
            if (_BonusArray != null)
            {
                // True selects the first title and content, and false selects the second. Both
                // choices come from the same flag, so title and content always stay paired.
                bool _Success = args.QueryBoolean("s");
                string _Title = _Success ? this.Mail_GodRegionBlessingSettle1 : this.Mail_GodRegionBlessingSettle2;
                string _Content = _Success ? this.Mail_GodRegionBlessingSettlContent1 : this.Mail_GodRegionBlessingSettlContent2;
                var mail = Mail.Personal.Create(_Title, _Content, null);
                mail.SetAttach(_BonusArray, "跨服神域", false);
                mail.SetSendTime(args.QueryLong("time"));
                MailComponentSystem.Post(mail, role.Guid);
            }
            await ETTask.CompletedTask;
        }
    }
}
