/*
 * Validates player requests against theme activities and builds theme entities from config. Each
 * Check method returns null when the action may go ahead, a named message key for a known refusal,
 * or string.Empty for a request that is refused without a named reason. The ObjectSystem classes
 * let the event system reach Awake, Construct and the three shop checks. Awake creates the modules
 * and calls Load, which fills the Constructors table that Construct needs; the Creator delegate
 * set there also routes theme creation through Construct. The checks only read role and theme
 * state.
 */
using System;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Routes the component's awake event to the Awake extension, which builds the modules and runs
	/// the first Load.
	/// </summary>
	[ObjectSystem]
	public class ThemeComponentAwakeSystem : AwakeSystem<ThemeComponent>
	{
		public override void Awake(ThemeComponent self)
		{
			self.Awake();
		}
	}
	
	/// <summary>
	/// Lets callers build a theme through the event system; the result is whatever Construct
	/// returns, including null for an unknown entity type.
	/// </summary>
	[ObjectSystem]
	public class ThemeComponentConstructSystem : ConstructSystem<ThemeComponent, ThemeContainer, string, DData, Theme>
	{
		protected override Theme Run(ThemeComponent self, ThemeContainer container, string index, DData entityDB)
		{
			return self.Construct(container, index, entityDB);
		}
	}

	/// <summary>
	/// Routes a charge check to CheckCharge, passing giftType and product through unchanged.
	/// </summary>
	[ObjectSystem]
	public class ThemeComponentCheckChargeSystem : StringMethodSystem<ThemeComponent, Role, int, int, string, string>
	{
		protected override string Run(ThemeComponent self, Role role, int themeId, int no, string giftType, string product)
		{
			return self.CheckCharge(role, themeId, no, giftType, product);
		}
	}

	/// <summary>
	/// Routes a diamond-shop purchase check to CheckBuy.
	/// </summary>
	[ObjectSystem]
	public class ThemeComponentCheckBuySystem : StringMethodSystem<ThemeComponent, Role, int, int, int>
	{
		protected override string Run(ThemeComponent self, Role role, int themeId, int no, int num)
		{
			return self.CheckBuy(role, themeId, no, num);
		}
	}

	/// <summary>
	/// Routes an exchange-shop check to CheckShop.
	/// </summary>
	[ObjectSystem]
	public class ThemeComponentCheckShopSystem : StringMethodSystem<ThemeComponent, Role, int, int, int, bool>
	{
		protected override string Run(ThemeComponent self, Role role, int themeId, int no, int num, bool prompt)
		{
			return self.CheckShop(role, themeId, no, num, prompt);
		}
	}

	public static partial class ThemeComponentSystem
	{
		/// <summary>
		/// Only the level returned by GetNextLevel may be started. Level 3 alone also has a join
		/// deadline and a join count.
		/// </summary>
		public static string CheckCarnivalCardStart(this ThemeComponent self, Role role, CarnivalCard theme, int level)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			// For example, if GetNextLevel returns 2, a request for level 3 is refused as locked,
			// and so is a replay of level 1.
			if (theme.GetNextLevel() != level) return "Activity_Locked";
			if (level == 3)
			{
				if (DateMgr.Game.Now >= theme.GetJoinLimitTime()) return "Activity_OutTime";
				if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			}
			return null;
		}

		/// <summary>
		/// Checks that two card indices are in range and that neither card is finished yet.
		/// </summary>
		public static string CheckCarnivalCardVerify(this ThemeComponent self, Role role, CarnivalCard theme, int lhs, int rhs)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			// theme.Level is used as an index into CommonConfig.CarnivalCardLevelNum, so it must
			// fall within that array.
			int maxNum = CommonConfig.CarnivalCardLevelNum[theme.Level];
			// Indices from 0 through maxNum, both ends included, get past this check.
			if (lhs < 0 || lhs > maxNum || rhs < 0 || rhs > maxNum) return string.Empty;
			if (theme.IsCardFinish(lhs) || theme.IsCardFinish(rhs)) return string.Empty;
			return null;
		}

		public static string CheckCarnivalCardBalance(this ThemeComponent self, Role role, CarnivalCard theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.IsBalanced()) return string.Empty;
			return null;
		}

		/// <summary>
		/// Each purchase costs 50 diamonds, and total purchases are capped at 10. For example,
		/// BuyTimes 8 with times 3 gives 11, which is refused; times 2 gives 10, which passes and
		/// needs 100 diamonds.
		/// </summary>
		public static string CheckCarnivalCardBuy(this ThemeComponent self, Role role, CarnivalCard theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			// Going over the cap here returns string.Empty and not Activity_NoBuyTimes.
			if (theme.BuyTimes + times > 10)
				return string.Empty;
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// Looks up the chapter config for the player's current chapter, ProgValue2. An earlier
		/// chapter may be replayed only when that config has Repeat set.
		/// </summary>
		public static string CheckCarnivalDungeonStart(this ThemeComponent self, Role role, CarnivalDungeon theme, int level)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			var info = theme.GetConfig().GetCategory2<ThemeChapterConfigCategory>().GetConfig(theme.ProgValue2);
			if (info == null)
				return string.Empty;
			// For example, with ProgValue2 5 and Repeat false, level 3 is refused, while level 5
			// or higher passes.
			if (theme.ProgValue2 > level && !info.Repeat)
			{
				return "Activity_NoRepeatChapter";
			}
			return null;
		}

		/// <summary>
		/// The cost is num units of the config's draw item, and CheckCostX's result is returned as
		/// the answer.
		/// </summary>
		public static string CheckHalloweenDraw(this ThemeComponent self, Role role, HalloweenDraw theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (num <= 0)
				return string.Empty;
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), num);
		}

		/// <summary>
		/// Purchases are capped at 3 in total and cost 200 diamonds each. For example, BuyTimes 2
		/// with times 1 reaches exactly 3 and passes at 200 diamonds, while times 2 is refused.
		/// </summary>
		public static string CheckBossRelayBuy(this ThemeComponent self, Role role, BossRelayBattle theme, int times = 1)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (theme.BuyTimes + times > 3)
				return "Activity_NoBuyTimes";
			int diamond = times * 200;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// Battle entry needs only a live theme and join times below GetMaxTimes.
		/// </summary>
		public static string CheckBossRelayBattle(this ThemeComponent self, Role role, BossRelayBattle theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		/// <summary>
		/// A task that is already bonused, or has no config, is refused with string.Empty before
		/// the join-limit and finish checks run.
		/// </summary>
		public static string CheckLuckyCodeExchange(this ThemeComponent self, Role role, ThemeLuckyCode theme, int index)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.IsTaskBonused(index)) return string.Empty;
			if (theme.GetTaskConfig(index) == null) return string.Empty;
			if (!theme.CanJoin()) return "Theme_LuckyCode_Limit";
			if (!theme.IsTaskFinish(index)) return "Activity_NotFinish";
			return null;
		}

		/// <summary>
		/// Toggles the selection of wish bonus id. The config may be an IceSnowWishConfig or a
		/// HalloweenWishConfig, so the same check serves both kinds of wish theme.
		/// </summary>
		public static string CheckIceSnowWish(this ThemeComponent self, Role role, IceSnowWish theme, int id)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.CheckBonusLock(id)) return "Theme_IceSnow_ChargeUnlock";
			bool hasLock = false;
			var conf = theme.GetCategory().Get(id);
			// A config of any other type leaves hasLock false.
			if (conf is IceSnowWishConfig wishConf1)
			{
				hasLock = wishConf1.HasLock;
			}
			else if (conf is HalloweenWishConfig wishConf2)
			{
				hasLock = wishConf2.HasLock;
			}
			if (hasLock) return "Theme_IceSnow_CantCancel";
			// When CheckBonusSelect(id) is false, the request is refused once GetSelectedCount has
			// reached GetSelectBonusCount.
			if (!theme.CheckBonusSelect(id) && theme.GetSelectBonusCount() <= theme.GetSelectedCount()) return "Theme_IceSnow_NoSelectCount";
			return null;
		}

		/// <summary>
		/// Maps unitId to its stat array by its position in CommonConfig.DodgeBallHero. The first
		/// matching position decides. Positions 0, 1 and 2 map to DodgeBallHero1, 2 and 3; a later
		/// position, or no match, gives null.
		/// </summary>
		public static float[] GetDoDgeUnitData(this ThemeComponent self, int unitId)
		{
			for (int i = 0; i < CommonConfig.DodgeBallHero.Length; i++)
			{
				if (CommonConfig.DodgeBallHero[i] == unitId)
				{
					if (i == 0) return CommonConfig.DodgeBallHero1;
					if (i == 1) return CommonConfig.DodgeBallHero2;
					if (i == 2) return CommonConfig.DodgeBallHero3;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same purchase rule as the other mini-game buys: a cap of 10 in total and 50
		/// diamonds per purchase.
		/// </summary>
		public static string CheckDodgeBallBuy(this ThemeComponent self, Role role, DodgeBall theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// no picks a hero by its index into CommonConfig.DodgeBallHero, so it must be from 0
		/// through Length - 1.
		/// </summary>
		public static string CheckDodgeBallStart(this ThemeComponent self, Role role, DodgeBall theme, int no)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (no < 0 || no >= CommonConfig.DodgeBallHero.Length)
				return "Theme_IceSnow_Game_Select";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		public static string CheckIceSnowDraw(this ThemeComponent self, Role role, Theme theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (num <= 0)
				return string.Empty;
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), num);
		}

		/// <summary>
		/// A task can be refreshed only while it is neither finished nor already bonused.
		/// </summary>
		public static string CheckIceSnowHouseTaskRefresh(this ThemeComponent self, Role role, Theme theme, int taskId)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.IsTaskFinish(taskId)) return "Task_Finished";
			if (theme.IsBonused(taskId)) return "Activity_Bonused";
			return null;
		}

		/// <summary>
		/// The house is locked while ProgValue is 0 or less and Diamond is below 20000. For
		/// example, ProgValue 0 with Diamond 15000 is locked, ProgValue 0 with Diamond 20000 moves
		/// on, and a positive ProgValue with Diamond 0 is refused as empty.
		/// </summary>
		public static string CheckIceSnowHouseReceive(this ThemeComponent self, Role role, IceSnowHouse theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.ProgValue <= 0 && theme.Diamond < 20000)
				return "Theme_IceSnow_House_Lock";
			if (theme.Diamond <= 0)
				return "Theme_IceSnow_House_Empty";
			return null;
		}

		public static string CheckSpringOutingDraw(this ThemeComponent self, Role role, Theme theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (num <= 0)
				return string.Empty;
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), num);
		}

		/// <summary>
		/// Uses the same selection rules as CheckIceSnowWish, but reads HasLock from a
		/// SpringOutingWishConfig.
		/// </summary>
		public static string CheckSpringOutingWish(this ThemeComponent self, Role role, SpringOutingWish theme, int id)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.CheckBonusLock(id)) return "Theme_IceSnow_ChargeUnlock";
			if ((theme.GetCategory().Get(id) as SpringOutingWishConfig).HasLock) return "Theme_IceSnow_CantCancel";
			if (!theme.CheckBonusSelect(id) && theme.GetSelectBonusCount() <= theme.GetSelectedCount()) return "Theme_IceSnow_NoSelectCount";
			return null;
		}

		public static string CheckPaperKiteBuy(this ThemeComponent self, Role role, PaperKite theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		public static string CheckPaperKiteStart(this ThemeComponent self, Role role, PaperKite theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime()) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		/// <summary>
		/// The current DrawToken must be set and must be listed in the config's items. The draw
		/// cost is then num units of that token.
		/// </summary>
		public static string CheckMarketDraw(this ThemeComponent self, Role role, MarketDraw theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.DrawToken <= 0) return "Theme_MarketDraw_Empty";
			if (num <= 0) return string.Empty;
			if (!ListHelper.Contains(theme.GetConfig().GetItems(), theme.DrawToken)) return "Data_Error";
			return role.CheckCostX(theme.DrawToken, num);
		}

		/// <summary>
		/// Changing the draw token costs one unit of the given item.
		/// </summary>
		public static string CheckMarketChange(this ThemeComponent self, Role role, MarketDraw theme, int item)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			return role.CheckCostX(item, 1);
		}

		/// <summary>
		/// Entry no is looked up with a second key of 0. Its Cond caps the total number of
		/// exchanges, and each exchange costs the entry's "Diamond" value in item 1002.
		/// </summary>
		public static string CheckMarketExchange(this ThemeComponent self, Role role, MarketDraw theme, int no, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			var conf = theme.GetCategory().GetConfig(no, 0);
			if (conf == null) return "Data_Error";
			if (num <= 0) return string.Empty;
			// For example, with 2 earlier exchanges, num 2 and Cond 3, the total of 4 goes over
			// the cap and is refused.
			if (theme.GetExchangeTimes(no) + num > conf.Cond) return "Theme_MarketDraw_CountLimit";
			return role.CheckCostX(1002, num * conf.QueryInt("Diamond"));
		}

		/// <summary>
		/// The puzzle has 25 progress slots. Once TotalBonused(25) reaches 25 the puzzle is done,
		/// and otherwise each attempt needs 100 of the config item.
		/// </summary>
		public static string CheckRallyPuzzle(this ThemeComponent self, Role role, Theme theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			int maxProg = 25;
			if (theme.TotalBonused(maxProg) >= maxProg) return "Activity_AllBonused";
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), 100);
		}

		public static string CheckRallyDrawFavor(this ThemeComponent self, Role role, Theme theme, int target)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			// The favor target must exist in RallyShapeConfigCategory for this theme's ID.
			if (RallyShapeConfigCategory.Instance.GetConfig(theme.ID, target) == null) return "Rally_Draw_Empty";
			return null;
		}

		public static string CheckRallyDraw(this ThemeComponent self, Role role, Theme theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (num <= 0) return string.Empty;
			// ProgValue3 must be positive before any draw is allowed.
			if (theme.ProgValue3 <= 0) return "Rally_Draw_Empty";
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), num);
		}

		/// <summary>
		/// A bet picks an entry from 1 to 8 for a round from 1 to 30. It is refused with
		/// string.Empty once the timer has reached or passed the state for that round.
		/// </summary>
		public static string CheckRallyRushBet(this ThemeComponent self, Role role, RallyRush theme, ChainTimer timer, int round, int no)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (round <= 0 || round > 30) return "Rally_Rush_Timeout";
			if (no <= 0 || no > 8) return string.Empty;
			if (timer.IsGreaterOrEqual(RallyRushState.GetRoundState(round))) return string.Empty;
			int act = theme.GetBetting(round);
			// Repeating the same bet for the round passes before the coin check, so it needs no
			// bet coin.
			if (act == no) return null;
			if (act > 0) return "Rally_Rush_Bet_Limit";
			if (!theme.HasBetCoin()) return "Rally_Rush_Coin_NotEnough";
			return null;
		}

		/// <summary>
		/// Checks a batch of round picks. The picks are packed from four ints and read at positions
		/// 1 to 30, and each must be from 0 to 8.
		/// </summary>
		public static string CheckRallyRushEasy(this ThemeComponent self, Role role, RallyRush theme, ChainTimer timer, int[] votes)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (votes == null || votes.Length != 4) return string.Empty;
			FragmentArray32 fragArr = new FragmentArray32(votes, 4);
			// value is the number of nonzero picks. It may not exceed DailyTimes plus the total
			// bet coin.
			int value = fragArr.GetNonZeroCount();
			int max = theme.DailyTimes + theme.GetTotalBetCoin();
			if (value > max) return "Rally_Rush_Coin_NotEnough";
			// The current round comes from the timer state; at round 30 or later there is nothing
			// left to bet on.
			int round = RallyRushState.GetRound(timer.State);
			if (round >= 30) return "Rally_Rush_AllDone";
			int count = 0;
			for (int i = 1; i <= 30; ++i)
			{
				int no = fragArr.Get(i);
				if (no < 0 || no > 8) return string.Empty;
				if (no > 0) count++;
				// Rounds up to the current one must match the bets already recorded. For example,
				// at round 2 with value 3, positions 1 and 2 must equal GetBetting(1) and
				// GetBetting(2), and later positions are range-checked only until 3 nonzero picks
				// have been counted.
				if (i <= round)
				{
					if (theme.GetBetting(i) != no) return "Rally_Rush_Expired";
				}
				else
				{
					if (count >= value) break;
				}
			}
			return null;
		}

		public static string CheckValentineDraw(this ThemeComponent self, Role role, Theme theme, int num)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (num <= 0)
				return string.Empty;
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), num);
		}

		public static string CheckValentineQuestionStart(this ThemeComponent self, Role role, ValentineQuestion theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			// The question must start at least 1800 time units before the step's end time. For
			// example, with an end time of 10000 and Now at 8300, remainTime is -100, so the start
			// is refused.
			long remainTime = theme.GetConfig().GetStepEndTime(theme) - DateMgr.Game.Now - 1800L;
			if (remainTime <= 0) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		/// <summary>
		/// A question that is already finished cannot be answered again.
		/// </summary>
		public static string CheckValentineQuestionVerify(this ThemeComponent self, Role role, ValentineQuestion theme, int index)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.IsQuestionFinish(index)) return string.Empty;
			return null;
		}

		public static string CheckValentineQuestionBalance(this ThemeComponent self, Role role, ValentineQuestion theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (theme.IsBalanced) return string.Empty;
			return null;
		}

		/// <summary>
		/// This buy uses a cap of 10 and 50 diamonds per purchase, and going over the cap returns
		/// string.Empty.
		/// </summary>
		public static string CheckValentineQuestionBuy(this ThemeComponent self, Role role, ValentineQuestion theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return string.Empty;
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// A count of 0 or less is reported as lacking the item. Only counts from 1 to 10 reach the
		/// cost check.
		/// </summary>
		public static string CheckYummyDraw(this ThemeComponent self, Role role, Theme theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0)
				return "NotEnough_Item";
			if (times < 1 || times > 10)
				return string.Empty;
			var conf = theme.GetConfig();
			return role.CheckCostX(conf.GetItem(), times);
		}

		public static string CheckYummyFlappyBuy(this ThemeComponent self, Role role, YummyFlappy theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		public static string CheckYummyFlappyStart(this ThemeComponent self, Role role, YummyFlappy theme)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime()) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		public static string CheckYummySynthesisBuy(this ThemeComponent self, Role role, YummySynthesis theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// Level 2 needs Step of at least 2, and level 3 needs Step of at least 4; other levels
		/// skip the step check. Passing the join deadline returns Activity_Over here and not
		/// Activity_OutTime.
		/// </summary>
		public static string CheckYummySynthesisStart(this ThemeComponent self, Role role, YummySynthesis theme, int level)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_Over";
			if ((level == 2 || level == 3) && theme.Step < (level - 1) * 2) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		public static string CheckBubbleDragonBuy(this ThemeComponent self, Role role, BubbleDragon theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// Applies the same level gate as CheckYummySynthesisStart: Step of at least (level - 1) *
		/// 2 for levels 2 and 3.
		/// </summary>
		public static string CheckBubbleDragonStart(this ThemeComponent self, Role role, BubbleDragon theme, int level)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_Over";
			if ((level == 2 || level == 3) && theme.Step < (level - 1) * 2) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		public static string CheckJumpMapGameBuy(this ThemeComponent self, Role role, ThemeJumpMapGame theme, int times)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (times <= 0) return string.Empty;
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_OutTime";
			if (theme.BuyTimes + times > 10)
				return "Activity_NoBuyTimes";
			int diamond = times * 50;
			if (!role.CheckDiamond(diamond))
				return "NotEnough_Diamond";
			return null;
		}

		/// <summary>
		/// Applies the same deadline, level gate and join-count rules as the other mini-game
		/// starts.
		/// </summary>
		public static string CheckJumpMapGameStart(this ThemeComponent self, Role role, ThemeJumpMapGame theme, int level)
		{
			if (theme == null || theme.IsExpired()) return "Activity_Over";
			if (DateMgr.Game.Now >= theme.GetJoinLimitTime())
				return "Activity_Over";
			if ((level == 2 || level == 3) && theme.Step < (level - 1) * 2) return "Activity_OutTime";
			if (theme.JoinTimes >= theme.GetMaxTimes()) return "Activity_NoTimes";
			return null;
		}

		/// <summary>
		/// Each module is keyed in Modules by its Name. Load(false) then runs the first build of
		/// constructors, the Creator and the handlers.
		/// </summary>
		public static void Awake(this ThemeComponent self)
		{
			// 实例化模块 (the game side's IThemeModule kinds, as the zone's component makes its own)
			foreach (var type in ThemeModule.GetTypes(typeof(IThemeModule)))
			{
				var module = Activator.CreateInstance(type) as ThemeModule;
				self.Modules.Add(module.Name, module);
			}
			self.Load(false);
		}

		/// <summary>
		/// Finds the theme entity types, sets the creator the role's theme container builds its
		/// themes with, then rebuilds the handlers from ThemesConfig.
		/// </summary>
		public static void Load(this ThemeComponent self, bool reload = false)
		{
			// Constructors must be filled before any theme is built, because Construct reads them.
			self.LoadConstructors();
			// The delegate captures self, so themes built through the container use this
			// component's current Constructors table.
			self.Creator = (container, index, entityDB) => self.Construct(container, index, entityDB);
			self.LoadHandlers(reload);
		}

		/// <summary>
		/// Rebuilt from scratch on every Load. Each Theme subclass is keyed by its simple type
		/// Name, which must match the entity type named in ThemesConfig.
		/// </summary>
		private static void LoadConstructors(this ThemeComponent self)
		{
			self.Constructors.Clear();
			// Only a public constructor taking (DContainer, string, DData), in that order, is
			// looked up.
			Type[] constructorType = { typeof(DContainer), typeof(string), typeof(DData) };
			foreach (var type in Game.EventSystem.GetSubclass(typeof(Theme)))
			{
				self.Constructors.Add(type.Name, type.GetConstructor(constructorType));
			}
		}

		public static Theme Construct(this ThemeComponent self, ThemeContainer container, string index, DData entityDB)
		{
			// index must be integer text, since int.Parse throws otherwise. A missing config row,
			// or a null entity type, falls back to "ThemeCommon".
			var entityType = ThemesConfigCategory.Instance.Get(int.Parse(index))?.GetEntityType() ?? "ThemeCommon";
			ConstructorInfo constructorInfo;
			// An entity type with no registered constructor is logged and gives a null theme.
			if (!self.Constructors.TryGetValue(entityType, out constructorInfo))
			{
				Log.Error("Can't find the Theme type of " + entityType);
				return null;
			}
			return constructorInfo.Invoke(new object[] { container, index, entityDB }) as Theme;
		}

		/// <summary>
		/// Validates a real-money charge. A theme that is missing or closed is expired, and a theme
		/// that is not IShopPurchasable is refused. With no 0 on an upgradable theme, the upgrade
		/// path is checked; otherwise entry no is checked.
		/// </summary>
		public static string CheckCharge(this ThemeComponent self, Role role, int themeId, int no, string giftType = null, string product = null)
		{
			var theme = role.GetTheme(themeId);
			if (theme == null || !theme.IsOpening())
				return "Activity_Expired";
			if (!(theme is IShopPurchasable)) return string.Empty;
			if (no == 0 && theme.CanUpgrade())
			{
				// When a product is given, it must be the theme's ChargeItem from ThemesConfig.
				if (product != null && product != ThemesConfigCategory.Instance.Get(themeId).ChargeItem)
					return string.Empty;
				if (theme.IsVip)
					return theme.GetRepeatChargeError();
				if (theme.IsBuyVip)
					return "Activity_RepeatMail";
				if (theme is ThemeDailyGift)
				{
					// A free first entry is skipped. The upgrade is refused if any remaining entry
					// is already sold out.
					int first = theme.GetFirstConfig().IsFree() ? 1 : 0;
					var values = theme.GetCategory().GetValues();
					for (int i = first; i < values.Length; ++i)
					{
						if (theme.IsSellout(values[i].No))
							return "Activity_SalesSingle";
					}
				}
				else if (theme is ThemeBlindBox)
				{
					// A blind box cannot be upgraded once ProgValue has reached the highest No in
					// its category.
					if (theme.ProgValue >= theme.GetCategory().GetMaxNo(0))
						return "Activity_LackDrawTimes";
				}
				return null;
			}
			if (theme.IsBuyVip)
				return "Activity_RepeatMail";
			if (theme is ThemeCustomGift customTheme && !customTheme.CheckFillCustom(no))
				return "GiftPack_LackCustom";
			if (theme is ThemeWelcomeBackBase welcomeBackTheme && !welcomeBackTheme.IsInStartupState())
				return "Activity_Expired";
			// A product must match the entry's Product or Product2. A match on Product2 alone also
			// needs the entry to be on sale.
			if (product != null)
			{
				var conf = theme.GetConfig(no);
				if (!conf.IsUnlock(role, theme))
					return string.Empty;
				if (conf.Product != product && conf.Product2 != product)
					return string.Empty;
				if (conf.Product != product && !conf.IsInSale())
					return "Activity_Expired";
			}
			if (theme.IsSelloutWithBonus(no))
				return "Activity_Sellout";

			return null;
		}

		/// <summary>
		/// Validates a diamond purchase of num units of entry no. The checks run in order: sellout,
		/// shop limit, custom fill, charge or lock, price, and finally bonus capacity through
		/// CheckBonus.
		/// </summary>
		public static string CheckBuy(this ThemeComponent self, Role role, int themeId, int no, int num)
		{
			var theme = role.GetTheme(themeId);
			if (theme == null || !theme.IsOpening())
				return "Activity_Expired";
			if (!(theme is IShopPurchasable)) return string.Empty;
			if (num <= 0) return string.Empty;
			if (theme.IsSellout(no)) return "Activity_Sellout";
			// The limit is checked only when num is above 1; a single unit relies on IsSellout.
			// For example, 3 bought, a limit of 5 and num 3 gives 6, which is refused.
			if (num > 1 && theme.ProgFragValue.Get(theme, no) + num > theme.GetShopLimit(no))
				return "Activity_ShopLimit";
			if (theme is ThemeCustomGift giftTheme && !giftTheme.CheckFillCustom(no))
				return "GiftPack_LackCustom";
			var conf = theme.GetConfig(no);
			// Entries flagged IsCharge are refused here.
			if (conf.IsCharge || !conf.IsUnlock(role, theme))
				return string.Empty;
			// The total price is Price times num; for example, a price of 30 with num 4 needs 120
			// diamonds.
			if (!role.CheckDiamond(conf.Price * num))
				return "NotEnough_Diamond";
			return role.CheckBonus(conf.GetFinalBonusInfos());
		}

		/// <summary>
		/// Validates an item-for-item exchange in an IShopExchangeable theme. The limit checks run
		/// first, then each cost item, then bonus capacity.
		/// </summary>
		public static string CheckShop(this ThemeComponent self, Role role, int themeId, int no, int num = 1, bool prompt = false)
		{
			var theme = role.GetTheme(themeId);
			if (theme == null || !theme.IsOpening())
				return "Activity_Expired";
			if (!(theme is IShopExchangeable)) return string.Empty;
			var conf = theme.GetConfig(no);
			if (num <= 0 || !conf.IsUnlock(role, theme))
				return string.Empty;
			int times = theme.GetShopLimit(no);
			// A limit of -1 means unlimited. For example, with a limit of 5, a quantity of 5 is
			// reported as shop-out, while a quantity of 4 with num 2 goes over the limit.
			if (times != -1)
			{
				int quanlity = theme.GetQuantity(no);
				if (quanlity >= times)
					return "Activity_Shopout";
				if (quanlity + num > times)
					return "Activity_ShopLimit";
			}
			// A theme-specific limit can still refuse here; any non-null message stops the check.
			string errMsg = theme.CheckShopLimitExt(no);
			if (errMsg != null) return errMsg;
			var itemIds = conf.CostItems;
			var itemNums = conf.CostNums;
			// CostItems and CostNums are read in parallel, so CostNums must be at least as long as
			// CostItems. Each amount is scaled by num, and the first item that fails decides the
			// result.
			for (int i = 0; i < itemIds.Length; ++i)
			{
				errMsg = role.CheckCostX(itemIds[i], itemNums[i] * num);
				if (errMsg != null) return errMsg;
			}
			return role.CheckBonus(conf.GetFinalBonusInfos());
		}
	}
}
