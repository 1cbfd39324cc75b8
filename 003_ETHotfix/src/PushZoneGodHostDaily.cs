/*
 * Handles the daily host reward push, which can post up to two separate mails to the role. In the
 * first, the pushed "rank" selects a host reward config whose GlodNum is scaled by the role's VIP
 * addition and mailed as a 1138 entry. In the second, any positive "g" and "e" amounts are mailed
 * together as a reissue. Both mails share the pushed send time.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class PushZoneGodHostDaily : IPushHandler
    {
        private readonly string Mail_GodRegionHostRewardTitle = Mail.Localize("Mail_GodRegionHostRewardTitle");

        private readonly string Mail_GodRegionHostRewardContent = Mail.Localize("Mail_GodRegionHostRewardContent");

        private readonly string Mail_GodRegionHostReissue = Mail.Localize("Mail_GodRegionHostReissue");

        private readonly string Mail_GodRegionHostReissueContent = Mail.Localize("Mail_GodRegionHostReissueContent");

        public override string Name => "PushZoneGodHostDaily";

        public override async ETTask Run(Role role, DData args)
        {
            int rank = args.QueryInt("rank");
            long time = args.QueryLong("time");
            GodRegionHostRewardConfig tempConfig = GodRegionHostRewardConfigCategory.Instance.Get(rank);
            if (tempConfig != null)
            {
                Fix64 _Fix = role.CastlePeakInfo.GetVipAddition();
                // The mailed amount comes from ZoneGodConfig.CalcHostProduct, using the config's
                // base amount and the role's VIP addition.
                int _Glod = ZoneGodConfig.CalcHostProduct(tempConfig.GlodNum, _Fix);
                // A product of zero or less sends no host mail, but the reissue step below still
                // runs.
                if (_Glod > 0)
                {
                    DData[] _BonusArray = new DData[]
                    {
                        BonusInfo.Export(1138, _Glod)
                    };
                    var mail = Mail.Personal.Create(this.Mail_GodRegionHostRewardTitle, Mail_GodRegionHostRewardContent, null);
                    mail.SetAttach(_BonusArray, "跨服神域", false);
                    mail.SetSendTime(time);
                    MailComponentSystem.Post(mail, role.Guid);
                }
            }
            int _Gold = args.QueryInt("g");
            int _Quan = args.QueryInt("e");
            DData[] _BonusArray2 = null;
            // This chain ends in an else if, so when neither amount is positive the array stays
            // null and the reissue mail is skipped.
            if (_Gold > 0 && _Quan > 0)
            {
                _BonusArray2 = new DData[2];
                _BonusArray2[0] = BonusInfo.Export(1138, _Gold);
                _BonusArray2[1] = BonusInfo.Export(1131, _Quan);
            }
            else if (_Gold > 0)
            {
                _BonusArray2 = new DData[1];
                _BonusArray2[0] = BonusInfo.Export(1138, _Gold);
            }
            else if (_Quan > 0)
            {
                _BonusArray2 = new DData[1];
                _BonusArray2[0] = BonusInfo.Export(1131, _Quan);
            }
            if (_BonusArray2 != null)
            {
                var mail2 = Mail.Personal.Create(this.Mail_GodRegionHostReissue, this.Mail_GodRegionHostReissueContent, null);
                mail2.SetAttach(_BonusArray2, "跨服神域", false);
                mail2.SetSendTime(time);
                MailComponentSystem.Post(mail2, role.Guid);
            }
            await ETTask.CompletedTask;
        }
    }
}
