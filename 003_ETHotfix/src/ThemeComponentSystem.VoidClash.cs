/*
 * Handles player requests for several timed events: a quiz, the Void Clash battles with their shop
 * and task rewards, a returning-player event, and two dessert mini-games. Most handlers read
 * fields from the request DData, load the role's event state with GetTheme, return a CommonError
 * when a check fails, and otherwise change counters, costs and bonuses before replying with a
 * DData. A Void Clash fight is a sequence: starting registers a seed and team on the player, jump
 * and battle-over use that stored battle, and VoidClashBattleOver settles level and score per team
 * index, writes the rank lists and notifies the zone. The auto handler runs start, jump and
 * settlement in one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 活动组件相关
    /// </summary>
    public static partial class ThemeComponentSystem
    {
        
        /// <summary>
        /// 验证答题活动答案
        /// </summary>
        public static async ETTask<DData> CMD_VALENTINE_QUESTION_VERIFY(this ThemeComponent self, Role role, DData args)
        {
			int themeId = args.QueryInt("id");
			int index = args.QueryInt("p1");
			var theme = role.GetTheme<ValentineQuestion>(themeId);
			// When theme is null, 0 is passed as the question index. Nothing below tests theme for
			// null again, so this code depends on a null error meaning the theme exists.
			var error = CheckValentineQuestionVerify(self, role, theme, theme != null ? theme.QuestionIndex : 0);

			if (error != null)
			{
				return error.CommonError();
			}

			// The question is taken from the slot at the current QuestionIndex, and its answer
			// comes from the pool config keyed by the theme ID and that question id.
			int questionId = theme.GetQuestionValue(theme.QuestionIndex);
			var config = ThemeQuestionPoolConfigCategory.Instance.GetConfig(theme.ID, questionId);
			// 设置当前题已完成
			theme.SetQuestionFinish(theme.QuestionIndex);
			// 回答正确
			bool correct = theme.GetRandomList(index) == config.Answer;

			// 正确答案的序号，用于对点击错误的标记
			int correctIndex = 0;
			// This scans the four shown positions for the one that holds the right answer, so the
			// client can mark it after a wrong pick. If no position matches, correctIndex stays 0.
			for (int i = 1; i <= 4; i++)
			{
				if (theme.GetRandomList(i) == config.Answer)
				{
					correctIndex = i;
					break;
				}
			}

			// 回答正确增加积分
			if (correct)
			{
				int now = DateMgr.Game.Now;
				// 前10题按剩余时间计分，之后每题固定得分
				int reduceT = 10 - ((int) theme.OverTime - now);
				reduceT = Math.Max(0, reduceT);
				int score = theme.QuestionIndex > 10 ? 5 : 15 - reduceT;
				theme.Score += score;
				theme.DailyScore += score;
				theme.TotalScore += score;
			}
			// 前10题回答错误也加分
			else if (!correct && theme.QuestionIndex <= 10)
			{
				// The three score totals always get the same increment. A wrong answer after
				// question 10 adds nothing.
				int score = 5;
				theme.Score += score;
				theme.DailyScore += score;
				theme.TotalScore += score;
			}

			DData result = new DData();
			// 回答正确或在前10题内，且还可以继续答题
			if ((correct || theme.QuestionIndex <= 10) && theme.TryContinue(theme.QuestionIndex, ThemeQuestionPoolConfigCategory.Instance.GetMaxIndex(theme.ID)))
			{
				result.Set("continue", true);
			}
			// 活动已结束，发奖
			else if (theme.TryBalance())
			{
                result.Set("finish", true);
				result.Set("bonus", role.ExportBonus());
			}

			// p1 and p2 are sent in every outcome, including when neither continue nor finish is
			// set.
			result.Set("p1", correct);
			result.Set("p2", correctIndex);
			// The index advances only after scoring and the continue check. Moving this line
			// earlier would make all of them read the next, unanswered slot.
			theme.QuestionIndex += 1;

			return result;
		}

        /// <summary>
        /// 领取答题活动奖励
        /// </summary>
        public static async ETTask<DData> CMD_VALENTINE_QUESTION_BALANCE(this ThemeComponent self, Role role, DData args)
        {
			int themeId = args.QueryInt("id");
			var theme = role.GetTheme<ValentineQuestion>(themeId);
			var error = CheckValentineQuestionBalance(self, role, theme);

			if (error != null)
			{
				return error.CommonError();
			}

			DData result = new DData();

			// 活动已结束，发奖
			if (theme.TryBalance())
			{
				result.Set("finish", true);
				result.Set("bonus", role.ExportBonus());
			}

			return result;
		}

        /// <summary>
        /// 购买答题活动次数
        /// </summary>
        public static async ETTask<DData> CMD_VALENTINE_QUESTION_BUY_TIMES(this ThemeComponent self, Role role, DData args)
        {
			int themeId = args.QueryInt("id");
			int num = args.QueryInt("num");
			var theme = role.GetTheme<ValentineQuestion>(themeId);
			var error = CheckValentineQuestionBuy(self, role, theme, num);

			if (error != null)
			{
				return error.CommonError();
			}
			var config = theme.GetConfig();
			// Each extra attempt costs 50 diamonds, so num 3 costs 150. The diamonds are taken
			// before BuyTimes grows, and only after CheckValentineQuestionBuy has passed.
			int diamond = num * 50;
			role.UseDiamond(diamond, config.Name);
			theme.BuyTimes += num;

			return ResponseUtil.Success;
		}
		
		/// <summary>
		/// 客户端请求挑战战斗
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_START_BATTLE(this ThemeComponent self, Role role, DData args)
		{
			int themeId = args.QueryInt("id");
			// The guards run in this order: rank handler, then theme open, then the handler's
			// rule. A missing handler reports Data_Error and the other two report Activity_Over.
			var handler = self.GetRankHandler(themeId);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			var theme = role.GetTheme<VoidClashBattle>(themeId);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			if (!handler.CheckRule())
			{
				return ErrType.Activity_Over.CommonError();
			}

			int index = args.QueryInt("index");
			
			// A fresh id serves as the battle seed. It is returned to the client and stored with
			// AddBattle, and later requests compare against or reuse that stored value.
			long seed = IdGenerater.GenerateId();
			DData result = new DData("seed",seed);
			TeamType teamType;

			// The index is not validated here. Any value other than 2 or 3 falls back to the first
			// Void Clash team.
			switch (index)
			{
				case 1: teamType = TeamType.VoidClash1; break;
				case 2: teamType = TeamType.VoidClash2; break;
				case 3: teamType = TeamType.VoidClash3; break;
				default: teamType = TeamType.VoidClash1; break;
			}
			role.Player.AddBattle(BattleType.VoidClash, seed, teamType, true);
			return result;
		}

		/// <summary>
		/// 客户端请求挑战战斗跳过
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_BATTLE_JUMP(this ThemeComponent self,  Role role, DData args)
		{
			int themeId = args.QueryInt("id");
			var handler = self.GetRankHandler(themeId);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			var theme = role.GetTheme<VoidClashBattle>(themeId);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			if (!handler.CheckRule())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			long seed = args.QueryLong("seed");
			var battleType = BattleType.VoidClash;

			// The client must echo the seed that the start request stored. Any other value is
			// refused before a jump battle is simulated.
			if (seed != role.Player.GetBattleSeed(battleType))
			{
				return ErrType.Battle_NotMatch.CommonError();
			}
			
			DData response = new DData();
			// StartJumpBattle writes its result into response. A non-null return is already a
			// complete error reply and is passed back unchanged.
			var error = await BattleHelper.StartJumpBattle(battleType, role.Player, args, response);

			if (error != null)
			{
				return error;
			}
			return response;
		}
		
		/// <summary>
		/// 挑战完成
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_BATTLE_OVER(this ThemeComponent self, Role role, DData args)
		{
			int id = args.QueryInt("id");
		
			var handler = self.GetRankHandler(id);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			var theme = role.GetTheme<VoidClashBattle>(id);
	
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			if (!handler.CheckRule())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			bool isJump = args.QueryBoolean("isJump");
			// After a jump, the battle result saved on the player is reused. Otherwise battle
			// stays null and is fetched through QueryBattle below.
			var battle = isJump ? role.Player.GetBattleDb(BattleType.VoidClash) : null;
			int index = args.QueryInt("index");

			if (index < 1 || index > 3)
			{
				return ErrType.Data_Error.CommonError();
			}

			// Item1 of this pair is sent as the battle's "lv" and is later treated as the current
			// score. Item2 is treated as the level.
			var tuple = theme.GetVoidClashNewLevel(index);
			
			if (battle == null)
			{
				// Stage and team index pick one of nine bosses. For example, Stage 2 with index 3
				// gives level 6 and chapter 385000. A level outside 1 to 9 leaves chapter at 0.
				int level = (handler.Stage - 1) * 3 + index;
				int chapter = 0;
			
				switch (level)
				{
					case 1: chapter = 380000; break;
					case 2: chapter = 381000; break;
					case 3: chapter = 382000; break;
					case 4: chapter = 383000; break;
					case 5: chapter = 384000; break;
					case 6: chapter = 385000; break;
					case 7: chapter = 386000; break;
					case 8: chapter = 387000; break;
					case 9: chapter = 388000; break;
				}
			
				// These keys are added to the incoming args, so QueryBattle receives the client's
				// fields together with the server-derived ones.
				args.Add("chapter", chapter);
				args.Add("lv", tuple.Item1);
				args.Add("bossIndex", level);
				args.Add("Theme", id);
				args.Add("baseIndex", index);
				args.Add("seed", role.Player.GetBattleSeed(BattleType.VoidClash));
			
				battle = await BattleHelper.QueryBattle(BattleType.VoidClash, role.Player, args);
			
				// A failed query result is returned to the client as is, before any counter
				// changes.
				if (!battle.IsSuccess())
				{
					return battle;
				}
			}
			
			// JoinTimes and ProgValue both count the finished battle. The stored battle is dropped
			// before settlement, and the win flag is read from the battle data obtained above.
			theme.JoinTimes++;
			theme.ProgValue++;
			role.Player.RemoveBattle(BattleType.VoidClash);
			bool isWin = battle.QueryBoolean("iswin");
			// The reply carries the level as ns, the score as s, and the rank result of the first
			// rank write as w.
			var result = await self.VoidClashBattleOver(isWin, role, theme, index, handler.RankDate, id, battle);
			DData response = new DData();
			response.Set("ns", result.Item1);
			response.Set("s", result.Item2);
			response.Set("w", result.Item3);
			var bTeam = role.Player.GetBattleTeam(BattleType.VoidClash);
			
			// The team and battle version are added only when the player still has a Void Clash
			// team and Define.CheckTeam is on.
			if (bTeam != null && Define.CheckTeam)
			{
				response.Set("team", bTeam);
				response.Set("sver", BattleMgr.FVersion);
			}
			return response;
		}
		
		/// <summary>
		/// 虚空挑战玩法结算，返回当前层数，当前积分，达成排名 （0-未上榜 1-上榜）
		/// </summary>
		public static async ETTask<(int, int, int)> VoidClashBattleOver(this ThemeComponent self, bool isWin, Role role, VoidClashBattle theme, int index, long rankDate, int id, DData logDb)
        {
            (int ccr, int cds) = theme.GetVoidClashNewLevel(index);

            // In this method ccr, the pair's first value, is the score, and cds, the second value,
            // is the level.
            int level = cds;
            int score = ccr;
            int bonused = 0;

            // Level 100 is the threshold at which scores start to accumulate instead of being
            // replaced.
            int bas = 100;

            // rw depends on ccr: below 10 gives 1, 10 to 19 gives 2, and 20 or more gives 3.
            int rw = 1;

            if (ccr >= 10 && ccr < 20)
            {
                rw = 2;
            }
            if (ccr >= 20)
            {
                rw = 3;
            }

            int rdd = 1;

            int myScore = 1;

            // Win example with ccr 12: 1 + (12 + 1) * 3 + 2 = 42. Loss example with ccr 12: 1 + 12
            // + 1 * 3 - 2 = 14. A loss with ccr 0 scores 0.
            if (isWin)
            {
                myScore += (ccr + rdd) * 3 + rw;
            }
            else
            {
                if (ccr == 0)
                {
                    myScore = 0;
                }
                else
                {
                    myScore += ccr + rdd * 3 - rw;
                }

            }

            // For each team index, a level of exactly 100 adds ccr to the stored score and sets
            // the level to 100 plus that score. For example, NewScore1 4 with ccr 3 becomes 7, and
            // NewLevel1 becomes 107. Any other level replaces the stored score with myScore,
            // clamped at 0. An index outside 1 to 3 changes nothing.
            switch (index)
            {
                case 1:
                    {
                        theme.NewLevel1 = Math.Min(100, level);

                        if (level == bas)
                        {
                            theme.NewScore1 += score;
                            bonused = 1;
                            theme.NewLevel1 = bas + theme.NewScore1;
                        }
                        else
                        {
                            theme.NewScore1 = Math.Max(0, myScore);
                        }
                    }
                    break;
                case 2:
                    {
                        theme.NewLevel2 = Math.Min(100, level);

                        if (level == bas)
                        {
                            theme.NewScore2 += score;
                            bonused = 1;
                            theme.NewLevel2 = bas + theme.NewScore2;
                        }
                        else
                        {
                            theme.NewScore2 = Math.Max(0, myScore);
                        }
                    }
                    break;
                case 3:
                    {
                        theme.NewLevel3 = Math.Min(100, level);

                        if (level == bas)
                        {
                            theme.NewScore3 += score;
                            bonused = 1;
                            theme.NewLevel3 = bas + theme.NewScore3;
                        }
                        else
                        {
                            theme.NewScore3 = Math.Max(0, myScore);
                        }
                    }
                    break;
            }

            int result;
            // myScore is written into the battle log, and the log is then attached as "s" to both
            // rank entries.
            logDb.Set("myScore", myScore);
            // The theme id chooses which pair of rank lists is written. Only the first write,
            // which is keyed by score, provides the returned rank result. The second write ranks
            // the level.
            if (id == Define.ValidClash15Id)
            {
                (result, _) = await Api.Rank.SetAsync(Ranklist.VOID_CLASH_L15, role, theme, score, rankDate, new DData("b", bonused, "a", DateMgr.Database.Now, "l", ccr, "s", logDb));
                (_, _) = await Api.Rank.SetAsync(Ranklist.VOID_CLASH_L15_LVL, role, DateMgr.Database.Now, level, rankDate, new DData("b", bonused, "a", DateMgr.Database.Now, "l", ccr, "s", logDb));
            }
            else
            {
                (result, _) = await Api.Rank.SetAsync(Ranklist.VOID_CLASH_L30, role, theme, score, rankDate, new DData("b", bonused, "a", DateMgr.Database.Now, "l", ccr, "s", logDb));
                (_, _) = await Api.Rank.SetAsync(Ranklist.VOID_CLASH_L30_LVL, role, DateMgr.Database.Now, level, rankDate, new DData("b", bonused, "a", DateMgr.Database.Now, "l", ccr, "s", logDb));
            }
            // The zone's stage list (ChangerScore) takes the same score; 9685 shows what it gives.
            await Api.Zone.SendZone(theme.StartTime, IMSGID.CMD_G2CS_THEME_VOIDCLASH_SCORE, new DData("guid", role.Guid, "id", id, "v", score));
            // The returned level is the incoming one, not the NewLevelN written above. In the 107
            // example, this still reports 100.
            return (level, score, result);
        }

        /// <summary>
        /// 虚空挑战商店
        /// </summary>
        public static async ETTask<DData> CMD_VOIDCLASH_SHOP(this ThemeComponent self, Role role, DData args)
        {
			int id = args.QueryInt("id");
			int no = args.QueryInt("no");
			int num = args.QueryInt("num");
			var theme = role.GetTheme<VoidClashBattle>(id);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			// Unlike the battle handlers, this one checks the theme before the rank handler.
			var handler = self.GetRankHandler(id);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			var config = theme.GetConfig(no);
			int stage = 0;

			// A rank index is looked up only for items whose BuyLimet is 1 and only once the stage
			// is over. Otherwise 0 is passed to the shop check.
			if (config.QueryInt("BuyLimet") == 1 && VoidClashBattleState.IsOver(handler.Stage))
			{
				stage = await Api.Rank.QueryIndexAsync(1997, role.Guid, theme.StartTime);
			}
			var error = theme.VoidClashCheckShop(role, no, num, stage);
			
			if (error != null)
			{
				return error.CommonError();
			}
			
			// Purchase progress is recorded only for limited items, and only after
			// VoidClashCheckShop has accepted the purchase.
			if (!config.IsNoLimit())
			{
				theme.AddProgress(no, num);
			}
			
			// For several units, each cost and bonus is multiplied by num, and ProgValue grows by
			// the total cost. For example, CostNums {20, 5} with num 3 adds 75. Any num of 1 or
			// less takes the else branch, which charges and grants a single unit without reading
			// num.
			if (num > 1)
			{
				var items = config.CostItems;
				var counts = config.CostNums;
				
				for (int i = 0; i < items.Length; i++)
				{
					theme.ProgValue += counts[i] * num;
					role.Cost(items[i], counts[i] * num, handler.Name);
				}
				foreach (var bonus in config.GetBonusInfos())
				{
					role.GiveBonus(bonus.ClassId, bonus.Amount * num, handler.Name);
				}
			}
			else
			{
				for (int i = 0; i < config.CostNums.Length; i++)
				{
					theme.ProgValue += config.CostNums[i];
				}
				role.Cost(config.CostItems, config.CostNums, handler.Name);
				role.GiveBonus(config.GetBonusInfos(), handler.Name);
			}
			
			await ETTask.CompletedTask;
			return ResponseUtil.Success;
		}
		
		/// <summary>
		/// 虚空挑战奖励领取
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_REWORE(this ThemeComponent self, Role role, DData args)
		{
			int id = args.QueryInt("id");
			int no = args.QueryInt("no");
			var theme = role.GetTheme<VoidClashBattle>(id);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			// The task config is read by number before the already-claimed test, and claiming is
			// refused if the reward was already taken.
			var config = theme.GetTaskCategory().Get(no);
			if (theme.IsTaskBonused(no))
			{
				return ErrType.Activity_Bonused.CommonError();
			}
			
			int cond = config.Cond;
			
			switch (config.TaskId)
			{
				case 108:
				{
					// Clamping the progress to cond makes this test true exactly when the progress
					// is at least cond.
					if (Math.Min(theme.GetTaskProgValue(config.TaskId), cond) == cond)
					{
						theme.SetTaskBonused(no, true);
						role.GiveBonus(config.GetBonusInfos(), "魔渊鏖战");
					}
				}
					break;
				case 109:
				{
					int value = theme.GetTaskProgValue(config.TaskId);
					// Progress and condition both pack a level in the hundreds and a score in the
					// remainder, and the progress level is offset by 3. For example, value 512
					// with cond 203 gives level 2 and score 12 against 2 and 3, so the reward is
					// granted.
					int level = value / 100 - 3;
					int score = value % 100;
					int levelCond = cond / 100;
					int scoreCond = cond % 100;
					if (level > levelCond || (level == levelCond && score >= scoreCond))
					{
						theme.SetTaskBonused(no, true);
						role.GiveBonus(config.GetBonusInfos(), "魔渊鏖战");
					}
				}
					break;
			}
			
			// If the condition is unmet or the TaskId is neither case, nothing is granted, but
			// Success is still returned.
			await ETTask.CompletedTask;
			return ResponseUtil.Success;
		}
		
		/// <summary>
		/// 查看虚空挑战积分
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_LOOK_SCORE(this ThemeComponent self, Role role, DData args)
		{
			int id = args.QueryInt("id");
			var theme = role.GetTheme<VoidClashBattle>(id);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			// The zone's reply is returned to the client directly, with no local processing.
			return await Api.Zone.SendZone(theme.StartTime, 12022, new DData("guid", role.Guid, "id", id));
		}
		

		/// <summary>
		/// 查看虚空挑战层数重置
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_LOOK_RESET(this ThemeComponent self, Role role, DData args)
		{
			int id = args.QueryInt("id");
			var theme = role.GetTheme<VoidClashBattle>(id);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			var handler = self.GetRankHandler(id);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			// Resetting requires the rank handler to be a Theme_VoidClashBattle with IsBattle set.
			if (!(handler as Theme_VoidClashBattle).IsBattle)
			{
				return ErrType.Data_Error.CommonError();
			}

			// The chosen team index goes back to level 100 and score 0. Any other value of i
			// changes nothing and still reports success.
			switch (args.QueryInt("i"))
			{
				case 1:
				{
					theme.NewLevel1 = 100;
					theme.NewScore1 = 0;
				}break;
				case 2:
				{
					theme.NewLevel2 = 100;
					theme.NewScore2 = 0;
				}break;
				case 3:
				{
					theme.NewLevel3 = 100;
					theme.NewScore3 = 0;
				}break;
			}
			
			await ETTask.CompletedTask;
			return ResponseUtil.Success;
		}


		/// <summary>
		/// 查看虚空挑战自动挑战
		/// </summary>
		public static async ETTask<DData> CMD_VOIDCLASH_LOOK_AUTO(this ThemeComponent self, Role role, DData args)
		{
			int id = args.QueryInt("id");
			var theme = role.GetTheme<VoidClashBattle>(id);
			
			if (theme == null || !theme.IsOpening())
			{
				return ErrType.Activity_Over.CommonError();
			}
			
			var handler = self.GetRankHandler(id);
			
			if (handler == null)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			if (!(handler as Theme_VoidClashBattle).IsBattle)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			int index = args.QueryInt("index");

			if (index < 1 || index > 3)
			{
				return ErrType.Data_Error.CommonError();
			}
			
			// 跳过战报
			var battleType = BattleType.VoidClash;
			
			// This repeats the start-battle registration, then builds the same battle args as
			// battle-over, so one request both simulates and settles the fight.
			long seed = IdGenerater.GenerateId();
			TeamType teamType;
			switch (index)
			{
				case 1: teamType = TeamType.VoidClash1; break;
				case 2: teamType = TeamType.VoidClash2; break;
				case 3: teamType = TeamType.VoidClash3; break;
				default: teamType = TeamType.VoidClash1; break;
			}
			role.Player.AddBattle(BattleType.VoidClash, seed, teamType, true);
			DData response = new DData();
			
			int level = (handler.Stage - 1) * 3 + index;
			int chapter = 0;
			
			switch (level)
			{
				case 1: chapter = 380000; break;
				case 2: chapter = 381000; break;
				case 3: chapter = 382000; break;
				case 4: chapter = 383000; break;
				case 5: chapter = 384000; break;
				case 6: chapter = 385000; break;
				case 7: chapter = 386000; break;
				case 8: chapter = 387000; break;
				case 9: chapter = 388000; break;
			}
			
			var tuple = theme.GetVoidClashNewLevel(index);
			args.Add("chapter", chapter);
			args.Add("lv", tuple.Item1);
			args.Add("bossIndex", level);
			args.Add("Theme", id);
			args.Add("baseIndex", index);
			args.Add("seed", role.Player.GetBattleSeed(BattleType.VoidClash));
			
			var error = await BattleHelper.StartJumpBattle(battleType, role.Player, args, response);

			if (error != null)
			{
				// The just-registered battle is removed on failure, so no stored battle is left
				// behind from a failed auto run.
				role.Player.RemoveBattle(BattleType.VoidClash);
				return error;
			}
			
			// StartJumpBattle stores its result on the player, and this reads that result back for
			// settlement.
			var battle = role.Player.GetBattleDb(BattleType.VoidClash);
			theme.JoinTimes++;
			theme.ProgValue++;
			role.Player.RemoveBattle(BattleType.VoidClash);
			bool isWin = battle.QueryBoolean("iswin");
			var result = await self.VoidClashBattleOver(isWin, role, theme, index, handler.RankDate, id, battle);
			// Unlike battle-over, the auto reply includes the win flag and omits the team data.
			response.Set("iswin", isWin);
			response.Set("ns", result.Item1);
			response.Set("s", result.Item2);
			response.Set("w", result.Item3);
			return response;
		}
		
		/// <summary>
		/// 领取回归活动新手期奖励
		/// </summary>
		public static async ETTask<DData> CMD_WELCOMEBACK_FIRST_REWARD(this ThemeComponent self, Role role, DData args)
		{
			// Every failed condition (no theme, not in the startup state, already claimed) falls
			// through to a plain success with no bonus.
			var theme = role.GetThemeWelcomeBackMain();
			
			if (theme != null)
			{
				var activity = theme as ThemeWelcomeBack;

				if (activity.IsInStartupState())
				{
					var config =  activity.GetCategory().GetFirst(0);
					
					if (!activity.IsBonused(config.Id))
					{
						role.GiveBonus(config.GetBonusInfos(), "回归活动");
						activity.SetBonused(config.Id,true);
						var bonus = role.ExportBonus();
						DData result = new DData();
						result.Set("bonus",bonus);
						return result;
					}
				}
			}
			return ResponseUtil.Success;
		}
		
		/// <summary>
		/// 回归活动签到
		/// </summary>
		public static async ETTask<DData> CMD_WELCOMEBACK_SIGN_REWARD(this ThemeComponent self, Role role, DData args)
		{
			int day = args.QueryInt("day");
			var theme = role.GetTheme<ThemeWelcomeBackSign>(args.QueryInt("id"));
	
			if (theme == null)
			{
				return ErrType.Data_Error.CommonError();
			}
	
			// An empty or null string from CheckSignReward means the day may be claimed. Any other
			// string is answered with Data_Error.
			var result = theme.CheckSignReward(day);
			
			if (string.IsNullOrEmpty(result))
			{
				var config = theme.GetConfig(day);

				if (config == null)
				{
					Log.Error($"不存在第{day}天的回归奖励配置！");
					return ErrType.Data_Error.CommonError();
				}
				
				var bonus = config.GetBonusInfos();
				theme.SetBonused(config.Id, true);
				role.GiveBonus(bonus, "回归活动");
				return ResponseUtil.Success;
			}
			return ErrType.Data_Error.CommonError();
		}
		
		/// <summary>
		/// 回归活动每日登陆领取礼包
		/// </summary>
		public static async ETTask<DData> CMD_WELCOMEBACK_DAILY_REWARD(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<ThemeWelcomeBackDaily>(args.QueryInt("id"));
			if (theme == null)
			{
				return ErrType.Data_Error.CommonError();
			}
	
			// maxday counts whole days from StartupTime to the start of today, plus one, at 86400
			// per day. A startup exactly two days before today's start gives 3.
			int maxday = (int)((DateMgr.Game.GetDayStartTime() - theme.StartupTime) / 24 / 3600) + 1;
			int count = 0;
			
			// Days that are unclaimed and have a login flag are marked claimed first. The one-day
			// bonus is then granted once per such day. For example, days 1 and 3 qualify, so the
			// bonus is given twice.
			for (int i = 1; i <= maxday; i++)
			{
				if (!theme.IsBonused(i) && ThemeWelcomeBackDaily.LogInFlag.Check(theme, i))
				{
					count++;
					theme.SetBonused(i,true);
				}
			}
			
			if (count > 0)
			{
				var bonus = theme.GetWelcomeBackDailyBonusOneDay();

				for (int i = 0; i < count; i++)
				{
					role.GiveBonus(bonus, "回归活动");
				}
			}
			return ResponseUtil.Success;
		}
		
		/// <summary>
		/// 烂糖年的点心檫子玩法
		/// </summary>
		public static async ETTask<DData> CMD_YUMMY_DRAW(this ThemeComponent self, Role role, DData args) {			
			int themeId = args.QueryInt("id");			
			var theme = role.GetTheme<YummyDraw>(themeId);			
			if (theme == null)			{				
				return ErrType.Activity_Over.CommonError();			
			}			
			
			var cfg = theme.GetConfig();			
			int itemNo = cfg.GetItem();			
			int times = args.QueryInt("times");			
			// A times value of 0 means as many rolls as the held items allow, up to 10.
			if (times == 0) 			{				
				times = Math.Min(10, role.GetItemNum(itemNo));
			} 
			
			int itemCount = role.GetItemNum(theme.GetConfig().GetItem());			
			// When the role holds none of the item, times is left as requested and CheckYummyDraw
			// decides.
			if (itemCount > 0 && times >= itemCount) 
			{				
				times = itemCount;			
			}			
			
			var cells = YummyDrawPropConfigCategory.Instance.GetConfigs(cfg.Id);			
			// The roll count is cut so the rolls stop at the end of the current lap.
			times = FixRoundTimes(theme, cells.Count, times);			
			var checkError = CheckYummyDraw(self, role, theme, times);			
			if (checkError != null)			
			{				
				return checkError.CommonError();			
			}			
			
			// The items are spent for all rolls before any roll is made.
			role.CostItem(itemNo, times, cfg.Name, true);			
			int level = theme.Level;			
			int currentStepId = theme.ProgValue2;			
			YummyDrawLevelConfig levelCfg = YummyDrawLevelConfigCategory.Instance.GetConfig(cfg.Id, level);			
			
			DData resultData = new DData();
			var diceRet = new List<int>();
			int[] weights = new int[4];

			
			for (int i = 0; i < times; i++)			
			{				
				int sumWeight = 0;				
								
				// A die face weighs nothing if it was already used in this cycle of four, or if no
				// cell lies that many steps ahead. Otherwise it weighs the target cell's Weight.
				for (int j = 0; j < 4; j++) {					
					if (theme.IsDiced(j + 1)) {						
						weights[j] = 0;					
					} else {						
						var c = cells.GetValue(currentStepId + j + 1);						
						
						if (c == null) 						{							
							weights[j] = 0;						
						} 
						else 						{							
							weights[j] = c.Weight;							
							sumWeight += c.Weight;						
						}					
					}				
				}								
				
				// Select returns an index into weights, so adding 1 gives a face from 1 to 4,
				// which is also the number of steps taken.
				int dice = RandomX.I.Select(weights, sumWeight) + 1;				
				// Cells that are passed over pay out only when they are Type 1. The landing cell
				// always pays, and every roll also grants the level's two fixed items.
				for (int k = 1; k < dice; k++) 				
				{					
					YummyDrawPropConfig passCell = cells.GetValue(currentStepId + k);					
					
					if (passCell.Type == 1) 					
					{						
						GiveCellBonus(role, passCell, cfg, levelCfg, level);						
						theme.SetTileBonused(passCell.No, true);					
					}				
				}											
				YummyDrawPropConfig cell = cells.GetValue(currentStepId + dice);				
				GiveCellBonus(role, cell, cfg, levelCfg, level);				
				theme.SetTileBonused(cell.No, true);				
				role.GiveBonus(levelCfg.Item1, levelCfg.Num1, cfg.Name);				
				role.GiveBonus(levelCfg.Item2, levelCfg.Num2, cfg.Name);				
				theme.ProgValue += dice;				
				currentStepId += dice;				
				
				// Finishing a lap wraps the step back and raises the level, with the stored Level
				// capped at the group count. Tile bonuses are cleared, and times is set to 0,
				// which ends the loop after this roll.
				if (currentStepId >= cells.Count) 				
				{					
					currentStepId -= cells.Count;					
					level += 1;					
					int maxLevel = YummyDrawLevelConfigCategory.Instance.GetGroupCount(cfg.Id);					
					theme.Level = Math.Min(maxLevel, level);					
					levelCfg = YummyDrawLevelConfigCategory.Instance.GetConfig(cfg.Id, level);					
					
					theme.ReseTileBonused(cells.Count);					
					times = 0;				
				}								
				
				theme.ProgValue2 = currentStepId;											
				diceRet.Add(dice);				
				// A used face is kept out of later rolls until all four have been used, and then
				// every face becomes available again.
				theme.SetDiced(dice, true);				
				
				if (theme.IsAllDiced()) 
				{					
					theme.ResetDiced();				
				}								
				
				role.AddDailyRecord(1021, 1);
			}						
			
			// The rank value is the total ProgValue, which grows by every step rolled.
			TryInsertRank(self, role, theme, theme.ProgValue);			
			resultData.Set("d", diceRet);			
			resultData.Set("rewards", role.ExportBonus());
			return resultData;
		}				
		
		private static int FixRoundTimes(YummyDraw theme, int maxStep, int times)
		        {			
		            // When times is 1 or less, the request is returned unchanged.
		            if (times <= 1) 			
		            {				
		                return times;			
		            }							
		            
		            int round = 0;			
		            // This simulates the smallest possible steps: first the unused faces in
		            // ascending order, then 1, 2, 3 and so on. It returns the roll count at which
		            // the lap would end. For example, maxStep 20 with offset 15 and no faces used
		            // returns 3 (16, 18, 21).
		            int offsetStep = theme.ProgValue % maxStep;			
		            
		            for (int i = 0; i < 4; i++) 			
		            {				
		                if (times <= 0)				
		                {					
		                    return round;				
		                }								
		                if (theme.IsDiced(i + 1)) 				
		                {					
		                    continue;				
		                } 				
		                offsetStep += i + 1;									
		                times -= 1;				
		                round += 1;				
		                if (offsetStep >= maxStep) 				
		                {					
		                    return round;				
		                }			
		            }						
		            
		            for (int i = 1; i <= times; i++) 			
		            {				
		                offsetStep += i;				
		                round += 1;				
		                if (offsetStep >= maxStep) 				
		                {					
		                    return round;				
		                }			
		            }						
		            
		            return round;		
		        }
		
		        private static void GiveCellBonus(Role role, YummyDrawPropConfig cfg, ThemesConfig config, YummyDrawLevelConfig levelConfig, int level)		
		        {			
		            // Type 0 gives its first item. Type 1 gives the item for the current level,
		            // clamped to the array length, so level 5 with 3 items uses the last one. Type
		            // 2 picks a food by weight and an amount between the level's bounds. Type 3
		            // gives the level's bonus list.
		            switch (cfg.Type)			
		            {				
		                case 0:					
		                    role.GiveBonus(cfg.Items[0], cfg.Nums[0], config.Name);					
		                    break;				
		                case 1:					
		                {						
		                    var items = cfg.Items;						
		                    var nums = cfg.Nums;						
		                    role.GiveBonus(items[Math.Min(level, items.Length) - 1], nums[Math.Min(level, nums.Length) - 1], config.Name);					
		                }					
		                    break;				
		                case 2:					
		                {						
		                    int foodIndex = RandomX.I.Select(levelConfig.FoodProps);						
		                    int foodNum = RandomX.I.Select(levelConfig.FoodLower[foodIndex], levelConfig.FoodUpper[foodIndex]);						
		                    role.GiveBonus(levelConfig.Foods[foodIndex], foodNum, config.Name);					
		                }					
		                    break;				
		                case 3:					
		                    role.GiveBonus(levelConfig.GetBonusInfos(), config.Name);					
		                    break;				
		                default:					
		                    Log.Error($"Not support {nameof(YummyDrawPropConfig)} of type {cfg.Type}");					
		                    break;			
		            }		
		        }
		        
		        /// <summary>
		        /// 烂糖年的点心小鸟玩法开始游戏
		        /// </summary>
		        public static async ETTask<DData> CMD_YUMMY_FLAPPY_START(this ThemeComponent self, Role role, DData args)        
		        {	
		        	
		            int themeId = args.QueryInt("id");            
		            var theme = role.GetTheme<YummyFlappy>(themeId);            
		            var error = CheckYummyFlappyStart(self, role, theme);            
		            
		            if (error != null)            
		            {                
		                return error.CommonError();            
		            }            
		            
		            // The check must pass before the attempt counters grow. Each start replaces
		            // the stored Seed with a new id.
		            theme.JoinTimes += 1;            
		            theme.JoinTimesAll += 1;            
		            theme.Seed = IdGenerater.GenerateId();
		            return ResponseUtil.Success;        
		        }
    }
}
