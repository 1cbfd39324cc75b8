/*
 * Handles player requests for several timed theme events: a star draw, a shared theme boss, a
 * puzzle board, a favourite-country draw, round betting, a progress-item use, a seven-day arena
 * and a question event. Each command reads the event id and parameters from args and fetches the
 * role's own theme record. Where needed it also fetches the event-wide handler or module from
 * ThemeComponent, then validates and answers with ResponseUtil.CommonError(key) or a DData reply.
 * Battles run in a fixed order: player.AddBattle registers the fight, BattleHelper.QueryBattle
 * resolves it, and player.RemoveBattle clears it. Arena requests go to a zone server through
 * Api.Zone.SendZone when IsCrossMatch() is true, otherwise to the local Theme_RallySingleMatch
 * helpers near the end.
 */
using ETModel;
using System;
using System.Linq;

namespace ETHotfix
{
	public static partial class ThemeComponentSystem
	{
		/// <summary>
		/// 透镜占卜
		/// </summary>
		public static async ETTask<DData> CMD_MARKET_STARDRAW(this ThemeComponent self, Role role, DData args)
		{
			// theme is not null-checked here; it goes straight to CheckCarnivalDraw, and any
			// non-null string from that check ends the request.
			var theme = role.GetTheme<MarketStarDraw>(args.QueryInt(Key.ID));
			//检验抽奖次数
			var usetimes = args.QueryInt(Key.NUM);
			// Zero or negative draw counts are rejected before any eligibility check or cost.
			if (usetimes <= 0)
				return ResponseUtil.CommonError("Data_Error");
			//检验抽奖资格
			var error = self.CheckCarnivalDraw(role, theme, usetimes);
			if (error != null)
				return ResponseUtil.CommonError(error);
            // DoDraw performs the draws with this event's extra item list; a false result becomes
            // Data_Error.
            if (!await self.DoDraw(role, theme, usetimes, CommonConfig.MarketStarDrawExtraItems))
                return ResponseUtil.CommonError("Data_Error");
			//返回结果
			return role.ExportBonus();
        }

		/// <summary>
		/// Imports the boss data in args into the event's Theme_ThemeBoss handler; an id with no
		/// handler is skipped without error.
		/// </summary>
		public static async ETTask MSG_CS2G_THEME_BOSS_SYNC(this ThemeComponent self, DData args)
        {
			var handler = self.GetHandler<Theme_ThemeBoss>(args.QueryInt(Key.ID));
			handler?.Import(args);
			await ETTask.CompletedTask;
        }

		/// <summary>
		/// 主题Boss-对战
		/// </summary>
		public static async ETTask<DData> CMD_THEME_BOSS_BATTLE(this ThemeComponent self, Role role, DData args)
		{
			//数据是否有效
			var id = args.QueryInt(Key.ID);
			// The handler holds the event-wide boss state, while theme below is the player's own
			// record for the same id.
			var handler = self.GetHandler<Theme_ThemeBoss>(id);
			if (handler == null)
				return ResponseUtil.CommonError("Data_Error");
			//活动是否开启
			var theme = role.GetTheme<ThemeBoss>(id);
			// The `?.` with `!= true` sends a missing record and a closed event to the same
			// Activity_Over reply.
			if (theme?.IsOpening() != true)
				return ResponseUtil.CommonError("Activity_Over");
			//检验挑战是否允许
			var error = handler.CheckChallenge(theme, false);
			if (!string.IsNullOrEmpty(error))
				return ResponseUtil.CommonError(error);
			//创建战斗状态
			var player = role.Player;
			// The generated seed is registered with the battle and returned to the client under
			// SEED.
			var battleSeed = IdGenerater.GenerateId();
			var battleType = BattleType.ThemeBoss;
			// The player is put in ThemeBoss battle state before QueryBattle runs; RemoveBattle
			// below clears it once the log has been read.
			player.AddBattle(battleType, battleSeed, TeamType.My, true);
			//发送战斗数据到客户端
			var db = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);
			if (!ErrType.IsSuccess(db))
				return db;
			//确认客户端提交的战斗数据
			var resultDb = db.QueryData(Key.RESULT_DB);
			var logDb = db.QueryData(Key.LOG_DB);
			// step is the number of boss stages cleared in the checked log and damage the checked
			// damage; both drive the records and rewards below.
			var step = logDb.QueryInt(Key.CHECK_STEP);
			long damage = logDb.QueryLong(Key.CHECK_DAMAGE);
			//移除战斗状态
			player.RemoveBattle(battleType);
			//给玩家增加Boss伤害
			var result = await handler.AddDamageAsync(role, damage);
			if (!ErrType.IsSuccess(result))
				return result;
			//记录玩家活动数据(挑战次数,最高伤害,最高击杀Boss数量)
			theme.BattleUse++;
			// AccuDamage is a long total; ProgValue receives it through Long2Int.
			theme.AccuDamage += damage; theme.ProgValue = theme.AccuDamage.Long2Int();
			// Strictly greater: matching the old best (1000 after a best of 1000) is not a new
			// record and does not touch the rank.
			var isNewRecord = theme.BossDamage < damage;
			if (isNewRecord)
			{
				theme.BossDamage = damage;
				self.TryInsertRank(role, theme, damage, handler.RankDate);
			}
			// BossStep only ever grows; the sweep command reuses it as the stage count.
			if (theme.BossStep < step) theme.BossStep = step;
			//按照击杀Boss数量发放奖励
			for (int i = 1; i <= step; i++)
			{
				// Stage rewards are cumulative: a fight that clears 3 stages pays stages 1, 2 and
				// 3. The loop stops at the first stage with no config, so a step past the table
				// pays nothing more.
				var captiveConfig = ThemeBossConfigCategory.Instance.GetConfig(id, i);
				if (captiveConfig == null)
					break;
				int[] RewardArr = captiveConfig.Reward;
				// Reward is read as consecutive (item, count) pairs.
				for (int j = 0; j < RewardArr.Length; j += 2)
				{
					role.GiveBonus(RewardArr[j], RewardArr[j + 1], "活动Boss");
				}
			}
			//返回挑战结果
			var dd = new DData(Key.BONUS, role.ExportBonus());
			dd.SetLong(Key.SEED, battleSeed);
			dd.Set(Key.RESULT_DB, resultDb);
			// IS_NEW_RECORD is written only when true, so its absence means no record.
			if (isNewRecord) dd.SetBoolean(Key.IS_NEW_RECORD, isNewRecord);
            // A fight is logged with code 500 and its damage; the sweep logs 501 without damage.
            TA.LogThemeBoss(player.Role, handler, 500, new DData("damage", damage));
            return dd;
		}

