/*
 * Checks vote requests and credits vote coins for the cup match. CheckVote returns an empty string
 * for input it rejects without a reason, a localization key for a refusal, or null when the vote
 * may go ahead. PushZoneCupVote credits coins that arrive as a push. EnterWorld_ZoneCup runs
 * CupMatchComponent.Sync for each role that enters the world.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static partial class CupMatchSystem
    {
        /// <summary>
        /// Localized once when the type is initialized; CleanVoteCoin uses these strings when it
        /// mails leftover coins back to the role.
        /// </summary>
        static readonly string Mail_ZoneCupVoteTitle = Mail.Localize("Mail_ZoneCupVoteTitle");
        static readonly string Mail_ZoneCupVoteContent = Mail.Localize("Mail_ZoneCupVoteContent");

        public static string CheckVote(this CupMatchComponent self, Role role, int round, int target, int num)
        {
            // num must be a positive multiple of 10 that is at most 1000: 30 passes, while 25 or
            // 1010 get an empty string.
            if (num <= 0 || num % 10 != 0 || num > 1000)
                return string.Empty;
            if (!role.IsUnlock(103))
            {
                return string.Empty;
            }
            if (round <= 0)
            {
                return "ZoneCup_Vote_Expired";
            }
            if (target != 1 && target != 2)
            {
                return "Data_Error";
            }
            if (role.ZoneCup.VoteCoin < num)
            {
                return "ZoneCup_Lack_VoteItem";
            }
            // Only one vote per round: any recorded vote above zero for this round is refused.
            if (role.ZoneCup.GetVote(round) > 0)
            {
                return "ZoneCup_Voted";
            }
            // Null is the only result that lets the caller go on.
            return null;
        }
    }

    /// <summary>
    /// 发放跨服竞猜币
    /// </summary>
    public class PushZoneCupVote : IPushHandler
    {
        public override string Name => "PushZoneCupVote";

        public override async ETTask Run(Role role, DData args)
        {
            role.AddZoneCupVoteCoin(args.QueryInt("num"), "巅峰王者");
            await ETTask.CompletedTask;
        }
    }

    #region 事件

    [AsyncEventAttribute]
    public class EnterWorld_ZoneCup : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            CupMatchComponent.Instance.Sync(arg.Role);
            await ETTask.CompletedTask;
        }
    }

    #endregion
}
