/*
 * Server-side command handlers for several score-based minigame themes and a spring sign-in theme,
 * followed by validation helpers used by these and other theme commands. A start command validates
 * entry, counts a play and stores a fresh Seed on the theme. The matching balance command accepts
 * a result only if the submitted seed is positive and equals that stored Seed, then zeroes it, so
 * each stored seed settles one result at most. Balance recomputes the score from per-item counts
 * sent by the client, rejects mismatches, then adds to daily and total scores and calls
 * TryInsertRank when a maximum improves. Buy commands charge 50 diamonds per unit and raise
 * BuyTimes; auto commands grant a random score from CommonConfig ranges without a played game.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static partial class ThemeComponentSystem
    {
        /// <summary>
        /// Flappy settlement, checked in a fixed order: theme present and not expired, seed match,
        /// invincibility cap, a wall-clock comparison, then the score recomputed from nums. Every
        /// check after the seed match runs after Seed is cleared, so a rejected result still uses
        /// up the seed.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_FLAPPY_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            long seed = args.QueryLong("seed");
            int score = args.QueryInt("score");
            float totalInvincible = args.QueryFloat("totalInvincible");
            int realStartTime = args.QueryInt("realStartTime");
            float realTime = args.QueryFloat("realTime");
            int[] nums = args.QueryIntArray("nums");

            YummyFlappy theme = role.GetTheme<YummyFlappy>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            // A seed of 0 or less is refused outright, so a theme whose Seed has been zeroed below
            // can never match again until something stores a new positive seed.
            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            // Cleared before the anti-cheat checks on purpose: a submission that fails them cannot
            // be resent with the same seed.
            theme.Seed = 0;

            // Total invincible time reported by the client may not exceed 9 seconds; anything
            // above is logged with the claimed score and refused.
            if (totalInvincible > 9f)
            {
                string log = $"Flappy 总无敌时间太长，疑似作弊: {totalInvincible} 秒 积分: {score}";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            // Server-side elapsed time is Now minus the client-supplied start time and is compared
            // with the client's own measurement. For example, now 1000 and realStartTime 800 give
            // 200; a client realTime of 95 differs by 105, which is over 90 and is refused, but
            // only when the score is above 5000.
            int now = DateMgr.Game.Now;
            int realTimeFromServer = now - realStartTime;
            float diffTime = Math.Abs(realTime - realTimeFromServer);
            if (score > 5000 && diffTime > 90f)
            {
                string log = $"Flappy 实际时间偏差大于{diffTime}秒，疑似作弊: 服务端时间：{realTimeFromServer} = {now} - {realStartTime}  客户端时间：{realTime} 积分: {score}";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            // nums is read as (type, count) pairs. Types 1, 2 and 3 add 1, 10 and 20 points per
            // unit; types 98 and 99 add to lives lost. For example [1,5, 2,3, 99,1] gives
            // scoreTemp 5 + 30 = 35 and costLiveTimes 1.
            int scoreTemp = 0;
            int costLiveTimes = 0;
            for (int i = 0; i < nums.Length; i = i + 2)
            {
                // With an odd-length array the last element has no partner and is skipped rather
                // than read past the end.
                if (i == nums.Length - 1)
                {
                    break;
                }

                int balanceType = nums[i];
                int num = nums[i + 1];
                switch (balanceType)
                {
                    case 1:
                        scoreTemp = scoreTemp + 1 * num;
                        break;
                    case 2:
                        scoreTemp = scoreTemp + 10 * num;
                        break;
                    case 3:
                        scoreTemp = scoreTemp + 20 * num;
                        break;
                    case 98:
                    case 99:
                        costLiveTimes = costLiveTimes + num;
                        break;
                    // Unknown types contribute nothing; continue here moves to the next pair,
                    // which has the same effect as break would.
                    default:
                        continue;
                }
            }
            // The recomputed total must be at least the claimed score, so a claim lower than what
            // nums supports is accepted, and no more than 3 lives may have been lost. Example:
            // claimed 35 against scoreTemp 35 with one life lost passes; claimed 36 fails.
            if (scoreTemp < score || costLiveTimes > 3)
            {
                string log = $"Flappy 疑似作弊: 积分: {score}|{scoreTemp}  实际扣除血量: {costLiveTimes}";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            // Daily and total always accumulate. MaxScore and the rank entry change only when the
            // score is strictly higher than the stored best, and the rank receives this single
            // score.
            theme.DailyScore += score;
            theme.TotalScore += score;
            if (score > theme.MaxScore)
            {
                theme.MaxScore = score;
                self.TryInsertRank(role, theme, score);
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// CheckYummyFlappyBuy decides whether the purchase is allowed. A non-null error is
        /// returned unchanged; otherwise num × 50 diamonds are charged under the theme config's
        /// name and BuyTimes grows by num. For example, num 3 costs 150.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_FLAPPY_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int num = args.QueryInt("num");

            YummyFlappy theme = role.GetTheme<YummyFlappy>(id);
            string error = self.CheckYummyFlappyBuy(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemesConfig config = theme.GetConfig();
            int useDiamond = num * 50;
            role.UseDiamond(useDiamond, config.Name);

            theme.BuyTimes += num;

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Grants a score without a played game. It requires the same start check as a normal play,
        /// at least 3 lifetime plays, and a config range with two bounds; the score is drawn
        /// between YummyFlappyAutoScore[0] and [1].
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_FLAPPY_AUTO(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");

            YummyFlappy theme = role.GetTheme<YummyFlappy>(id);
            string error = self.CheckYummyFlappyStart(role, theme);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            if (theme.JoinTimesAll < 3 || CommonConfig.YummyFlappyAutoScore.Length < 2)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            int score = RandomX.I.Next(CommonConfig.YummyFlappyAutoScore[0], CommonConfig.YummyFlappyAutoScore[1]);

            // Any seed still pending from an earlier start is zeroed, so it cannot also be settled
            // after this automatic play.
            theme.Seed = 0;
            theme.JoinTimes += 1;
            theme.JoinTimesAll += 1;

            theme.DailyScore += score;
            theme.TotalScore += score;
            if (score > theme.MaxScore)
            {
                theme.MaxScore = score;
                self.TryInsertRank(role, theme, score);
            }

            // The granted score is returned so the client can show it; the plain Success response
            // carries no score.
            return new DData("score", score);
        }

        /// <summary>
        /// Starts a 2048-style round for a given level. Once CheckYummySynthesisStart passes, the
        /// play counters rise and a new id from IdGenerater becomes the seed that
        /// CMD_YUMMY_SYNTHESIS_BALANCE must receive back.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_SYNTHESIS_START(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int level = args.QueryInt("level");

            YummySynthesis theme = role.GetTheme<YummySynthesis>(id);
            string error = self.CheckYummySynthesisStart(role, theme, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.JoinTimes += 1;
            theme.JoinTimesAll += 1;
            theme.Seed = IdGenerater.GenerateId();

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Settles a synthesis round. The seed handshake matches the other balance commands, then
        /// the score must equal exactly the total rebuilt from "dic", and the result is recorded in
        /// the slot chosen by lv.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_SYNTHESIS_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int lv = args.QueryInt("lv");
            long seed = args.QueryLong("seed");
            int score = args.QueryInt("score");

            YummySynthesis theme = role.GetTheme<YummySynthesis>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            theme.Seed = 0;

            // If JoinTimes reads 0 at settlement, it is raised to 1, so a settled round always
            // leaves at least one play recorded.
            if (theme.JoinTimes == 0)
            {
                theme.JoinTimes += 1;
            }

            int scoreTemp = 0;
            // "dic" maps a numeric string key to a count. Each key indexes YummySynthesisAddScroe,
            // and that entry is weighted by the count; with entries a0 and a3, {"0":2,"3":1} gives
            // 2·a0 + a3. A missing "dic" is logged and refused.
            DData deleteDic = args.QueryData("dic");
            if (deleteDic != null)
            {
                foreach (KeyValuePair<string, object> pair in deleteDic)
                {
                    // A non-numeric key or an index outside the table throws instead of producing
                    // an error code, and the value must unbox as an int.
                    int addScore = CommonConfig.YummySynthesisAddScroe[int.Parse(pair.Key)];
                    scoreTemp += addScore * (int)pair.Value;
                }
            }
            else
            {
                string log = $"{role.ActorId}:2048小游戏，疑似作弊:积分1: {score} 上传数据错误";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            // Unlike Flappy, equality is required here: a claim below the rebuilt total is refused
            // as well.
            if (score != scoreTemp)
            {
                string log = $"{role.ActorId}:2048小游戏，疑似作弊:积分1: {score} 积分2: {scoreTemp}";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            // lv selects one of three score slots. The rank value is the sum of all three best
            // scores: with bests 100, 250 and 0, a level-2 score of 300 ranks at 400. An lv
            // outside 1–3 records nothing but still returns Success after the seed was used.
            switch (lv)
            {
                case 1:
                    theme.DailyScore1 += score;
                    theme.TotalScore1 += score;
                    if (score > theme.MaxScore1)
                    {
                        theme.MaxScore1 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 2:
                    theme.DailyScore2 += score;
                    theme.TotalScore2 += score;
                    if (score > theme.MaxScore2)
                    {
                        theme.MaxScore2 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 3:
                    theme.DailyScore3 += score;
                    theme.TotalScore3 += score;
                    if (score > theme.MaxScore3)
                    {
                        theme.MaxScore3 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Same purchase flow as the Flappy buy, validated by CheckYummySynthesisBuy: num × 50
        /// diamonds are charged and BuyTimes rises by num.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_SYNTHESIS_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int num = args.QueryInt("num");

            YummySynthesis theme = role.GetTheme<YummySynthesis>(id);
            string error = self.CheckYummySynthesisBuy(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemesConfig config = theme.GetConfig();
            int useDiamond = num * 50;
            role.UseDiamond(useDiamond, config.Name);

            theme.BuyTimes += num;

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Grants every star reward configured for level lv that the theme currently allows. Only a
        /// missing theme is refused here; expiry is not checked.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_SYNTHESIS_STAR_REWARD(this ThemeComponent self, Role role, DData args)
        {
            int lv = args.QueryInt("lv");
            int id = args.QueryInt("id");

            YummySynthesis theme = role.GetTheme<YummySynthesis>(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }
            List<YummySynthesisLevelConfig> configs = YummySynthesisLevelConfigCategory.Instance.GetConfigs(lv);

            for (int i = 0, size = configs.Count; i < size; i++)
            {
                YummySynthesisLevelConfig config = configs[i];
                // CheckCanBonus filters out rewards not yet earned or already claimed, so calling
                // this again grants only what became available since the last call.
                if (!theme.CheckCanBonus(config.Id))
                {
                    continue;
                }

                role.GiveBonus(config.GetBonusInfos(), "美味2048");
                // Marking the config as bonused after granting it is what keeps a later call from
                // granting the same reward twice.
                theme.SetBonused(config.Id, true);
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Automatic synthesis play at the highest level unlocked by Step: Step 0–1 gives level 1,
        /// 2–3 gives level 2, and 4 or more gives level 3. The start check and counters match a
        /// normal start, but no seed is issued because the score is granted directly.
        /// </summary>
        public static async ETTask<DData> CMD_YUMMY_SYNTHESIS_AUTO(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            YummySynthesis theme = role.GetTheme<YummySynthesis>(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }
            int level = 1;
            if (theme.Step >= 2)
            {
                level = 2;
            }
            if (theme.Step >= 4)
            {
                level = 3;
            }
            string error = self.CheckYummySynthesisStart(role, theme, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.JoinTimes += 1;
            theme.JoinTimesAll += 1;

            // Each level owns two consecutive bounds in YummySynthesisAutoScore; level 2 gives
            // index 2, so the range is entries 2 and 3. The upper bound is passed to Next plus
            // one.
            int index = (level - 1) * 2;
            int score = RandomX.I.Next(CommonConfig.YummySynthesisAutoScore[index], CommonConfig.YummySynthesisAutoScore[index + 1] + 1);
            int maxScore = 0;

            switch (level)
            {
                case 1:
                    theme.DailyScore1 += score;
                    theme.TotalScore1 += score;
                    if (score > theme.MaxScore1)
                    {
                        theme.MaxScore1 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore1;
                    break;
                case 2:
                    theme.DailyScore2 += score;
                    theme.TotalScore2 += score;
                    if (score > theme.MaxScore2)
                    {
                        theme.MaxScore2 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore2;
                    break;
                case 3:
                    theme.DailyScore3 += score;
                    theme.TotalScore3 += score;
                    if (score > theme.MaxScore3)
                    {
                        theme.MaxScore3 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore3;
                    break;
            }

            // Returns the granted score as "s" and that level's best score after this play as
            // "s1".
            return new DData("s", score, "s1", maxScore);
        }

        /// <summary>
        /// Starts a bubble round. Only JoinTimes is counted here, not JoinTimesAll, and a new seed
        /// is stored for CMD_HALLOWEEN_BUBBLE_BALANCE.
        /// </summary>
        public static async ETTask<DData> CMD_HALLOWEEN_BUBBLE_START(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int level = args.QueryInt("level");

            BubbleDragon theme = role.GetTheme<BubbleDragon>(id);
            string error = self.CheckBubbleDragonStart(role, theme, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.JoinTimes += 1;
            theme.Seed = IdGenerater.GenerateId();

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Settles a bubble round using the same seed handshake, with the score rebuilt from two
        /// counts under "check".
        /// </summary>
        public static async ETTask<DData> CMD_HALLOWEEN_BUBBLE_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int lv = args.QueryInt("lv");
            long seed = args.QueryLong("seed");
            int score = args.QueryInt("score");

            BubbleDragon theme = role.GetTheme<BubbleDragon>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            theme.Seed = 0;

            int scoreTemp = 0;
            DData checkData = args.QueryData("check");
            if (checkData != null)
            {
                // Each level owns two weights in HalloweenBubbleAddScroe at (lv − 1) × 2 and the
                // next index; lv 3 uses entries 4 and 5. The expected score is c1 × k1 + c2 × k2,
                // and the client's score must equal it exactly. An lv of 0 or less gives a
                // negative index and throws.
                int c1 = CommonConfig.HalloweenBubbleAddScroe[(lv - 1) * 2];
                int c2 = CommonConfig.HalloweenBubbleAddScroe[(lv - 1) * 2 + 1];

                scoreTemp += c1 * checkData.QueryInt("k1");
                scoreTemp += c2 * checkData.QueryInt("k2");

                if (score != scoreTemp)
                {
                    string log = $"{role.ActorId}:泡泡龙，疑似作弊:积分1: {score} 积分2: {scoreTemp}";
                    role.LogError(log);
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }
            }
            else
            {
                string log = $"{role.ActorId}:泡泡龙，疑似作弊:积分1: {score} 上传数据错误";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            // Same three-slot recording as synthesis: the rank value is the sum of the three level
            // bests, and an lv outside 1–3 records nothing.
            switch (lv)
            {
                case 1:
                    theme.DailyScore1 += score;
                    theme.TotalScore1 += score;
                    if (score > theme.MaxScore1)
                    {
                        theme.MaxScore1 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 2:
                    theme.DailyScore2 += score;
                    theme.TotalScore2 += score;
                    if (score > theme.MaxScore2)
                    {
                        theme.MaxScore2 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 3:
                    theme.DailyScore3 += score;
                    theme.TotalScore3 += score;
                    if (score > theme.MaxScore3)
                    {
                        theme.MaxScore3 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Purchase flow validated by CheckBubbleDragonBuy: num × 50 diamonds are charged and
        /// BuyTimes rises by num.
        /// </summary>
        public static async ETTask<DData> CMD_HALLOWEEN_BUBBLE_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int num = args.QueryInt("num");

            BubbleDragon theme = role.GetTheme<BubbleDragon>(id);
            string error = self.CheckBubbleDragonBuy(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemesConfig config = theme.GetConfig();
            int useDiamond = num * 50;
            role.UseDiamond(useDiamond, config.Name);

            theme.BuyTimes += num;

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Grants each bubble star reward for level lv that CheckCanBonus allows, then marks it
        /// bonused so it is not granted twice; only a missing theme is refused.
        /// </summary>
        public static async ETTask<DData> CMD_HALLOWEEN_BUBBLE_STAR_REWARD(this ThemeComponent self, Role role, DData args)
        {
            int lv = args.QueryInt("lv");
            int id = args.QueryInt("id");

            BubbleDragon theme = role.GetTheme<BubbleDragon>(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }
            List<HalloweenBubbleLevelConfig> configs = HalloweenBubbleLevelConfigCategory.Instance.GetConfigs(lv);

            for (int i = 0, size = configs.Count; i < size; i++)
            {
                HalloweenBubbleLevelConfig config = configs[i];
                if (!theme.CheckCanBonus(config.Id))
                {
                    continue;
                }

                role.GiveBonus(config.GetBonusInfos(), "泡泡龙");
                theme.SetBonused(config.Id, true);
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Starts a jump-map round. Once CheckJumpMapGameStart passes, both play counters rise and
        /// a new seed is stored for CMD_JUMPMAPGAME_BALANCE.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_START(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int level = args.QueryInt("level");

            ThemeJumpMapGame theme = role.GetTheme<ThemeJumpMapGame>(id);
            string error = self.CheckJumpMapGameStart(role, theme, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.JoinTimes += 1;
            theme.JoinTimesAll += 1;
            theme.Seed = IdGenerater.GenerateId();

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Settles a jump-map round. After the seed handshake, "dic" must rebuild the claimed score
        /// exactly, and its key "3" must stay below 3.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int lv = args.QueryInt("lv");
            long seed = args.QueryLong("seed");
            int score = args.QueryInt("score");

            ThemeJumpMapGame theme = role.GetTheme<ThemeJumpMapGame>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            theme.Seed = 0;

            int scoreTemp = 0;
            DData deleteDic = args.QueryData("dic");
            if (deleteDic != null)
            {
                // Here a key is itself the point value and its entry is the count of hits worth
                // that value; key "3" is left out of the sum. For example {"1":4,"2":3,"3":1}
                // rebuilds 4 + 6 = 10 and passes the key-"3" limit with a count of 1.
                foreach (KeyValuePair<string, object> pair in deleteDic)
                {
                    if (pair.Key != "3")
                    {
                        int addScore = int.Parse(pair.Key);
                        scoreTemp += addScore * (int)pair.Value;
                    }
                }
                if (score != scoreTemp)
                {
                    string log = $"{role.ActorId}:跳一跳，疑似作弊:积分1: {score} 积分2: {scoreTemp}";
                    role.LogError(log);
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }
                // Checked only after the score matches. A key-"3" count of 3 or more is refused
                // without logging; a missing key reads as whatever QueryInt returns for it.
                if (deleteDic.QueryInt("3") >= 3)
                {
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }
            }
            else
            {
                string log = $"{role.ActorId}:跳一跳，疑似作弊:积分1: {score} 上传数据错误";
                role.LogError(log);
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            // Same three-slot recording as the other level games; the rank value is the sum of the
            // three level bests.
            switch (lv)
            {
                case 1:
                    theme.DailyScore1 += score;
                    theme.TotalScore1 += score;
                    if (score > theme.MaxScore1)
                    {
                        theme.MaxScore1 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 2:
                    theme.DailyScore2 += score;
                    theme.TotalScore2 += score;
                    if (score > theme.MaxScore2)
                    {
                        theme.MaxScore2 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
                case 3:
                    theme.DailyScore3 += score;
                    theme.TotalScore3 += score;
                    if (score > theme.MaxScore3)
                    {
                        theme.MaxScore3 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    break;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Purchase flow validated by CheckJumpMapGameBuy: num × 50 diamonds are charged and
        /// BuyTimes rises by num.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int num = args.QueryInt("num");

            ThemeJumpMapGame theme = role.GetTheme<ThemeJumpMapGame>(id);
            string error = self.CheckJumpMapGameBuy(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemesConfig config = theme.GetConfig();
            int useDiamond = num * 50;
            role.UseDiamond(useDiamond, config.Name);

            theme.BuyTimes += num;

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Grants each jump-map star reward for level lv that CheckCanBonus allows, then marks it
        /// bonused; only a missing theme is refused.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_STAR_REWARD(this ThemeComponent self, Role role, DData args)
        {
            int lv = args.QueryInt("lv");
            int id = args.QueryInt("id");

            ThemeJumpMapGame theme = role.GetTheme<ThemeJumpMapGame>(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }
            List<JumpMapGameLevelConfig> configs = JumpMapGameLevelConfigCategory.Instance.GetConfigs(lv);

            for (int i = 0, size = configs.Count; i < size; i++)
            {
                JumpMapGameLevelConfig config = configs[i];
                if (!theme.CheckCanBonus(config.Id))
                {
                    continue;
                }

                role.GiveBonus(config.GetBonusInfos(), "跳一跳");
                theme.SetBonused(config.Id, true);
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Charges a flat 50 diamonds when the role can afford them. No theme, id or seed is read
        /// or changed, so the revive has no effect on server-side game state.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_REVIVE(this ThemeComponent self, Role role, DData args)
        {
            if (!role.CheckDiamond(50))
            {
                return ResponseUtil.CommonError(ErrorCode.NotEnough_Diamond);
            }
            role.UseDiamond(50, "跳一跳");

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Automatic jump-map play. The level is chosen from Step as in the synthesis auto command
        /// (Step 2 or more gives 2, Step 4 or more gives 3), and the score is drawn from
        /// JumpMapGameAutoScore at index (level − 1) × 2.
        /// </summary>
        public static async ETTask<DData> CMD_JUMPMAPGAME_AUTO(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            ThemeJumpMapGame theme = role.GetTheme<ThemeJumpMapGame>(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }
            int level = 1;
            if (theme.Step >= 2)
            {
                level = 2;
            }
            if (theme.Step >= 4)
            {
                level = 3;
            }
            string error = self.CheckJumpMapGameStart(role, theme, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.JoinTimes += 1;
            theme.JoinTimesAll += 1;

            int index = (level - 1) * 2;
            int score = RandomX.I.Next(CommonConfig.JumpMapGameAutoScore[index], CommonConfig.JumpMapGameAutoScore[index + 1] + 1);
            int maxScore = 0;

            switch (level)
            {
                case 1:
                    theme.DailyScore1 += score;
                    theme.TotalScore1 += score;
                    if (score > theme.MaxScore1)
                    {
                        theme.MaxScore1 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore1;
                    break;
                case 2:
                    theme.DailyScore2 += score;
                    theme.TotalScore2 += score;
                    if (score > theme.MaxScore2)
                    {
                        theme.MaxScore2 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore2;
                    break;
                case 3:
                    theme.DailyScore3 += score;
                    theme.TotalScore3 += score;
                    if (score > theme.MaxScore3)
                    {
                        theme.MaxScore3 = score;
                        self.TryInsertRank(role, theme, theme.MaxScore1 + theme.MaxScore2 + theme.MaxScore3);
                    }
                    maxScore = theme.MaxScore3;
                    break;
            }

            // Returns the granted score as "s" and that level's best after this play as "s1".
            return new DData("s", score, "s1", maxScore);
        }

        /// <summary>
        /// Daily sign-in claim. d is a zero-based day, and its config is looked up by d + 1. With
        /// isr set it makes up a single missed day; otherwise it claims every day that is currently
        /// eligible.
        /// </summary>
        public static async ETTask<DData> CMD_NEWSPRINGSIGN_DAILY(this ThemeComponent self, Role role, DData args)
        {
            int d = args.QueryInt("d");
            int id = args.QueryInt("id");
            bool isr = args.QueryBoolean("isr");

            ThemeNewSpringSign theme = role.GetTheme<ThemeNewSpringSign>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            ThemeConfig config = theme.GetCategory().Get(d + 1);
            // A day whose config No is already marked bonused is refused whichever path is taken.
            if (theme.IsBonused(config.No))
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Bonused);
            }

            // The result decides the path: a make-up claim needs a day that is not normally
            // claimable, and a normal claim needs one that is.
            bool isSign = theme.CheckDailyReward(d);

            if (isr)
            {
                // A make-up claim uses one Retroactive charge and is refused when none are left or
                // when the day is normally claimable.
                if (theme.Retroactive <= 0)
                {
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }
                if (isSign)
                {
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }

                // Both times are reduced to day starts, so diff counts whole days since the theme
                // began. With a start three days ago diff is 3, and only d values 0 to 2 can be
                // made up; today or later days are refused.
                int now = DateMgr.Game.GetDayStartTime();
                int startTime = DateMgr.Game.GetDayStartTime(theme.StartTime);
                int diff = (now - startTime) / 86400;
                if (d >= diff)
                {
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }

                theme.Retroactive -= 1;
                theme.SetBonused(config.No, true);

                role.GiveBonus(config.GetBonusInfos(), "新春签到");
            }
            else
            {
                if (!isSign)
                {
                    return ResponseUtil.CommonError(ErrorCode.Data_Error);
                }

                // Config No n corresponds to day n − 1. Every unclaimed day whose CheckDailyReward
                // passes is marked and rewarded, not only day d.
                foreach (ThemeConfig v in theme.GetCategory().Values)
                {
                    if (theme.IsBonused(v.No))
                    {
                        continue;
                    }

                    if (!theme.CheckDailyReward(v.No - 1))
                    {
                        continue;
                    }

                    theme.SetBonused(v.No, true);

                    role.GiveBonus(v.GetBonusInfos(), "新春签到");
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 领取累计登录奖励
        /// </summary>
        public static async ETTask<DData> CMD_NEWSPRINGSIGN_STEP(this ThemeComponent self, Role role, DData args)
        {
            // d is a step condition value. StepValue.Check reports whether that step was already
            // claimed, and CheckStepReward reports whether it has been reached.
            int d = args.QueryInt("d");
            int id = args.QueryInt("id");

            ThemeNewSpringSign theme = role.GetTheme<ThemeNewSpringSign>(id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Over);
            }

            if(ThemeNewSpringSign.StepValue.Check(theme, d))
            {
                return ResponseUtil.CommonError(ErrorCode.Activity_Bonused);
            }

            bool iss = theme.CheckStepReward(d);
            if (!iss)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            ThemesConfig themesConfig = ThemesConfigCategory.Instance.Get(theme.ID);
            if (themesConfig == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }
            // The config with id d / 5 (for example d 10 gives id 2) must exist. It is used only
            // as this existence check; the rewards come from the loop below.
            ThemeConfig category = themesConfig.GetCategory2<ThemeConfigCategory>().Get(d / 5);
            if (category == null)
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            ICollection<ThemeConfig> list = themesConfig.GetCategory2<ThemeConfigCategory>().Values;
            if (list != null && list.Count() > 0)
            {
                // Every step config whose Cond is reached and not yet claimed is marked in
                // StepValue and rewarded, so one call can settle several steps at once.
                foreach (ThemeConfig v in list)
                {
                    if (ThemeNewSpringSign.StepValue.Check(theme, v.Cond))
                    {
                        continue;
                    }

                    if (!theme.CheckStepReward(v.Cond))
                    {
                        continue;
                    }

                    ThemeNewSpringSign.StepValue.Set(theme, v.Cond, true);

                    role.GiveBonus(v.GetBonusInfos(), "新春签到");
                }
            }

            return ResponseUtil.Success;
        }

        #region CHECK
        /// <summary>
        /// Checks a proposed item layout. It returns null to allow, an ErrorCode to refuse, or an
        /// empty string to refuse without a specific code; this three-way contract is shared by the
        /// Check helpers here.
        /// </summary>
        public static string CheckThemeAssignSet(this ThemeComponent self, Role role, ThemeAssign theme, IList<int> items)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            // An empty or null list is accepted only when the theme already has entries in Normal,
            // and otherwise refused with an empty string.
            if (items == null || items.Count == 0)
            {
                if(theme.Normal != null && theme.Normal.Length > 0)
                {
                    return null;
                }
                return string.Empty;
            }

            ThemeAssignCategory category = theme.GetGroupCategory();
            // Every item must exist in the group category. Item 100 is exempt from the ownership
            // check; for [100, 7], only 7 must be in the role's ShapeContainer.
            foreach (int v in items)
            {
                if (category.GetConfig(v) == null)
                {
                    return ErrorCode.Data_Error;
                }

                if (v == 100)
                {
                    continue;
                }

                if (!role.ShapeContainer.Contains(v))
                {
                    return string.Empty;
                }
            }

            return null;
        }

        /// <summary>
        /// Same contract as CheckThemeAssignSet, but for thrones: the fallback for an empty list is
        /// the existing Thrones, ownership is checked against role.Thrones, and no item id is
        /// exempt.
        /// </summary>
        public static string CheckThemeAssignThroneSet(this ThemeComponent self, Role role, ThemeAssign theme, IList<int> items)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            if (items == null || items.Count == 0)
            {
                if (theme.Thrones != null && theme.Thrones.Length > 0)
                {
                    return null;
                }
                return string.Empty;
            }

            ThemeAssignCategory category = theme.GetGroupCategory();
            foreach (int v in items)
            {
                if (category.GetConfig(v) == null)
                {
                    return ErrorCode.Data_Error;
                }

                if (!role.Thrones.Contains(v))
                {
                    return string.Empty;
                }
            }

            return null;
        }

        /// <summary>
        /// Balance(true) runs before ProgValue is read, so the check settles the theme's progress
        /// even when it then reports Activity_NoProduct.
        /// </summary>
        public static string CheckThemeAssignGet(this ThemeComponent self, Role role, ThemeAssign theme)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            theme.Balance(true);
            if (theme.ProgValue <= 0)
            {
                return ErrorCode.Activity_NoProduct;
            }

            return null;
        }

        /// <summary>
        /// Same as CheckThemeAssignGet for a MarketDisplay theme: it settles first, then requires a
        /// positive ProgValue.
        /// </summary>
        public static string CheckMarketAssignGet(this ThemeComponent self, Role role, MarketDisplay theme)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            theme.Balance(true);
            if (theme.ProgValue <= 0)
            {
                return ErrorCode.Activity_NoProduct;
            }

            return null;
        }

        /// <summary>
        /// Same as CheckThemeAssignGet for a YummyDisplay theme: it settles first, then requires a
        /// positive ProgValue.
        /// </summary>
        public static string CheckYummyAssignGet(this ThemeComponent self, Role role, YummyDisplay theme)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            theme.Balance(true);
            if (theme.ProgValue <= 0)
            {
                return ErrorCode.Activity_NoProduct;
            }

            return null;
        }

        /// <summary>
        /// A missing or expired theme gives Activity_Over and a num of zero or less gives an empty
        /// string. Otherwise the result of CheckCostX for num units of the theme config's item is
        /// returned.
        /// </summary>
        public static string CheckCarnivalDraw(this ThemeComponent self, Role role, Theme theme, int num)
        {
            if (theme == null || theme.IsExpired())
            {
                return ErrorCode.Activity_Over;
            }

            if (num <= 0)
            {
                return string.Empty;
            }

            ThemesConfig config = theme.GetConfig();

            return role.CheckCostX(config.GetItem(), num);
        }
        #endregion
    }
}
