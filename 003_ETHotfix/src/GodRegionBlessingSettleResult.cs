/*
 * Turns a pushed settlement for a role into a mail with bonus attachments. Run reads two amounts
 * from the payload, builds one or two bonus entries, picks one of two localized title and body
 * pairs, stamps the send time from the payload and posts the mail to the role.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class GodRegionBlessingSettleResult : IPushHandler
    {
        /// <summary>
        /// Each title and body is localized once, when the handler is constructed.
        /// </summary>
        private readonly string Mail_GodRegionBlessingSettle1 = Mail.Localize("Mail_GodRegionBlessingSettle1");

        private readonly string Mail_GodRegionBlessingSettlContent1 = Mail.Localize("Mail_GodRegionBlessingSettlContent1");

        private readonly string Mail_GodRegionBlessingSettle2 = Mail.Localize("Mail_GodRegionBlessingSettle2");

        private readonly string Mail_GodRegionBlessingSettlContent2 = Mail.Localize("Mail_GodRegionBlessingSettlContent2");

        public override string Name => "GodRegionBlessingSettleResult";

        public override async ETTask Run(Role role, DData args)
        {
            int _Gold = args.QueryInt("g");
            int _Quan = args.QueryInt("f");
            DData[] _BonusArray = null;
            // With g=50 and f=3 the list holds both entries; with g=50 and f=0 only the 1138 entry
            // is built.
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
                // Reached whenever g is not positive, so g=0 and f=0 still give one 1131 entry
                // with amount 0.
                _BonusArray = new DData[1];
                _BonusArray[0] = BonusInfo.Export(1131, _Quan);
            }
            if (_BonusArray != null)
            {
                // The template depends only on f, so g=50 and f=0 uses the second pair.
                if (_Quan > 0)
                {
                    var _Mail = Mail.Personal.Create(this.Mail_GodRegionBlessingSettle1, this.Mail_GodRegionBlessingSettlContent1, null);
                    _Mail.SetAttach(_BonusArray, "跨服神域", false);
                    // The send time is taken from the payload's "time" value.
                    _Mail.SetSendTime(args.QueryLong("time"));
                    MailComponentSystem.Post(_Mail, role.Guid);
                }
                else
                {
                    var _Mail2 = Mail.Personal.Create(this.Mail_GodRegionBlessingSettle2, this.Mail_GodRegionBlessingSettlContent2, null);
                    _Mail2.SetAttach(_BonusArray, "跨服神域", false);
                    _Mail2.SetSendTime(args.QueryLong("time"));
                    MailComponentSystem.Post(_Mail2, role.Guid);
                }
            }
            await ETTask.CompletedTask;
        }
    }
}
