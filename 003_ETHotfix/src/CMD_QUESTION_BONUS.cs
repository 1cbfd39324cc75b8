/*
 * Handles the questionnaire reward claim (message 1025). It requires VER.EnableQuestion and unlock
 * 55, allows one claim per role through record 7, and posts a reward mail only when a bonus list
 * is present.
 */
using ETModel;
using static ETModel.Serializer;
using System;

namespace ETHotfix
{
    public class CMD_QUESTION_BONUS : RoleCommand
    {
        /// <summary>
        /// The mail title and body are localized once, by the static initializers, and reused for
        /// every claim.
        /// </summary>
        private static string Mail_QuestionTitle = Mail.Localize("Mail_QuestionTitle");
        private static string Mail_QuestionContent = Mail.Localize("Mail_QuestionContent");
        public override ushort GetMsgID() { return 1025; }
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            if (!VER.EnableQuestion || !role.IsUnlock(55))
            {
                return ResponseUtil.CommonError("NotOpen");
            }
            int no = args.QueryInt("no");

            int mask = 7;
            int[] param = null;

            if (role.HasRecord(mask))
            {
                return ResponseUtil.CommonError("Activity_Bonused");
            }

            // The record is set before any mail is posted, so a second request gets
            // Activity_Bonused.
            role.SetRecord(mask, true);
            if (param != null && param.Length > 0)
            {
                MailComponentSystem.Post(
                    Mail.Personal.Create(Mail_QuestionTitle, Mail_QuestionContent)
                    .SetAttach(BonusInfo.Export(param), "问卷奖励")
                    , role.Guid);
            }
            return ResponseUtil.Success;
        }
    }
}
