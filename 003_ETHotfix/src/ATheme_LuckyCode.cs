/*
 * Runs a lucky-code lottery theme through a ChainTimer whose state packs a stage number and a
 * phase. In phase 1 players exchange for consecutive codes that are recorded in the domain table.
 * Phase 2 shuffles the codes, draws winners tier by tier while avoiding a repeat winner within a
 * tier where possible, and stores them as the prize. Phase 3 copies the prize to the board, mails
 * tier rewards and a per-code participation reward, and clears the table. The timer's version and
 * state are saved in the domain profile after every tick, and StartTimer resumes from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public class ATheme_LuckyCode : AAreaThemeDomainHandler<AreaLuckyCode>
    {
        /// <summary>
        /// Created by StartTimer and disposed on restart or in OnDispose; the commands read its
        /// State, so they need StartTimer to have run.
        /// </summary>
        private ChainTimer m_Timer;

        protected override void OnDispose()
        {
            m_Timer?.Dispose();
            m_Timer = null;
        }

        protected override void StartTimer()
        {
            var profile = Domain.Profile;
            var version = profile.Version;
            // A saved version from a different run start means the stored data is stale, so the
            // domain is cleared; a version of 0 means nothing was saved yet.
            if (version > 0 && version != StartTime)
            {
                Domain.Clear();
            }
            // Any earlier timer is disposed first, because StartTimer runs both on scheduling and
            // on every start event.
            m_Timer?.Dispose();
            m_Timer = ThemeLuckyCodeConfig.CreateTimer(Config, StartTime);
            // The timer resumes from the saved version and state, which OnTimer writes back after
            // each tick.
            m_Timer.SetHandler(OnTimer).Start(profile.Version, profile.State);
        }

        /// <summary>
        /// Fills prize slots from through from+count-1 and records their owners. codes holds all
        /// shuffled codes and prizes its first prize-count entries; seek starts past this tier's
        /// window and scans later codes as replacements. Example: from 0, count 2, codes [5,3,8]
        /// owned by A, A, B. Slot 0 keeps 5 for A. Slot 1 draws 3, also A's, so 8 (owned by B) is
        /// swapped into slot 1 and 3 moves to index 2 in both arrays.
        /// </summary>
        private static void Select(AreaLuckyCodeTable table, int[] codes, int[] prizes, string[] roles, int from, int count)
        {
            var n = codes.Length;
            // limit never passes the number of codes, so a tier larger than the remaining codes is
            // cut short.
            var limit = Math.Min(from + count, n);
            var seek = limit;
            // The set is local to this call, so the same player can still win in different tiers.
            HashSet<string> set = new HashSet<string>(limit - from);
            for (var i = from; i < limit; i++)
            {
                var code = prizes[i];
                // Once every later code has been scanned, no further swaps are tried, and the
                // drawn code is kept even if its owner already won in this tier.
                if (seek < n)
                {
                    var role = table.GetRole(code);
                    if (set.Contains(role))
                    {
                        while (seek < n)
                        {
                            var k = seek++;
                            var next = codes[k];
                            var nextRole = table.GetRole(next);
                            if (!set.Contains(nextRole))
                            {
                                codes[i] = next;
                                codes[k] = code;
                                prizes[i] = next;
                                // prizes is shorter than codes when more codes were issued than
                                // there are prize slots, so the displaced code is written there
                                // only if k falls inside it.
                                if (k < prizes.Length)
                                {
                                    prizes[k] = code;
                                }
                                code = next;
                                role = nextRole;
                                break;
                            }
                        }
                    }
                    set.Add(role);
                }
                // Stores the owner that table.Take returns for the final code of this slot.
                roles[i] = table.Take(code);
            }
        }

        /// <summary>
        /// Mails one tier of rewards. Tier index rank reads its winner count from
        /// CommonConfig.LuckyCodePrizes[rank] and its bonus from rank config rank+1, then mails the
        /// slots starting at seek, which advances by one per mail and is carried across tiers by
        /// the caller. When the config has no RankBonusConfigCategory, nothing is sent and seek
        /// does not move.
        /// </summary>
        private void SendBonus(AreaLuckyCodePrize prize, char[] ciphertext, int stage, long time, int rank, ref int seek)
        {
            if (Config.GetCategory2<RankBonusConfigCategory>() is RankBonusConfigCategory category)
            {
                var codes = Domain.Prize.Codes;
                var roles = Domain.Prize.Roles;
                var bonus = category.GetRankBonus(rank + 1);
                var n = roles.Length;
                var num = CommonConfig.LuckyCodePrizes[rank];
                while (seek < n && num-- > 0)
                {
                    var i = seek++;
                    var code = codes[i];
                    var role = roles[i];
                    // The formatted hash code is used only in the log line below.
                    var hashcode = ThemeLuckyCodeConfig.Format(ciphertext, code);
                    var m = Mail.Personal.Create(MailTitle, App.ToLocalize("Mail_LuckyCodeRankContent", stage, Name, $"CLCRank_{rank}")).SetAttach(bonus.GetBonusList(), Name, true).SetSendTime(time);
                    MailComponentSystem.Post(m, role);
                    Log.EventYellow($"主题活动({Name}/{ID}) 第{stage}期获得{rank}档奖励玩家：{role}-{code}-{hashcode}");
                }
            }
        }

        private void OnTimer(ChainTimer timer)
        {
            // Stage 0 goes to the else branch, which only stores the version; the phase is read
            // only for stages above 0.
            var stage = ThemeLuckyCodeState.GetStage(timer.State);
            if (stage > 0)
            {
                var state = ThemeLuckyCodeState.GetState(timer.State);
                switch (state)
                {
                    // Phase 1 opens exchange: the code counter, the table and the prize all
                    // restart, so codes begin at 1 again.
                    case 1:
                        Domain.Profile.IdGenerator = 0;
                        Domain.Table.Clear();
                        Domain.Prize.Clear();
                        Log.EventYellow($"主题活动({Name}/{ID}) 第{stage}期开启兑换");
                        break;
                    case 2:
                        Domain.Prize.Clear();
                        var idGenerator = Domain.Profile.IdGenerator;
                        if (idGenerator > 0)
                        {
                            // Codes 1..idGenerator are exactly the ones handed out by the exchange
                            // command, which pre-increments IdGenerator from 0.
                            int[] codes = new int[idGenerator];
                            for (int i = 0; i < idGenerator; i++)
                            {
                                codes[i] = i + 1;
                            }
                            var prizes = CommonConfig.LuckyCodePrizes;
                            var prizeCount = prizes.Sum();
                            {
                                // Only the first min(2 × total prizes, codes issued) positions are
                                // shuffled, each swapped with a random index from i upward. For
                                // example, 10 prize slots and 500 codes shuffle 20 positions: the
                                // winners plus a pool of replacements for Select.
                                var n = Math.Min(prizeCount * 2, idGenerator);
                                for (int i = 0; i < n; i++)
                                {
                                    var next = RandomX.I.Next(i, idGenerator);
                                    (codes[i], codes[next]) = (codes[next], codes[i]);
                                }
                            }
                            int seek = 0;
                            var prize = Domain.Prize;
                            var table = Domain.Table;
                            // The first prize-count codes become the winning numbers, or fewer if
                            // fewer codes were issued.
                            var numbers = codes.Take(prizeCount).ToArray();
                            var roles = new string[numbers.Length];
                            var num = prizes[0];
                            // Tiers are drawn in order 0 to 3, with seek as the running slot
                            // offset; each later tier is drawn only while issued codes remain
                            // beyond seek.
                            Select(table, codes, numbers, roles, seek, num);
                            seek += num;
                            if (seek < idGenerator)
                            {
                                num = prizes[1];
                                Select(table, codes, numbers, roles, seek, num);
                                seek += num;
                                if (seek < idGenerator)
                                {
                                    num = prizes[2];
                                    Select(table, codes, numbers, roles, seek, num);
                                    seek += num;
                                    if (seek < idGenerator)
                                    {
                                        num = prizes[3];
                                        Select(table, codes, numbers, roles, seek, num);
                                    }
                                }
                            }
                            // The stored prize is what phase 3 and the display command read.
                            prize.Roles = roles;
                            prize.Codes = numbers;
                            Log.EventYellow($"主题活动({Name}/{ID}) 第{stage}期获奖号码：{string.Join(',', numbers)}");
                        }
                        Log.EventYellow($"主题活动({Name}/{ID}) 第{stage}期完成结算");
                        break;
                    case 3:
                        var prizeRole = Domain.Prize;
                        // When this stage had no draw, no mail is sent, but the table is still
                        // cleared below.
                        if (prizeRole.Roles != null)
                        {
                            // The board keeps each stage's winners for the board command after the
                            // prize is later replaced.
                            Domain.Board.SetCodes(stage, prizeRole.Codes);
                            Domain.Board.SetRoles(stage, prizeRole.Roles);
                            var seek = 0;
                            var time = timer.GetNodeTime();
                            // The table handed to SendBonus is looked up by the time of this
                            // stage's prepare state.
                            var table = ThemeLuckyCodeConfig.GetTable(timer.GetStateTime(ThemeLuckyCodeState.GetPrepareState(stage)));
                            SendBonus(prizeRole, table, stage, time, 0, ref seek);
                            SendBonus(prizeRole, table, stage, time, 1, ref seek);
                            SendBonus(prizeRole, table, stage, time, 2, ref seek);
                            SendBonus(prizeRole, table, stage, time, 3, ref seek);
                            // seek now counts the winner mails sent. If more codes were issued
                            // than that, every role still listed in the table gets a participation
                            // reward.
                            if (seek < Domain.Profile.IdGenerator)
                            {
                                var rankBonus = Config.GetCategory2<RankBonusConfigCategory>()?.GetRankBonus(5);
                                if (rankBonus != null)
                                {
                                    var i = 0;
                                    var dc = new Dictionary<string, int>();
                                    do
                                    {
                                        // Walks table rows from 0 until GetRow returns null and
                                        // counts every non-empty role entry, so dc maps each role
                                        // to its number of entries.
                                        var row = Domain.Table.GetRow(i++);
                                        if (row == null)
                                        {
                                            break;
                                        }
                                        foreach (var role in row)
                                        {
                                            if (!string.IsNullOrEmpty(role))
                                            {
                                                dc.AddValue(role, 1);
                                            }
                                        }
                                    } while (true);
                                    var bonus = rankBonus.GetFirstBonus();
                                    foreach (var kv in dc)
                                    {
                                        var content = App.ToLocalize("Mail_LuckyCodeJoinContent", stage, Name, kv.Value);
                                        // The reward scales with that count: a first-bonus amount
                                        // of 10 and 3 entries give 30.
                                        var b = BonusInfo.Build(bonus.ClassId, bonus.Amount * kv.Value);
                                        var m = Mail.Personal.Create(MailTitle, content).SetAttach(b, Name, true).SetSendTime(time);
                                        MailComponentSystem.Post(m, kv.Key);
                                    }
                                }
                            }
                        }
                        Domain.Table.Clear();
                        Log.EventYellow($"主题活动({Name}/{ID}) 第{stage}期进行展示");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // For stage 0, only the timer's start time is recorded, so StartTimer can tell on
                // restart whether the saved data belongs to this run.
                Domain.Profile.Version = timer.StartTime;
            }
            // State is saved after every tick so that a restart resumes at the same phase.
            Domain.Profile.State = timer.State;
        }

        /// <summary>
        /// Turns the prize arrays into display members, filled in tier order with a shared seek:
        /// the tier index becomes Rank, the role guid becomes Guid and the code becomes Score.
        /// Name, icon, frame, title, power and dist are then filled from each role's figure.
        /// </summary>
        private static async ETTask<RankMember[]> ResolveAsync(string[] roles, int[] codes)
        {
            var seek = 0;
            var members = new RankMember[roles.Length];
            var prizes = CommonConfig.LuckyCodePrizes;
            static void init(RankMember[] members, string[] roles, int[] codes, int rank, int num, ref int seek)
            {
                var n = members.Length;
                while (seek < n && num-- > 0)
                {
                    var i = seek++;
                    members[i] = new RankMember
                    {
                        Rank = rank,
                        Guid = roles[i],
                        Score = codes[i]
                    };
                }
            }
            init(members, roles, codes, 0, prizes[0], ref seek);
            init(members, roles, codes, 1, prizes[1], ref seek);
            init(members, roles, codes, 2, prizes[2], ref seek);
            init(members, roles, codes, 3, prizes[3], ref seek);
            await Api.Figure.ResolveAsync(members, v => v.Guid, (member, figure) =>
            {
                member.Name = figure.QueryString("n");
                member.Icon = figure.QueryInt("ic");
                member.Frame = figure.QueryLong("hf");
                member.Title = figure.QueryLong("tl");
                member.Power = figure.QueryLong("mpw");
                member.Dist = figure.QueryInt("dist");
            });
            return members;
        }

        public DData CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE(DData args)
        {
            // Exchange is accepted only in phase 1; any other phase gets the expired error.
            if (ThemeLuckyCodeState.GetState(m_Timer.State) != 1)
            {
                return ResponseUtil.CommonError("Theme_LuckyCode_Expired");
            }
            var guid = RadixHelper.UID(args.QueryLong("role"));
            var profile = Domain.Profile;
            // Pre-increment hands out codes 1, 2, 3 … in exchange order, matching the 1..N array
            // built at settlement.
            var code = ++profile.IdGenerator;
            Domain.Table.AddRole(code, guid);
            return new DData("value", code);
        }

        public async ETTask<DData> CMD_G2AS_AREA_LUCKY_CODE_DISPLAY(DData args)
        {
            // Answered only in phase 3. When that stage had no draw, Codes is null and a bare
            // success is returned.
            if (ThemeLuckyCodeState.GetState(m_Timer.State) != 3)
            {
                return ResponseUtil.CommonError();
            }
            var codes = Domain.Prize.Codes;
            if (codes != null)
            {
                var roles = Domain.Prize.Roles;
                var members = await ResolveAsync(roles, codes);
                return new DData("list", members);
            }
            return ResponseUtil.Success;
        }

        public async ETTask<DData> CMD_G2AS_AREA_LUCKY_CODE_BOARD(DData args)
        {
            // Can be queried in any phase; a round with no stored roles gets a bare success.
            var round = args.QueryInt("round");
            var roles = Domain.Board.GetRoles(round);
            if (roles != null)
            {
                var codes = Domain.Board.GetCodes(round);
                var members = await ResolveAsync(roles, codes);
                return new DData("list", members);
            }
            return ResponseUtil.Success;
        }
    }
}