		/// <summary>
		/// 主题Boss-扫荡
		/// </summary>
		public static async ETTask<DData> CMD_THEME_BOSS_SWEEP(this ThemeComponent self, Role role, DData args)
		{
			//数据是否有效
			var id = args.QueryInt(Key.ID);
			// A sweep fights no battle; it replays the player's stored best damage and stage
			// count.
			var handler = self.GetHandler<Theme_ThemeBoss>(id);
			if (handler == null)
				return ResponseUtil.CommonError("Data_Error");
			//活动是否开启
			var theme = role.GetTheme<ThemeBoss>(id);
			if (theme?.IsOpening() != true)
				return ResponseUtil.CommonError("Activity_Over");
			//检验挑战是否允许
			var error = handler.CheckChallenge(theme, true);
			if (!string.IsNullOrEmpty(error))
				return ResponseUtil.CommonError(error);
			//给玩家增加Boss伤害
			var result = await handler.AddDamageAsync(role, theme.BossDamage);
			if (!ErrType.IsSuccess(result))
				return result;
			//记录玩家活动数据(挑战次数,最高伤害,最高击杀Boss数量)
			theme.BattleUse++;
			theme.AccuDamage += theme.BossDamage;
			theme.ProgValue = theme.AccuDamage.Long2Int();
			//按照击杀Boss数量发放奖励
			for (int i = 1; i <= theme.BossStep; i++)
			{
				var captiveConfig = ThemeBossConfigCategory.Instance.GetConfig(id, i);
				if (captiveConfig == null)
					break;
				int[] RewardArr = captiveConfig.Reward;
				for (int j = 0; j < RewardArr.Length; j += 2)
				{
					role.GiveBonus(RewardArr[j], RewardArr[j + 1], "活动Boss");
				}
			}
            //返回挑战结果
            TA.LogThemeBoss(role, handler, 501);
            // The reply is a plain success with no bonus export.
            return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 主题Boss-领取补偿
		/// </summary>
		public static async ETTask<DData> CMD_THEME_BOSS_RECEIVE(this ThemeComponent self, Role role, DData args)
		{
			//活动是否开启
			var id = args.QueryInt(Key.ID);
			// IS_FILL defaults to false when absent.
			var isFill = args.QueryBoolean(Key.IS_FILL, false);
			var theme = role.GetTheme<ThemeBoss>(id);
			// The player record is checked first (Activity_Over), then the event handler
			// (Activity_Expired), so the two keys tell which side is closed.
			if (theme == null || !theme.IsOpening())
				return ResponseUtil.CommonError("Activity_Over");
			//数据是否有效
			var handler = self.GetHandler<Theme_ThemeBoss>(id);
			if (handler == null || !handler.IsOpening())
				return ResponseUtil.CommonError("Activity_Expired");
			//是否达到最低击杀要求
			if (isFill && theme.ReceiveStep == 0)
				return ResponseUtil.CommonError("Data_Error");
			//检查是否能领取补偿
			var error = handler.ReceiveAllReward(role, theme, isFill);
			if (!string.IsNullOrEmpty(error))
				return ResponseUtil.CommonError(error);
			return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 主题Boss-玩家数据同步
		/// </summary>
		public static async ETTask<DData> CMD_THEME_BOSS_SYNC(this ThemeComponent self, Role role, DData args)
		{
			var id = args.QueryInt(Key.ID);
			var handler = self.GetHandler<Theme_ThemeBoss>(id);
			// Pushes the handler's state to this role; an unknown id still answers success.
			handler?.SyncRole(role);
			return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 轮盘拼图,点击格子
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_PUZZLE(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyPuzzle>(args.QueryInt(Key.ID));

			var error = self.CheckRallyPuzzle(role, theme);
			if (error != null)
				return ResponseUtil.CommonError(error);

			// Each click costs 100 of the event's configured item.
			var config = theme.GetConfig();
			role.CostItem(config.GetItem(), 100, config.Name);

			// The untyped handler pays cell, line and full-board rewards through DoBonus.
			var handler = self.GetHandler(theme.ID);
			DData dd = new DData();
			// 目前的随机方案：规定棋盘中还剩n个空位，每个空位有1/n的可能中奖，一旦判定中奖则直接选择下一个空位，不判断后续中奖
			int maxNo = 25, randomNum = RandomX.I.Next(maxNo - theme.TotalBonused(maxNo));
			// FirstUnBonus gives the lowest unclaimed cell, which stays the pick when randomNum is
			// 0.
			int no = theme.FirstUnBonus(maxNo);
			if (randomNum > 0)
			{
				for (int i = no + 1; i <= maxNo; i++)
				{
					if (theme.IsBonused(i))
						continue;
					no = i;
					if (--randomNum <= 0)
						break;//随机中奖
				}
			}
			dd.Set(Key.NO, no);
			// The cell is rewarded before the line checks, which require IsBonused on every cell
			// of a line, this one included.
			handler.DoBonus(role, no);
			// All four lines through the drawn cell are checked; an empty array from the rule is
			// skipped in DoOneLine.
			DoOneLine(role, theme, handler, CommonConfig.RallyPuzzleRule.GetRow(no), ref no);
			DoOneLine(role, theme, handler, CommonConfig.RallyPuzzleRule.GetColumn(no), ref no);
			DoOneLine(role, theme, handler, CommonConfig.RallyPuzzleRule.GetDiagonal(no), ref no);
			DoOneLine(role, theme, handler, CommonConfig.RallyPuzzleRule.GetDiagonalX(no), ref no);

			// Once all 25 cells are claimed, the full-board reward goes to theme.GetMaxNo().
			if (theme.TotalBonused(maxNo) >= maxNo)
				handler.DoBonus(role, theme.GetMaxNo());

			dd.Set(Key.BONUS, role.ExportBonus());
			return dd;
		}

		/// <summary>
		/// Gives the reward of one board line once every cell on it is claimed. No file fixes the
		/// line reward numbers: they follow the first 32 flags, which hold the 25 cells and are all
		/// counted by TotalBonused(25): rows 33-37, columns 38-42, the main diagonal 43 and the other
		/// diagonal 44. no (the drawn cell) is left unchanged.
		/// </summary>
		private static void DoOneLine(Role role, RallyPuzzle theme, IThemeHandler handler, int[] line, ref int no)
		{
			// An empty line has nothing to complete.
			if (line.Length == 0)
				return;
			// One unclaimed cell ends the check without a reward.
			foreach (int cell in line)
			{
				if (!theme.IsBonused(cell))
					return;
			}
			int side = CommonConfig.RallyPuzzleRule.Side, flags = 32;
			// The line kind comes from the gap between its first two cells: 1 is a row, Side a
			// column, Side + 1 the main diagonal, and any other gap the other diagonal; a one-cell
			// line counts as a row.
			int step = line.Length > 1 ? line[1] - line[0] : 1;
			int lineNo;
			// With a Side of 5, a row starting at cell 11 gives 32 + 10 / 5 + 1 = 35, and a column
			// starting at cell 3 gives 32 + 5 + 3 = 40.
			if (step == 1)
				lineNo = flags + (line[0] - 1) / side + 1;
			else if (step == side)
				lineNo = flags + side + line[0];
			else if (step == side + 1)
				lineNo = flags + side * 2 + 1;
			else
				lineNo = flags + side * 2 + 2;
			// Only lines through the newly drawn cell are checked, and that cell was unclaimed
			// before this click, so each line pays at most once.
			handler.DoBonus(role, lineNo);
		}

		/// <summary>
		/// 非洲狂欢，设置最喜欢的国家
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_DRAW_SET_FAVOR(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyDraw>(args.QueryInt(Key.ID));
			var no = args.QueryInt(Key.NO);
			// Any error from CheckRallyDrawFavor leaves the stored choice unchanged.
			var error = self.CheckRallyDrawFavor(role, theme, no);
			if (error != null)
				return ResponseUtil.CommonError(error);
			// ProgValue3 holds the chosen number; CMD_RALLY_DRAW reads it as the rank entry to
			// credit.
			theme.ProgValue3 = no;
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 非洲狂欢，抽奖
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_DRAW(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyDraw>(args.QueryInt(Key.ID));
			var num = args.QueryInt(Key.NUM);
			var error = self.CheckRallyDraw(role, theme, num);
			if (error != null)
				return ResponseUtil.CommonError(error);
            if (!await self.DoDraw(role, theme, num, CommonConfig.RallyDrawExtraItems))
                return ResponseUtil.CommonError("Data_Error");
            int favor = theme.ProgValue3;
			// Each draw adds 10 points to the favoured entry of rank 1998 for this theme and start
			// time, so 10 draws add 100.
			self.TryIncrementRankScore(1998, theme.ID, RankConfig.ToRankGuid(favor), num * 10, theme.StartTime);
            return role.ExportBonus();
		}

		/// <summary>
		/// 对赌竞猜-下注
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_RUSH_BET(this ThemeComponent self, Role role, DData args)
		{
			var id = args.QueryInt(Key.ID);
			var theme = role.GetTheme<RallyRush>(id);
			var handler = self.GetHandler<Theme_RallyRush>(id);
			// A missing Timer ends the request, because CheckRallyRushBet needs it.
			if (handler == null || handler.Timer == null)
				return ResponseUtil.CommonError("Data_Error");
			var no = args.QueryInt(Key.NO);
			var round = args.QueryInt(Key.ROUND);
			var error = self.CheckRallyRushBet(role, theme, handler.Timer, round, no);
			if (error != null)
				return ResponseUtil.CommonError(error);
			// A value of 0 means no bet for this round, so the same command places a bet or
			// cancels it.
			var currentBetting = theme.GetBetting(round);
			if (currentBetting == 0)
			{
				theme.DailyTimes++;
				theme.SetBetting(round, no);
				// An ordinary BetCoin is spent before a SeniorBetCoin.
				if (theme.BetCoin > 0) theme.BetCoin--;
				else if (theme.SeniorBetCoin > 0) theme.SeniorBetCoin--;
			}
			else
			{
                no = 0;//再次点击代表取消下注,下注改成0
                // The refund kind is chosen after the decrement: 7 bets falling to 6 return a
                // SeniorBetCoin, while 5 falling to 4 return a BetCoin.
                theme.DailyTimes--;
				theme.SetBetting(round, no);
				if (theme.DailyTimes >= 6)
					theme.SeniorBetCoin++;
				else
					theme.BetCoin++;
			}
			// The RallyRush module gets the same pick, and 0 on a cancel.
			self.GetModule<RallyRushModule>("RallyRush").SetBetting(role, theme, round, no);
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 对赌竞猜-一键跟随
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_RUSH_EASY(this ThemeComponent self, Role role, DData args)
		{
            var id = args.QueryInt(Key.ID);
            var list = args.QueryList(Key.LIST);
			var handler = self.GetHandler<Theme_RallyRush>(id);
            if (handler == null)
                return ResponseUtil.CommonError("Data_Error");
            var theme = role.GetTheme<RallyRush>(id);
            if (theme == null)
                return ResponseUtil.CommonError("Data_Error");
			// An empty pick list is rejected.
			if (list.Count <= 0)
                return ResponseUtil.CommonError("Data_Error");
			int i = 0;
			// The loop stops when the list runs out or both coin kinds are at zero, so later
			// rounds stay unbet.
			while (i < list.Count && (theme.BetCoin > 0 || theme.SeniorBetCoin > 0))
			{
                // Rounds are numbered from 1; the list holds round i + 1's pick at index i.
                var error = self.CheckRallyRushBet(role, theme, handler.Timer, i + 1, list.QueryInt(i));
				// A failed check returns the error, but bets placed earlier in this loop stay in
				// place.
				if (error != null)
					return ResponseUtil.CommonError(error);
                
                // A round that already has a bet is left as it is, not cancelled as in
                // CMD_RALLY_RUSH_BET.
                if (theme.GetBetting(i + 1) == 0)
                {
                    theme.DailyTimes++;
                    theme.SetBetting(i + 1, list.QueryInt(i));
					if (theme.BetCoin > 0) theme.BetCoin--;
					else if (theme.SeniorBetCoin > 0) theme.SeniorBetCoin--;
					self.GetModule<RallyRushModule>("RallyRush").SetBetting(role, theme, i + 1, list.QueryInt(i));
				}
                i++;
            }
            return ResponseUtil.Success;
		}

		/// <summary>
		/// 对赌竞猜-查询赛程
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_RUSH_SEED(this ThemeComponent self, Role role, DData args)
		{
			var id = args.QueryInt(Key.ID);
			var round = args.QueryInt(Key.ROUND);
			var module = self.GetModule<RallyRushModule>("RallyRush");
			// A positive round asks for that round's seed, and a non-positive seed is an error;
			// round 0 or less returns the whole seed list.
			if (round > 0)
			{
                var seed = module.GetMatchSeed(id, round);
                if (seed <= 0)
                    return ResponseUtil.CommonError("Data_Error");
                return new DData(Key.SEED, seed);
			}
			else
			    return new DData(Key.LIST, module.GetMatchSeed(id));
		}

		/// <summary>
		/// 轮盘拼图,购买钻石
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_BUY_PUZZLE(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyPuzzle>(args.QueryInt(Key.ID));
			var num = args.QueryInt(Key.NUM);
			var error = self.CheckBuyPuzzle(role, theme, num);
			if (error != null)
				return ResponseUtil.CommonError(error);
			var config = theme.GetConfig();
			// The exchange is one diamond per item: num diamonds buy num items.
			role.UseDiamond(num, config.Name);
			role.GiveBonus(config.GetItem(), num, config.Name);
			return ResponseUtil.Success;
		}

		public static async ETTask<DData> CMD_THEME_RUSH_USE(this ThemeComponent self, Role role, DData args)
		{
			var num = args.QueryInt(Key.NUM);
			// Only counts of 1 and 10 are accepted; any other count falls through to CommonError
			// with an empty key.
			switch (num)
			{
				case 1:
				case 10:
					var theme = role.GetTheme(args.QueryInt(Key.ID));
					var error = self.CheckRushUse(role, theme, num);
					if (error != null)
						return ResponseUtil.CommonError(error);
					var config = theme.GetConfig();
					var source = config.Name;
					role.Cost(config.GetItem(), num, source);
					// Progress is added three ways: the theme's ProgValue by num, theme progress
					// 14 by num, and the ThemeRush module by num * 10, so 10 uses add 100 there.
					theme.ProgValue += num;
					role.AddThemeProg(14, num);
					self.GetModule<ThemeRushModule>("ThemeRush").AddProgress(theme, num * 10);
					var list = CastleRushConfigCategory.Instance.GetGroup(config.GroupId);
					// The loop counts num down to zero, so it must come after every use of num
					// above. Each use makes one weighted pick from the group, and a null pick
					// gives nothing.
					for (; num > 0; num--)
					{
						var array = RandomX.I.Select(list, v => v.Weight);
						if (array != null) role.GiveBonus(array.GetFirstBonus(), source);
					}
					return new DData(Key.BONUS, role.ExportBonus());
			}
			return ResponseUtil.CommonError("");
		}

		/// <summary>
		/// 七日擂台-擂主阵容
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_ROLES(this ThemeComponent self, Role role, DData args)
		{
			var themeId = args.QueryInt(Key.ID);
			var theme = role.GetTheme<RallyMatch>(themeId);
			if (theme == null || !theme.IsOpening())
				return ResponseUtil.CommonError("Activity_Over");
			// A cross-server arena forwards the original args to the zone under message 12001.
			if (theme.IsCrossMatch())
				return await Api.Zone.SendZone(theme.StartTime, 12001, args);
			return await self.GetRallyMatchRoles(themeId);
		}

		/// <summary>
		/// 七日擂台-擂主减弱
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_WEAK(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyMatch>(args.QueryInt(Key.ID));
			var num = args.QueryInt(Key.NUM);
			if (num <= 0)
				return ResponseUtil.CommonError("Data_Error");
			var rank = args.QueryInt(Key.RANK);
			var round = args.QueryInt(Key.ROUND);
			var diamond = args.QueryBoolean(Key.DIAMOND, false);

			// u is the weakening already applied at this round and rank; uMax is read from the
			// round's config row, column "Rank{rank}".
			var u = theme.GetWeaken(round, rank);
			var uMax = theme.GetConfig().GetCategory().GetConfig(round, 0).QueryInt($"Rank{rank}");
			if (u >= uMax)
				return ResponseUtil.CommonError("Rally_Match_Weaken");
			// The request is clamped to the room left: with uMax 5, u 3 and num 4, only 2 are
			// applied.
			num = Math.Min(num, uMax - u);

			if (diamond)
			{
				var cost = 0;
				for (int i = 0; i < num; i++)
				{
					// Each step is priced from the "wt" counter plus its offset, so the price
					// follows all diamond weakens bought so far. With wt 2 and num 3, the costs at
					// 2, 3 and 4 are summed.
					cost += theme.GetWeakenCost(theme.GetInt("wt") + i);
				}
                if (!role.CheckDiamond(cost))
                    return ResponseUtil.CommonError("NotEnough_Diamond");
				// "wt" advances by num only after the diamond check has passed.
				var n = theme.GetInt("wt");
                theme.SetInt("wt", n + num);
                role.UseDiamond(cost, theme.GetConfig().Name);
            }
			else
			{
                // The item path costs one item 1430 per weaken.
                if (!role.Player.Role.CheckCost(1430, num))
                    return ResponseUtil.CommonError("NotEnough_Item");
                role.CostItem(1430, num, theme.GetConfig().Name);
            }
			
            // Both payment paths add the clamped num.
            theme.AddWeaken(round, rank, num);
			return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 七日擂台--挑战擂主,校验球员阵容并下发(本服还是跨服)
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_OPPONENT(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<RallyMatch>(args.QueryInt(Key.ID));
			if (theme == null || !theme.IsOpening())
				return ResponseUtil.CommonError("Activity_Expired");
			var round = args.QueryInt(Key.ROUND);
			var no = args.QueryInt(Key.NO);
			var cfg = RallyMatchChapterConfigCategory.Instance.GetConfig(no, round) as RallyMatchChapterConfig;
			// A chapter whose configured Star is 0 or less needs the challenge cost in diamonds;
			// it is only checked here and spent in CMD_RALLY_MATCH_CHALLENGE.
			if (cfg.Star <= 0 && !role.CheckDiamond(theme.GetChallengeCost()))//初次通关检查和消耗钻石
				return ResponseUtil.CommonError("NotEnough_Diamond");
			DData dd;
			// The opponent team comes from zone message 12002 or from the local holder at the
			// given rank.
			if (theme.IsCrossMatch())
				dd = await Api.Zone.SendZone(theme.StartTime, 12002, args);
			else
				dd = await self.RallyMatchRoleTeam(theme.ID, args.QueryInt(Key.RANK));
			if (ErrType.IsSuccess(dd))
			{
				var seed = IdGenerater.GenerateId();
				var du = dd.QueryData(Key.OPPONENT);
				// The RallyMatch battle is registered with the opponent data;
				// CMD_RALLY_MATCH_CHALLENGE reads it back through GetBattleEnemy.
				role.Player.AddBattle(BattleType.RallyMatch, seed, du);
				dd.Add(Key.SEED, seed);
			}
			return dd;
		}

		/// <summary>
		/// 七日擂台--挑战擂主,执行挑战流程(本服还是跨服)
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_CHALLENGE(this ThemeComponent self, Role role, DData args)
		{
			var themeId = args.QueryInt(Key.ID);
			var theme = role.GetTheme<RallyMatch>(themeId);
			var round = args.QueryInt(Key.ROUND);
			var rank = args.QueryInt(Key.RANK);
			var no = args.QueryInt(Key.NO);
			if (theme?.IsOpening() != true)
				return ResponseUtil.CommonError("Activity_Over");
			var cfg = RallyMatchChapterConfigCategory.Instance.GetConfig(no, round) as RallyMatchChapterConfig;
			// The diamond check is repeated because the opponent step only checked the balance;
			// the spend comes after the battle.
			if (cfg.Star <= 0 && !role.CheckDiamond(theme.GetChallengeCost()))//初次通关检查和消耗钻石
				return ResponseUtil.CommonError("NotEnough_Diamond");
			var battleType = BattleType.RallyMatch;
            var player = role.Player;
            var playerTeamDb = player.GetTeamDb(TeamType.My);
			// The enemy team is the one registered by CMD_RALLY_MATCH_OPPONENT.
			var enemyTeamDb = player.GetBattleEnemy(battleType);
			args.Set(Key.TEAM, playerTeamDb);
			// Stored weakening applies only to chapters with Star above 0; other chapters fight
			// with 0.
			args.Set(Key.WEAKEN, cfg.Star > 0 ? theme.GetWeaken(round, rank) : 0);
            var temp = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(temp))
                return temp;
            var resultDb = temp.QueryData(Key.RESULT_DB);
            var logDb = temp.QueryData(Key.LOG_DB);
			// When the battle log has no STAT, the one sent in args is used.
			if (logDb.QueryData(Key.STAT) == null)
				logDb.SetData(Key.STAT, args.QueryData(Key.STAT));
			var isWin = logDb.QueryBoolean("iswin", false);
			var enemyId = enemyTeamDb.QueryLong("ActorId", 0L);
            var battleResult = await BattleResult.GetRallyMatchBattleResult(player.Guid, enemyId.UID(), round, no, isWin);
            logDb.Set("RallyMatch", battleResult);
			
			// BalanceBattle reads the registered enemy, so it must run before RemoveBattle at the
			// end.
			var dd = await BalanceBattle(role, isWin, theme, round, no, rank, logDb);
			if (!ErrType.IsSuccess(dd))
				return player.CommonError(battleType, dd);
			dd.Set(Key.LOG_DB, temp);
			dd.Set(Key.ID, themeId);
			// The team and battle version are added only on a win while Define.CheckTeam is set.
			if (isWin && Define.CheckTeam)
            {
                dd.Set(Key.TEAM,playerTeamDb);
                dd.Set(Key.SVER, BattleMgr.FVersion);
            }
			//记录战斗数据
			theme.ProgValue += 1;//挑战次数
			theme.ProgValue2 += 1;//连胜次数
			if (isWin)
				theme.ProgValue3 += 1;//胜利次数
			// For a chapter with Star 0 or less, diamonds are spent win or lose, and JoinTimes
			// counts these paid attempts.
			if (cfg.Star <= 0)
			{
				role.UseDiamond(theme.GetChallengeCost(), theme.GetConfig().Name);//初次通关完成消耗钻石
				theme.JoinTimes++;
			}

			player.RemoveBattle(battleType);
			return dd;
		}

		/// <summary>
		/// 七日擂台--战斗结算;胜利时更新关卡星数,首通关卡战斗胜利则更新擂主阵容.
		/// </summary>
		private static async ETTask<DData> BalanceBattle(Role role, bool isWin, RallyMatch theme, int round, int no, int rank, DData logDb)
		{
			// The chapter config is looked up through the theme's own category here, not through
			// RallyMatchChapterConfigCategory.Instance; a missing entry gives Data_Error.
			if (!theme.GetConfig().GetCategory2<RallyMatchChapterConfigCategory>().GetConfigs(round).TryGetValue(no, out var v))
				return ResponseUtil.CommonError("Data_Error");
			var cfg = v as RallyMatchChapterConfig;
			// On a chapter with Star above 0, a win stores that Star value for the round and rank,
			// and a loss changes nothing.
			if (cfg.Star > 0)
			{
				if (isWin)
					theme.SetArena(round, rank, cfg.Star);//可重复挑战
			}
			else
			{
				// The enemy id comes from the battle still registered by the caller.
				var enemyId = role.Player.GetBattleEnemy(BattleType.RallyMatch).QueryLong("ActorId", 0L);
				if (isWin)
				{ //挑战成功则更新擂主
					// A win on a chapter with Star 0 or less stores 5 stars and replaces the
					// current holder.
					theme.SetArena(round, rank, 5);//五星通关后继续开始下一回合
					DData dd = new DData();
					dd.Set(Key.RANK, rank);
					dd.Set(Key.ID, theme.ID);
					dd.Set(Key.GUID, role.Guid);
					dd.Set(Key.OPPONENT, enemyId);
					DData dd2;
					// Replacement goes to zone message 12003 or to the local
					// RallyMatchReplacePlayer; a failure is returned before the result data.
					if (theme.IsCrossMatch())
						dd2 = await Api.Zone.SendZone(theme.StartTime, 12003, dd);
					else
						dd2 = await SingleComponent<ThemeComponent>.Instance.RallyMatchReplacePlayer(dd);
					if (!ErrType.IsSuccess(dd2))
						return dd2;
				}
			}
			DData data = new DData();
			data.Set("isWin", isWin);
			data.Set(Key.ROUND, round);
			data.Set(Key.RANK, rank);
			data.Set(Key.NO, no);
            return data;
		}

		/// <summary>
		/// 七日擂台:领取星星宝箱
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_STARBOX(this ThemeComponent self, Role role, DData args)
		{
			var themeId = args.QueryInt(Key.ID);
			var stage = args.QueryInt(Key.NO);
			var round = args.QueryInt(Key.ROUND);
			var theme = role.GetTheme<RallyMatch>(themeId);
			if (theme?.IsOpening() != true)
				return ResponseUtil.CommonError("Activity_Over");

			// sum is the player's total stars for this round.
			var sum = theme.GetMatchRoundStar(round);
			var cfg = theme.GetConfig();
			var cats = cfg.GetCategory3<RallyMatchBoxConfigCategory>();
			foreach (var kv in cats.GetConfigs(round))
			{
				var v3 = kv.Value as RallyMatchBoxConfig;
				// A box is paid when sum reaches its Star and its Id is not yet marked, so one
				// request can pay several boxes. With 12 stars and boxes at 5, 10 and 15, the
				// first two are paid, each only once.
				if (sum < v3.Star || theme.IsBonused(kv.Value.Id))
					continue;
				var infos = kv.Value.GetBonusInfos();
				role.GiveBonus(infos, cfg.Name);
				theme.SetBonused(kv.Value.Id, true);
			}
			return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 请求自己的排名
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_SELFRANK(this ThemeComponent self, Role role, DData args)
		{
			int themeId = args.QueryInt(Key.ID);
			var theme = role.GetTheme<RallyMatch>(themeId);
			if (theme == null || !theme.IsOpening())
				return ResponseUtil.CommonError("Activity_Over");
			if (theme.IsCrossMatch())
			{
                // The role's GUID is added so the zone server can look up this player.
                args.Add(Key.GUID, role.Guid);
				return await Api.Zone.SendZone(theme.StartTime, 12004, args);
			}
			return await self.GetRallyMatchPlayerRank(themeId, role.Guid);
		}

		/// <summary>
		/// 请求第一的模型
		/// </summary>
		public static async ETTask<DData> CMD_RALLY_MATCH_MODEL(this ThemeComponent self, Role role, DData args)
		{
			int themeId = args.QueryInt(Key.ID);
			var theme = role.GetTheme<RallyMatch>(themeId);
			if (theme == null || !theme.IsOpening())
				return ResponseUtil.CommonError("Activity_Over");
			if (theme.IsCrossMatch())
				return await Api.Zone.SendZone(theme.StartTime, 12005, args);
			return await self.GetRallyMatchModel(themeId);
		}

		/// <summary>
		/// 球员战意挑战-获取当前排名在前30的战意玩家
		/// </summary>
		public static async ETTask<DData> GetRallyMatchRoles(this ThemeComponent self, int themeId)
		{
			// A null list from the handler is reported as Activity_NoOpen.
			var list = await self.GetHandler<Theme_RallySingleMatch>(themeId).GetTopListAsync();
			if (list == null)
				return ResponseUtil.CommonError("Activity_NoOpen");
			return new DData(Key.LIST, list);
		}

		/// <summary>
		/// 球员战意挑战-获取球员数据
		/// </summary>
		public static async ETTask<DData> RallyMatchRoleTeam(this ThemeComponent self, int themeId, int rank)
		{
			var result = await self.GetHandler<Theme_RallySingleMatch>(themeId).GetTeamAsync(rank);
			return result;
		}

		/// <summary>
		/// 球员战意挑战-替换球员
		/// </summary>
		public static async ETTask<DData> RallyMatchReplacePlayer(this ThemeComponent self, DData args)
		{
			var guid = args.QueryString(Key.GUID);
			var rank = args.QueryInt(Key.RANK);
			var opponent = args.QueryLong(Key.OPPONENT).UID();
			// DefeatOpponent returns an error key or null.
			var err = self.GetHandler<Theme_RallySingleMatch>(args.QueryInt(Key.ID)).DefeatOpponent(guid, rank, opponent);
			if (err != null)
				return ResponseUtil.CommonError(err);
            // Names are looked up only after the replacement succeeded, then sent out by Api.Horn
            // with the rank.
            var playerName = await Api.Figure.GetNameAsync(guid);
            var opponentName = await Api.Figure.GetNameAsync(opponent);
            Api.Horn.SendDist(HornType.RallyMatchReplace, rank, playerName, opponentName);
            return await ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// 球员战意挑战-获取当前排名
		/// </summary>
		public static async ETTask<DData> GetRallyMatchPlayerRank(this ThemeComponent self, int themeId, string guid)
		{
			var rank = await self.GetHandler<Theme_RallySingleMatch>(themeId).QueryRankAsync(guid);
			return new DData(Key.RANK, rank);
		}

		/// <summary>
		/// 球员战意挑战-获取冠军模型
		/// </summary>
		public static async ETTask<DData> GetRallyMatchModel(this ThemeComponent self, int themeId)
		{
			var role = await self.GetHandler<Theme_RallySingleMatch>(themeId).GetTopModelAsync();
			return new DData(Key.ROLE, role);
		}

		/// <summary>
		/// 情人答题活动-开启答题
		/// </summary>
		public static async ETTask<DData> CMD_VALENTINE_QUESTION_START(this ThemeComponent self, Role role, DData args)
		{
			var theme = role.GetTheme<ValentineQuestion>(args.QueryInt(Key.ID));
			// An error from CheckValentineQuestionStart ends the request before the daily count
			// changes.
			var error = self.CheckValentineQuestionStart(role, theme);
			if (error != null)
				return ResponseUtil.CommonError(error);
            theme.JoinTimes += 1;//今日作答次数
			theme.TryBalance(true);
			theme.GenerateAll();
			return ResponseUtil.Success;
		}

	}
}
