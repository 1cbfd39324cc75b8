/*
 * Validation adapters for the theme component's player actions. Each [ObjectSystem] class binds
 * ThemeComponent plus a fixed argument list to one extension method of ThemeComponentSystem and
 * returns that method's result unchanged. The string-returning ones pass through a verdict: null
 * lets the action proceed, and any string rejects it, usually as a named key.
 * ThemeComponentGetDoDgeUnitDataSystem differs: it returns a float array of hero data, or null. No
 * class keeps state, so the order of calls does not matter.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class ThemeComponentCheckCarnivalCardStartSystem : StringMethodSystem<ThemeComponent, Role, CarnivalCard, int>
	{
		/// <summary>
		/// level goes through unchanged. The callee accepts only the theme's next level, and adds a
		/// join-time and join-count limit when the level is 3.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, CarnivalCard theme, int level)
		{
			return self.CheckCarnivalCardStart(role, theme, level);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckCarnivalCardVerifySystem : StringMethodSystem<ThemeComponent, Role, CarnivalCard, int, int>
	{
		/// <summary>
		/// lhs and rhs are two card indices. The callee rejects either one if it lies outside
		/// 0..CarnivalCardLevelNum[theme.Level] inclusive or is already finished.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, CarnivalCard theme, int lhs, int rhs)
		{
			return self.CheckCarnivalCardVerify(role, theme, lhs, rhs);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckCarnivalCardBalanceSystem : StringMethodSystem<ThemeComponent, Role, CarnivalCard>
	{
		/// <summary>
		/// The callee rejects the request with an empty string once the card game reports
		/// IsBalanced.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, CarnivalCard theme)
		{
			return self.CheckCarnivalCardBalance(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckCarnivalCardBuySystem : StringMethodSystem<ThemeComponent, Role, CarnivalCard, int>
	{
		/// <summary>
		/// times is the number of purchases requested. The callee caps total purchases at 10 and
		/// charges 50 diamonds each, so times 3 needs 150 diamonds.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, CarnivalCard theme, int times)
		{
			return self.CheckCarnivalCardBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckCarnivalDungeonStartSystem : StringMethodSystem<ThemeComponent, Role, CarnivalDungeon, int>
	{
		/// <summary>
		/// level is compared with the chapter progress in ProgValue2. A lower level counts as a
		/// replay and is allowed only when that chapter's config sets Repeat.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, CarnivalDungeon theme, int level)
		{
			return self.CheckCarnivalDungeonStart(role, theme, level);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckHalloweenDrawSystem : StringMethodSystem<ThemeComponent, Role, HalloweenDraw, int>
	{
		/// <summary>
		/// num is the draw count. The callee rejects num of zero or less, then runs an item cost
		/// check for num of the theme's configured item.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, HalloweenDraw theme, int num)
		{
			return self.CheckHalloweenDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckBossRelayBuySystem : StringMethodSystem<ThemeComponent, Role, BossRelayBattle, int>
	{
		/// <summary>
		/// Boss relay purchases are capped at 3 in total and cost 200 diamonds each. With BuyTimes
		/// 2, times 2 gives 4, which is over the cap.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, BossRelayBattle theme, int times)
		{
			return self.CheckBossRelayBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckBossRelayBattleSystem : StringMethodSystem<ThemeComponent, Role, BossRelayBattle>
	{
		/// <summary>
		/// Passes only when JoinTimes is still below GetMaxTimes.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, BossRelayBattle theme)
		{
			return self.CheckBossRelayBattle(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckLuckyCodeExchangeSystem : StringMethodSystem<ThemeComponent, Role, ThemeLuckyCode, int>
	{
		/// <summary>
		/// index selects a lucky-code task. The callee checks the bonus, the task config, the join
		/// limit and task completion, in that order.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, ThemeLuckyCode theme, int index)
		{
			return self.CheckLuckyCodeExchange(role, theme, index);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckIceSnowWishSystem : StringMethodSystem<ThemeComponent, Role, IceSnowWish, int>
	{
		/// <summary>
		/// id is a wish bonus entry. The callee checks the charge lock, the config's HasLock flag
		/// and the free selection slots.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, IceSnowWish theme, int id)
		{
			return self.CheckIceSnowWish(role, theme, id);
		}
	}
	[ObjectSystem]
	public class ThemeComponentGetDoDgeUnitDataSystem : MethodSystem<ThemeComponent, int, float[]>
	{
		/// <summary>
		/// Returns data rather than an error key. A unit id found at position 0, 1 or 2 of
		/// CommonConfig.DodgeBallHero maps to DodgeBallHero1, 2 or 3; anything else gives null.
		/// </summary>
		protected override float[] Run(ThemeComponent self, int unitId)
		{
			return self.GetDoDgeUnitData(unitId);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckDodgeBallBuySystem : StringMethodSystem<ThemeComponent, Role, DodgeBall, int>
	{
		protected override string Run(ThemeComponent self, Role role, DodgeBall theme, int times)
		{
			return self.CheckDodgeBallBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckDodgeBallStartSystem : StringMethodSystem<ThemeComponent, Role, DodgeBall, int>
	{
		/// <summary>
		/// no is a hero slot index and must lie in 0..DodgeBallHero.Length-1. Otherwise the callee
		/// returns a selection error.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, DodgeBall theme, int no)
		{
			return self.CheckDodgeBallStart(role, theme, no);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckIceSnowDrawSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		/// <summary>
		/// Typed as the base Theme, so any theme with a config item can use it. The callee checks
		/// only num and the item cost.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme, int num)
		{
			return self.CheckIceSnowDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckIceSnowHouseTaskRefreshSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		/// <summary>
		/// Refreshing a task is refused once the task is finished or its bonus has been taken.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme, int taskId)
		{
			return self.CheckIceSnowHouseTaskRefresh(role, theme, taskId);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckIceSnowHouseReceiveSystem : StringMethodSystem<ThemeComponent, Role, IceSnowHouse>
	{
		/// <summary>
		/// Receiving needs progress above zero or a stored Diamond of at least 20000, and in either
		/// case a positive Diamond.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, IceSnowHouse theme)
		{
			return self.CheckIceSnowHouseReceive(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckSpringOutingDrawSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		protected override string Run(ThemeComponent self, Role role, Theme theme, int num)
		{
			return self.CheckSpringOutingDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckSpringOutingWishSystem : StringMethodSystem<ThemeComponent, Role, SpringOutingWish, int>
	{
		/// <summary>
		/// Same shape as the ice-snow wish check, but HasLock is read only from
		/// SpringOutingWishConfig.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, SpringOutingWish theme, int id)
		{
			return self.CheckSpringOutingWish(role, theme, id);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckPaperKiteBuySystem : StringMethodSystem<ThemeComponent, Role, PaperKite, int>
	{
		protected override string Run(ThemeComponent self, Role role, PaperKite theme, int times)
		{
			return self.CheckPaperKiteBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckPaperKiteStartSystem : StringMethodSystem<ThemeComponent, Role, PaperKite>
	{
		/// <summary>
		/// Start is refused after the join limit time or once JoinTimes reaches GetMaxTimes.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, PaperKite theme)
		{
			return self.CheckPaperKiteStart(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckMarketDrawSystem : StringMethodSystem<ThemeComponent, Role, MarketDraw, int>
	{
		protected override string Run(ThemeComponent self, Role role, MarketDraw theme, int num)
		{
			return self.CheckMarketDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckMarketChangeSystem : StringMethodSystem<ThemeComponent, Role, MarketDraw, int>
	{
		/// <summary>
		/// item is an item id. The callee only checks that the role can pay one of it.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, MarketDraw theme, int item)
		{
			return self.CheckMarketChange(role, theme, item);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckMarketExchangeSystem : StringMethodSystem<ThemeComponent, Role, MarketDraw, int, int>
	{
		/// <summary>
		/// no selects an exchange config and num the quantity. Cost is item 1002 at num times the
		/// config's Diamond value.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, MarketDraw theme, int no, int num)
		{
			return self.CheckMarketExchange(role, theme, no, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckRallyPuzzleSystem : StringMethodSystem<ThemeComponent, Role, Theme>
	{
		/// <summary>
		/// Refused once 25 puzzle bonuses are taken. Otherwise it needs 100 of the theme's config
		/// item.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme)
		{
			return self.CheckRallyPuzzle(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckRallyDrawFavorSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		/// <summary>
		/// target must name an existing RallyShapeConfig entry for this theme's ID.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme, int target)
		{
			return self.CheckRallyDrawFavor(role, theme, target);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckRallyDrawSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		/// <summary>
		/// Besides num, the callee needs ProgValue3 above zero before it checks the item cost.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme, int num)
		{
			return self.CheckRallyDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckRallyRushBetSystem : StringMethodSystem<ThemeComponent, Role, RallyRush, ChainTimer, int, int>
	{
		/// <summary>
		/// The ChainTimer supplies the live round state. round must lie in 1..30 and no in 1..8,
		/// and the round must not have closed on the timer.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, RallyRush theme, ChainTimer timer, int round, int no)
		{
			return self.CheckRallyRushBet(role, theme, timer, round, no);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckRallyRushEasySystem : StringMethodSystem<ThemeComponent, Role, RallyRush, ChainTimer, int[]>
	{
		/// <summary>
		/// votes must hold exactly 4 ints. The callee reads them through FragmentArray32 as
		/// per-round bet numbers for rounds 1 to 30.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, RallyRush theme, ChainTimer timer, int[] votes)
		{
			return self.CheckRallyRushEasy(role, theme, timer, votes);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckValentineDrawSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		protected override string Run(ThemeComponent self, Role role, Theme theme, int num)
		{
			return self.CheckValentineDraw(role, theme, num);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckValentineQuestionStartSystem : StringMethodSystem<ThemeComponent, Role, ValentineQuestion>
	{
		protected override string Run(ThemeComponent self, Role role, ValentineQuestion theme)
		{
			return self.CheckValentineQuestionStart(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckValentineQuestionVerifySystem : StringMethodSystem<ThemeComponent, Role, ValentineQuestion, int>
	{
		protected override string Run(ThemeComponent self, Role role, ValentineQuestion theme, int index)
		{
			return self.CheckValentineQuestionVerify(role, theme, index);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckValentineQuestionBalanceSystem : StringMethodSystem<ThemeComponent, Role, ValentineQuestion>
	{
		/// <summary>
		/// The callee rejects with an empty string once the question set reports IsBalanced.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, ValentineQuestion theme)
		{
			return self.CheckValentineQuestionBalance(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckValentineQuestionBuySystem : StringMethodSystem<ThemeComponent, Role, ValentineQuestion, int>
	{
		protected override string Run(ThemeComponent self, Role role, ValentineQuestion theme, int times)
		{
			return self.CheckValentineQuestionBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckYummyDrawSystem : StringMethodSystem<ThemeComponent, Role, Theme, int>
	{
		/// <summary>
		/// times must lie in 1..10. Zero or less is reported as NotEnough_Item rather than as a bad
		/// count.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, Theme theme, int times)
		{
			return self.CheckYummyDraw(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckYummyFlappyBuySystem : StringMethodSystem<ThemeComponent, Role, YummyFlappy, int>
	{
		protected override string Run(ThemeComponent self, Role role, YummyFlappy theme, int times)
		{
			return self.CheckYummyFlappyBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckYummyFlappyStartSystem : StringMethodSystem<ThemeComponent, Role, YummyFlappy>
	{
		/// <summary>
		/// Start is refused after the join limit time or once JoinTimes reaches GetMaxTimes.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, YummyFlappy theme)
		{
			return self.CheckYummyFlappyStart(role, theme);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckYummySynthesisBuySystem : StringMethodSystem<ThemeComponent, Role, YummySynthesis, int>
	{
		protected override string Run(ThemeComponent self, Role role, YummySynthesis theme, int times)
		{
			return self.CheckYummySynthesisBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckYummySynthesisStartSystem : StringMethodSystem<ThemeComponent, Role, YummySynthesis, int>
	{
		/// <summary>
		/// For level 2 the callee needs theme.Step of at least 2, and for level 3 at least 4. Other
		/// levels skip this step check.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, YummySynthesis theme, int level)
		{
			return self.CheckYummySynthesisStart(role, theme, level);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckBubbleDragonBuySystem : StringMethodSystem<ThemeComponent, Role, BubbleDragon, int>
	{
		protected override string Run(ThemeComponent self, Role role, BubbleDragon theme, int times)
		{
			return self.CheckBubbleDragonBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckBubbleDragonStartSystem : StringMethodSystem<ThemeComponent, Role, BubbleDragon, int>
	{
		/// <summary>
		/// Same level and step rule as the yummy synthesis start: level 3 needs Step 4 or more.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, BubbleDragon theme, int level)
		{
			return self.CheckBubbleDragonStart(role, theme, level);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckJumpMapGameBuySystem : StringMethodSystem<ThemeComponent, Role, ThemeJumpMapGame, int>
	{
		protected override string Run(ThemeComponent self, Role role, ThemeJumpMapGame theme, int times)
		{
			return self.CheckJumpMapGameBuy(role, theme, times);
		}
	}
	[ObjectSystem]
	public class ThemeComponentCheckJumpMapGameStartSystem : StringMethodSystem<ThemeComponent, Role, ThemeJumpMapGame, int>
	{
		/// <summary>
		/// Same level and step rule again; past the join limit time this returns Activity_Over, not
		/// Activity_OutTime.
		/// </summary>
		protected override string Run(ThemeComponent self, Role role, ThemeJumpMapGame theme, int level)
		{
			return self.CheckJumpMapGameStart(role, theme, level);
		}
	}
}
