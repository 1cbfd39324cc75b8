/*
 * Serves the carnival activity requests (draw, card matching, dungeon), pays cross-server rank
 * rewards, runs the component's lifecycle and handler registry, and applies charge, consume and
 * refund receipts to a role's themes. Each CMD_ method reads its arguments from a DData and runs a
 * Check validator, whose non-null result is returned as an error. It then changes the theme and
 * replies, often with role.ExportBonus(). Init must run first: it restores modules, builds the
 * handlers and starts the periodic scan. OnEnterWorld depends on Opening, which RefreshState keeps
 * filled.
 */
using ETModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace ETHotfix
{
	public static partial class ThemeComponentSystem
	{
		#region 活动
		/// <summary>
		/// Validates, then draws num times. DoDraw also receives the shared extra-item list and 0.
		/// A false result becomes a generic "Data_Error"; on success the reply is the role's
		/// exported bonus.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_DRAW(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalDraw>(role);
			var num = args.QueryInt("num");

			var rsp = CheckCarnivalDraw(self, role, theme, num);
			if (rsp != null)
            {
				return rsp.CommonError();
            }

			var re = await DoDraw(self, role, theme, num, CommonConfig.CarnivalDrawExtraItems, 0);
			if (!re)
            {
				return "Data_Error".CommonError();
            }

			return role.ExportBonus();
		}

		/// <summary>
		/// Only level 3 raises JoinTimes. TryBalance(true) runs before Generate, so the theme's
		/// pending balance is attempted before the new level's cards are generated.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_CARD_START(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalCard>(role);
			var level = args.QueryInt("level");

			var rsp = CheckCarnivalCardStart(self, role, theme, level);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			if (level == 3)
            {
				theme.JoinTimes++;
            }

			theme.TryBalance(true);
			theme.Generate(level);

			return ResponseUtil.Success;
		}

		/// <summary>
		/// A 0 for either card, or two cards with different values, resets the streak. A match
		/// finishes both cards, extends the streak and adds score. Afterwards a level-3 game may
		/// continue; otherwise a successful TryBalance(false) ends the round. If neither happens,
		/// the reply is an empty DData.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_CARD_VERIFY(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalCard>(role);
			var lhs = args.QueryInt("lhs");
			var rhs = args.QueryInt("rhs");

			var rsp = CheckCarnivalCardVerify(self, role, theme, lhs, rhs);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			if (lhs == 0 || rhs == 0)
            {
				theme.SerialTimes = 0;
            }
			else
            {
				var lValue = theme.GetCardValue(lhs);
				var rValue = theme.GetCardValue(rhs);

				if (lValue != rValue)
                {
					theme.SerialTimes = 0;
                }
				else
                {
					theme.SetCardFinish(lhs);
					theme.SetCardFinish(rhs);

					theme.SerialTimes++;

					// MaxSerialTimes keeps the best streak reached. It is raised as soon as the
					// current streak passes it.
					if (theme.SerialTimes > theme.MaxSerialTimes)
                    {
						theme.MaxSerialTimes = theme.SerialTimes;
                    }

					// The pool config is keyed by the matched card value. Timing cards add 5
					// through TryAddTime; every other card counts toward the daily and total tally
					// for its type.
					var config = CarnivalCardPoolConfigCategory.Instance.Get(lValue);
					if (config.IsTiming)
                    {
						theme.TryAddTime(5);
                    }
					else
                    {
						theme.AddDailyCardNum(config.Type, 1);
						theme.AddTotalCardNum(config.Type, 1);
					}

					// The streak index is clamped to the table's last slot. Example: with a
					// 4-entry table and SerialTimes 6, the index is min(6, 3) = 3, so score =
					// config.Score + table[3]. The first match (streak 1) uses table[1].
					var score_plus = Math.Min(theme.SerialTimes, CommonConfig.CarnivalCardScorePlus.Length - 1);
					var score = config.Score + CommonConfig.CarnivalCardScorePlus[score_plus];

					// The same score goes to the current, daily and total counters.
					theme.Score += score;
					theme.DailyScore += score;
					theme.TotalScore += score;
				}
			}

			// Level is captured before any balancing, so the reply reports the level the round was
			// played at.
			var level = theme.Level;
			var data = new DData();

			// TryContinue is tried first, and only for level 3. The round is balanced only when
			// continuing does not apply, so a continuing game replies continue=true with no bonus.
			if (theme.Level == 3 && theme.TryContinue())
            {
				data.Set("continue", true);
            }
			else if (theme.TryBalance(false))
            {
				data.Set("level", level);
				data.Set("finish", true);
				data.Set("bonus", role.ExportBonus());
			}

			return data;
		}

		/// <summary>
		/// Forces settlement with TryBalance(true). The reply stays empty when balancing reports
		/// nothing; otherwise it carries the pre-balance level, finish and exported bonus.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_CARD_BALANCE(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalCard>(role);

			var rsp = CheckCarnivalCardBalance(self, role, theme);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			var level = theme.Level;
			var data = new DData();

			if (theme.TryBalance(true))
			{
				data.Set("level", level);
				data.Set("finish", true);
				data.Set("bonus", role.ExportBonus());
			}

			return data;
		}

		/// <summary>
		/// Each bought time costs 50 diamonds, so num 3 spends 150. The diamonds are taken, with
		/// the theme config's name passed along, before BuyTimes grows by num.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_CARD_BUY_TIMES(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalCard>(role);
			var num = args.QueryInt("num");

			var rsp = CheckCarnivalCardBuy(self, role, theme, num);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			var themeConfig = theme.GetConfig();
			var useDiamond = num * 50;

			role.UseDiamond(useDiamond, themeConfig.Name);

			theme.BuyTimes += num;

			return ResponseUtil.Success;
		}

		/// <summary>
		/// Stores the theme id in Player.Other under "CarnivalDungeon", so the balance request,
		/// which carries no theme id, can find it. No 9 registers the boss battle type; any other
		/// number registers the normal one. A fresh seed from IdGenerater is registered with the
		/// battle and returned.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_DUNGEON_BATTLE(this ThemeComponent self, Role role, DData args)
		{
			var theme = args.QueryInt("id").GetTheme<CarnivalDungeon>(role);
			var no = args.QueryInt("no");

			var rsp = CheckCarnivalDungeonStart(self, role, theme, no);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			var seed = IdGenerater.GenerateId();

			if (no == 9)
            {
				role.Player.Other.SetInt("CarnivalDungeon", theme.ID);
				role.Player.AddBattle(BattleType.CarnivalDungeonBoss, seed, TeamType.Const);
			}
			else
            {
				role.Player.Other.SetInt("CarnivalDungeon", theme.ID);
				role.Player.AddBattle(BattleType.CarnivalDungeon, seed, TeamType.Const);
			}

			return new DData("seed", seed);
		}

		/// <summary>
		/// Skip-battle variant. Besides the unlock and start checks, the client's "seed" must equal
		/// the one stored for the battle type. For the boss (no 9), "degree" must also equal
		/// ProgValue. A non-null result from StartJumpBattle is returned as is; otherwise the
		/// response object passed into it is returned.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_DUNGEON_JUMP(this ThemeComponent self, Role role, DData args)
		{
			if (!role.IsUnlock(FuncOpenType.Carnival))
			{
				return "Data_Error".CommonError();
			}

			var theme = args.QueryInt("id").GetTheme<CarnivalDungeon>(role);
			var no = args.QueryInt("no");

			var rsp = CheckCarnivalDungeonStart(self, role, theme, no);
			if (rsp != null)
			{
				return rsp.CommonError();
			}

			var player = role.Player;
			var battleType = BattleType.CarnivalDungeon;

			if (no == 9)
            {
				battleType = BattleType.CarnivalDungeonBoss;

				if (theme.ProgValue != args.QueryInt("degree"))
                {
					return "Battle_NotMatch".CommonError();
				}
			}

			if (args.QueryLong("seed") != player.GetBattleSeed(battleType))
            {
				return "Battle_NotMatch".CommonError();
			}

			var response = new DData();
			var ret = await BattleHelper.StartJumpBattle(battleType, player, args, response);
			if (ret != null)
            {
				return ret;
            }

			return response;
		}

		/// <summary>
		/// A loss, or a theme the role no longer holds, only removes the battle and echoes isWin. A
		/// win needs the theme id stored by the battle request and a floor equal to ProgValue2. The
		/// early error returns go through player.CommonError with the battle type instead of
		/// reaching RemoveBattle.
		/// </summary>
		public static async ETTask<DData> CMD_CARNIVAL_DUNGEON_BALANCE(this ThemeComponent self, Role role, DData args)
		{
			var no = args.QueryInt("no");
			var isWin = args.QueryBoolean("isWin");
			var result = new DData("isWin", isWin);
			var battleType = no == 9 ? BattleType.CarnivalDungeonBoss : BattleType.CarnivalDungeon;
			var player = role.Player;

			if (isWin)
			{
				var themeId = role.Player.Other.QueryInt("CarnivalDungeon");

				if (themeId <= 0)
                {
					return player.CommonError(battleType, "Battle_NotMatch");
				}

				var themeConfig = ThemesConfigCategory.Instance.Get(themeId);
				var theme = role.GetTheme<CarnivalDungeon>(themeId);

				if (theme != null)
				{
					if (theme.ProgValue2 != no)
                    {
						return player.CommonError(battleType, "Activity_Refreshed");
					}

					// A jump battle uses the stored battle record. Otherwise, or when none is
					// stored, QueryBattleAuto re-checks the fight, and a record that exists but is
					// not successful aborts. A null record is allowed; the code then falls back to
					// client-sent values.
					DData battleResult = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;

					if (battleResult == null)
					{
						battleResult = await BattleHelper.QueryBattleAuto(battleType, player, args);

						if (battleResult != null && !battleResult.IsSuccess())
						{
							return player.CommonError(battleType, battleResult);
						}
					}

					if (battleType == BattleType.CarnivalDungeonBoss)
					{
						// Damage prefers the verified "checkDamage" and uses the client's "damage"
						// only without a record. Each tier of the ProgValue group pays once.
						// Example: with tiers 1000 and 5000, damage 3000 pays and marks the first;
						// a later 6000 pays only the second.
						var damage = (battleResult?.QueryLong("checkDamage") ?? args.QueryLong("damage"));
						var cfgs = (theme.GetCategory() as CarnivalDungeonConfigCategory).GetGroup(theme.ProgValue).Configs;

						foreach (var cfg in cfgs)
						{
							if (!theme.IsBonused(cfg.Id) && damage >= cfg.Damage)
							{
								player.GiveBonus(cfg.GetBonusInfos(), themeConfig.Name);
								theme.SetBonused(cfg.Id);
							}
						}

						if (damage > theme.MaxDamage)
						{
							theme.MaxDamage = damage;
						}
					}
					else
					{
						// Normal floors cross-check the record's "iswin" against the client's
						// flag. They then pay the group's level bonus and advance ProgValue2, the
						// floor the next balance must match.
						if (battleResult != null && battleResult.QueryBoolean("iswin") != isWin)
                        {
							return player.CommonError(battleType, "Battle_NotMatch");
						}

						var group = theme.GetGroup();
						var cfg = themeConfig.GetCategory3<CarnivalDungeonLevelConfigCategory>().GetGroup(group);

						player.GiveBonus(cfg.GetBonusInfos(), themeConfig.Name);
						theme.ProgValue2 += 1;
					}

					result.Add("bonus", role.ExportBonus());
				}
			}

			player.RemoveBattle(battleType);

			return result;
		}
		#endregion

		#region 跨服
		/// <summary>
		/// "date" and "time" become the period's min and max and are passed to DoRankBonus in
		/// (list, max, min) order. A missing list skips the payout but still logs and returns
		/// success. An id without a rank handler returns an error.
		/// </summary>
		public static async ETTask<DData> CMD_CS2G_THEME_RANK_BALANCE(this ThemeComponent self, DData args)
		{
			var id = args.QueryInt("id");
			var handler = self.GetRankHandler(id);
			if (handler == null)
			{
				return ResponseUtil.CommonError("IThemeRankHandler");
			}
			var min = args.QueryLong("date");
			var max = args.QueryLong("time");
			var rankList = args.QueryList<RankRecord>("list", false);

			if (rankList != null)
            {
				handler.DoRankBonus(rankList, max, min);
			}

			Log.Event("跨服活动排行", $"[{DateMgr.Game.GetTimeDesc(min)}-{DateMgr.Game.GetTimeDesc(max)}]{handler.Name}跨服活动排行奖励已发放。");

			return ResponseUtil.Success;
		}
		#endregion

		/// <summary>
		/// Restore runs, then LoadHandlers, then the scanner starts. The periodic saves therefore
		/// begin only after restoration and handler creation.
		/// </summary>
		public static async ETTask Init(this ThemeComponent self)
        {
			await self.Restore();
			self.LoadHandlers();
			// The scan saves the modules and hands the rush's shared progress to the roles, every 5 s
			// (a period no file fixes); nothing started it.
			self.Scanner = Scanner.Delay(5000, 5, self.Scan, nameof(ThemeComponent));
        }

		/// <summary>
		/// Starts SaveAsync(false) on every module through one MultiTask and awaits them together.
		/// The using block disposes the task group afterwards.
		/// </summary>
		public static async ETTask Unload(this ThemeComponent self)
		{
			using (var task = MultiTask.Create())
            {
				foreach (var module in self.Modules.Values)
                {
					task.Add(module.SaveAsync(false));
                }
				await task.Run();
            }
		}

		/// <summary>
		/// Modules restore one at a time, each awaited. The collection and module-config lists are
		/// saved through MongoHelper only after all of them finish.
		/// </summary>
		private static async ETTask Restore(this ThemeComponent self)
		{
			foreach (var module in self.Modules.Values)
			{
				await module.Restore();
			}
			await ETModel.MongoHelper.Save(self.Collections);
			await ETModel.MongoHelper.Save(self.ModuleConfigs);
		}

		/// <summary>
		/// On each tick, every module gets a synchronous Save, then the "ThemeRush" module is
		/// updated if it exists.
		/// </summary>
		private static void Scan(this ThemeComponent self)
        {
			foreach (var module in self.Modules.Values)
            {
				module.Save();
            }
			self.GetModule<ThemeRushModule>("ThemeRush")?.Update();
        }

		/// <summary>
		/// The Conditional attribute removes calls to this method outside DEBUG builds. Where it
		/// runs, it clears every module.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Debug_Clear(this ThemeComponent self)
        {
			foreach (var module in self.Modules.Values)
            {
				module.Clear();
            }
        }

		#region Handlers
		/// <summary>
		/// Adds to the TaskReceivers multicast delegate; registering the same delegate twice makes
		/// it fire twice.
		/// </summary>
		public static void Register(this ThemeComponent self, Action<Role, int, int, int> taskReceiver)
        {
			self.TaskReceivers += taskReceiver;
        }

		/// <summary>
		/// After clearing, every AThemeHandler subclass is mapped by simple type name, and one
		/// handler is created per theme config. "Theme_Common" is used when a config names no type.
		/// Duplicate subclass names make Add throw, and an unmapped name makes the indexer throw
		/// KeyNotFoundException. Each handler enters Handlers before Initialize receives the config
		/// and reload.
		/// </summary>
		private static void LoadHandlers(this ThemeComponent self, bool reload = false)
		{
			self.Clear(false);

			var handlerTypeMap = new Dictionary<string, Type>();

			foreach (var type in Game.EventSystem.GetSubclass(typeof(AThemeHandler)))
			{
				handlerTypeMap.Add(type.Name, type);
			}

			foreach (var config in ThemesConfigCategory.Instance.Values)
			{
				var handlerTypeName = config.GetHandlerType() ?? "Theme_Common";
				var v = Activator.CreateInstance(handlerTypeMap[handlerTypeName]) as AThemeHandler;

				self.Handlers.Add(config.Id, v);

				v.Initialize(config, reload);
			}
		}

		/// <summary>
		/// GM time shift: as for activities, only a backward shift resets the handlers'
		/// schedulers (all handlers are AThemeHandler, see LoadHandlers).
		/// </summary>
		public static void OnShiftTime(this ThemeComponent self, bool backward)
		{
			if (backward)
			{
				foreach (AThemeHandler handler in self.Handlers.Values)
				{
					handler.Reset();
				}
			}
		}

		/// <summary>
		/// Returns null for an id with no handler.
		/// </summary>
		public static IThemeHandler GetHandler(this ThemeComponent self, int id)
		{
			if (self.Handlers.TryGetValue(id, out var handler))
			{
				return handler;
			}

			return null;
		}

		/// <summary>
		/// Returns null both for an unknown id and for a handler that is not a T.
		/// </summary>
		public static T GetHandler<T>(this ThemeComponent self, int id) where T : class
		{
			if (self.Handlers.TryGetValue(id, out var handler))
			{
				return handler as T;
			}

			return null;
		}

		/// <summary>
		/// Returns null when the id has no handler or its handler does not implement
		/// IThemeRankHandler; the rank balance command turns that null into an error.
		/// </summary>
		public static IThemeRankHandler GetRankHandler(this ThemeComponent self, int id)
		{
			if (self.Handlers.TryGetValue(id, out var handler))
			{
				return handler as IThemeRankHandler;
			}

			return null;
		}

		/// <summary>
		/// Looks up the module by string key; the generic overload casts with as, so a wrong type
		/// yields null.
		/// </summary>
		public static ThemeModule GetModule(this ThemeComponent self, string type)
        {
			return self.Modules.GetValue(type);
		}

		public static T GetModule<T>(this ThemeComponent self, string type) where T : ThemeModule
		{
			return self.GetModule(type) as T;
		}

		/// <summary>
		/// Keeps Opening in step with IsOpening. The indexer overwrites an existing entry, and
		/// removing an absent id does nothing.
		/// </summary>
		public static void RefreshState(this ThemeComponent self, IThemeHandler handler)
        {
			if (handler.IsOpening())
            {
				self.Opening[handler.ID] = handler;
            }
			else
            {
				self.Opening.Remove(handler.ID);
            }
        }

		/// <summary>
		/// Closed themes are collected first and handled after the loop, so role.Themes is not
		/// changed while it is enumerated. A theme whose id is not in Opening is stopped by its
		/// handler, or removed directly when no handler exists. Then every open handler syncs the
		/// role.
		/// </summary>
		public static void OnEnterWorld(this ThemeComponent self, Role role)
		{
			List<Theme> removeThemes = null;

			foreach (Theme v in role.Themes.Values)
			{
				if (!self.Opening.ContainsKey(v.ID))
				{
					if (removeThemes == null)
                    {
						removeThemes = new List<Theme>();
                    }

					removeThemes.Add(v);
				}
			}

			if (removeThemes != null)
            {
				foreach (var v in removeThemes)
				{
					var handler = self.GetHandler(v.ID);

					if (handler != null)
					{
						handler.Stop(role, v);
					}
					else
					{
						role.RemoveTheme(v);
					}
				}
			}

			foreach (var v in self.Opening)
            {
				v.Value.Sync(role);
            }
		}

		/// <summary>
		/// Re-syncs one theme for the role; an unknown id does nothing.
		/// </summary>
		public static void Refresh(this ThemeComponent self, Role role, int id)
        {
			self.GetHandler(id)?.Sync(role);
		}
		#endregion

		#region 充值
		/// <summary>
		/// A non-null CheckCharge result means the purchase cannot be applied normally, so it goes
		/// to ProcessReby. Otherwise GiveBonus applies it. The receipt is passed by ref because the
		/// blind-box path changes its fields.
		/// </summary>
		public static void Charge(this ThemeComponent self, Role role, int themeId, ChargeConfig product, ref PayReceipt receipt, string logFrom)
		{
			if (self.CheckCharge(role, themeId, receipt.GiftId, null, null) != null)
			{
				self.ProcessReby(role, themeId, product, in receipt, logFrom);
				return;
			}

			self.GiveBonus(role, themeId, product, ref receipt, logFrom);
		}

		/// <summary>
		/// If the role still holds the theme or the theme can upgrade, the charge component's rebuy
		/// handling takes over; it does the same when the gift id has no config. Otherwise the
		/// gift's bonus is sent through the charge component for mail shipment, or directly to the
		/// role and then logged.
		/// </summary>
		private static void ProcessReby(this ThemeComponent self, Role role, int themeId, ChargeConfig product, in PayReceipt receipt, string logFrom)
		{
			var theme = role.GetTheme(themeId);
			var themesConfig = ThemesConfigCategory.Instance.Get(themeId);
			var themeName = themesConfig?.Name;

			if (theme != null || ThemesConfigCategory.Instance.CanUpgrade(themeId))
			{
				ChargeComponentSystem.ProcessRebuy(SingleComponent<ChargeComponent>.Instance, role, product, in receipt, themeName, logFrom);
				return;
			}

			var themeConfig = themesConfig?.GetCategory()?.GetConfig(receipt.GiftId);

			if (themeConfig == null)
			{
				ChargeComponentSystem.ProcessRebuy(SingleComponent<ChargeComponent>.Instance, role, product, in receipt, themeName, logFrom);
				return;
			}

			if (receipt.ShipViaMail)
            {
				themeName = themeConfig.Name;
				ChargeComponentSystem.SendBonus(SingleComponent<ChargeComponent>.Instance, role, product, in receipt, themeConfig.GetBonusInfos(), themeName, logFrom);
				return;
            }

			role.SendBonus(themeConfig.GetBonusInfos(), ActivitiesConfig.GetMailTitle(themeConfig.Name), ActivitiesConfig.GetMailOverflow(themeConfig.Name), logFrom: logFrom);
			self.LogCharge(role, themeId, receipt.GiftId);
		}

		/// <summary>
		/// Assumes the role holds the theme. Gift 0 on an upgradable theme is the VIP purchase:
		/// mail shipment sets IsBuyVip, direct shipment sets IsVip, and the theme's concrete type
		/// picks the name and bonus list. Any other gift pays that gift's config and records it, as
		/// a flag for sell-once themes or a progress count otherwise.
		/// </summary>
		private static void GiveBonus(this ThemeComponent self, Role role, int themeId, ChargeConfig product, ref PayReceipt receipt, string logFrom)
		{
			var theme = role.GetTheme(themeId);
			var giftNo = receipt.GiftId;

			if (giftNo == 0 && theme.CanUpgrade())
            {
				if (receipt.ShipViaMail)
                {
					theme.IsBuyVip = true;
                }
				else
                {
					theme.IsVip = true;
                }

				string themeName = null;
				List<BonusInfo> bonusInfos = null;

				switch (theme)
                {
					case ThemeBlindBox _:
						BonusBlinkBox(role, theme, product, ref receipt, logFrom);
						break;
					case ThemeWeekCard _:
						(themeName, bonusInfos) = BonusWeekCard(role, theme);
						break;
					case ThemeDailyGift _:
						(themeName, bonusInfos) = BonusDailyGift(role, theme);
						break;
					case ThemeHeroDraw themeDraw:
						(themeName, bonusInfos) = BonusThemeDraw(role, themeDraw, in receipt);
						break;
					case SpringVip _:
						(themeName, bonusInfos) = BonusSpringVip(role, theme, in receipt);
						break;
					case IceSnowVip _:
						(themeName, bonusInfos) = BonusIceSnowVip(role, theme, in receipt);
						break;
					case ThemeVip _:
						(themeName, bonusInfos) = BonusThemeVip(role, theme, in receipt);
						break;
					default:
						themeName = theme.GetConfig()?.Name;
						break;
				}

				// Mail shipment needs only a name and goes through the charge component even
				// without a bonus list. Direct shipment needs a non-empty list. The blind box
				// leaves both null, so neither branch runs for it.
				if (themeName != null || (bonusInfos != null && bonusInfos.Count > 0))
                {
					if (receipt.ShipViaMail)
                    {
						ChargeComponentSystem.SendBonus(SingleComponent<ChargeComponent>.Instance, role, product, in receipt, bonusInfos, themeName, logFrom);
					}
					else if (bonusInfos != null && bonusInfos.Count > 0)
                    {
						role.SendBonus(bonusInfos, ActivitiesConfig.GetMailTitle(themeName), ActivitiesConfig.GetMailOverflow(themeName), logFrom: logFrom);
					}
				}
            }
			else
            {
				List<BonusInfo> bonusInfos = null;
				var themesConfig = theme.GetConfig(giftNo);

				switch (theme)
                {
					case ThemeMixed _:
						bonusInfos = themesConfig.GetVipBonusInfos();
						theme.AddProgress(giftNo, 1);
						break;
					case ThemeFrontGift themeFrontGift:
						bonusInfos = BonusFrontGift(role, themeFrontGift, in receipt, themesConfig);
						break;
					case ThemeCustomGift themeCustomGift:
						bonusInfos = new List<BonusInfo>();
						bonusInfos.AddRange(themesConfig.GetBonusInfos());
						bonusInfos.AddRange(themesConfig.GetCustomBonusInfos(themeCustomGift, giftNo));
						theme.AddProgress(giftNo, 1);
						break;
					case ThemeLevelVip _:
						bonusInfos = BonusSpringLevelPass(role, theme, giftNo, in receipt);
						break;
					default:
						bonusInfos = themesConfig.GetBonusInfos();

						if (theme.IsSellOnce())
                        {
							Theme.BonusFlag.Set(theme, giftNo, true);
						}
						else
                        {
							theme.AddProgress(giftNo, 1);
						}
						break;
				}

				if (bonusInfos != null && bonusInfos.Count > 0)
                {
					if (receipt.ShipViaMail)
					{
						ChargeComponentSystem.SendBonus(SingleComponent<ChargeComponent>.Instance, role, product, in receipt, bonusInfos, themesConfig.Name, logFrom);
					}
					else
                    {
						role.SendBonus(bonusInfos, ActivitiesConfig.GetMailTitle(themesConfig.Name), ActivitiesConfig.GetMailOverflow(themesConfig.Name), logFrom: logFrom);
					}
				}
			}

			// BonusBlinkBox clears ShipViaMail, so a blind box bought by mail is logged here as
			// well.
			if (!receipt.ShipViaMail)
			{
				self.LogCharge(role, themeId, giftNo);
			}
		}

		/// <summary>
		/// Finishes a mailed purchase. For gift 0 on an upgradable theme, the pending IsBuyVip
		/// becomes IsVip and type-specific extras apply. For other gifts, front gifts and level
		/// VIPs run their consume step. A theme that has gone is still logged, with an error on the
		/// role.
		/// </summary>
		public static void Consume(this ThemeComponent self, Role role, int themeId, in PayReceipt receipt)
        {
			var giftNo = receipt.GiftId;
			var theme = role.GetTheme(themeId);

			if (theme == null)
            {
				self.LogCharge(role, themeId, giftNo);
				role.LogError($"{nameof(Consume)}主题活动({themeId}/{giftNo})已过期");
				return;
            }

			if (giftNo == 0 && theme.CanUpgrade())
			{
				theme.IsVip = true;
				theme.IsBuyVip = false;

				switch (theme)
                {
					case ThemeDailyGift _:
						break;
					case ThemeHeroDraw themeDraw:
						ConsumeThemeDraw(role, themeDraw);
						break;
					case SpringVip _:
						ConsumeSpringVip(role, theme);
						break;
					case IceSnowVip _:
						ConsumeIceSnowVip(role, theme);
						break;
				}
			}
			else
            {
				switch (theme)
                {
					case ThemeFrontGift _:
						ConsumeFrontGift(role, theme, giftNo, true);
						break;
					case ThemeLevelVip _:
						ConsumeLevelVip(role, theme, giftNo, true);
						break;
				}
			}

			self.LogCharge(role, themeId, giftNo);
		}

		/// <summary>
		/// Nothing happens for a missing theme. Gift 0 clears IsBuyVip; a daily gift also takes
		/// back paid progress. Other gifts undo the grant: front gifts have their own refund,
		/// sell-once themes clear the flag, and the rest lose one progress.
		/// </summary>
		public static void Refund(this ThemeComponent self, Role role, int themeId, in PayReceipt receipt)
        {
			var theme = role.GetTheme(themeId);

			if (theme == null)
            { 
				return;
            }

			var giftNo = receipt.GiftId;

			if (giftNo == 0 && theme.CanUpgrade())
			{
				switch (theme)
                {
					case ThemeDailyGift _:
						RefundDailyGift(role, theme);
						break;
				}

				theme.IsBuyVip = false;
				return;
			}

			switch (theme)
            {
				case ThemeFrontGift _:
					RefundFrontGift(role, theme);
					break;
				default:
					if (theme.IsSellOnce())
                    {
						Theme.BonusFlag.Set(theme, giftNo, false);
					}
					else
                    {
						theme.SubProgress(giftNo, 1);
					}
					break;
			}
		}

		#region Bonus
		/// <summary>
		/// The reward config is found through the theme config's RefConfig id, and its own name is
		/// used.
		/// </summary>
		private static (string themeName, List<BonusInfo> bonusInfos) BonusWeekCard(Role role, Theme theme)
        {
			var config = ThemeWeekCardConfigCategory.Instance.Get(theme.GetConfig().RefConfig);
			return (config.Name, config.GetBonusInfos());
        }

		private static (string themeName, List<BonusInfo> bonusInfos) BonusDailyGift(Role role, Theme theme)
        {
			var themeName = theme.GetConfig().Name;
			var bonusInfos = theme.GetUpgradeBonus();
			return (themeName, bonusInfos);
        }

		/// <summary>
		/// Only when IsBuyVip is set does each non-free config lose one progress.
		/// </summary>
		private static void RefundDailyGift(Role role, Theme theme)
        {
			if (theme.IsBuyVip)
            {
				foreach (var c in theme.GetConfigs())
                {
					if (!c.Value.IsFree())
                    {
						theme.SubProgress(c.Value.No, 1);
					}
                }
			}
		}

		/// <summary>
		/// Draw times are added here only for direct shipment; mailed purchases get them in
		/// Consume, so each path adds them once. The bonus comes from gift 0's config, and null is
		/// tolerated.
		/// </summary>
		private static (string themeName, List<BonusInfo> bonusInfos) BonusThemeDraw(Role role, ThemeHeroDraw theme, in PayReceipt receipt)
        {
			if (!receipt.ShipViaMail)
            {
				ConsumeThemeDraw(role, theme);
			}

			var themesConfig = theme.GetConfig();
			var themeConfig = theme.GetConfig(0);

			return (themesConfig.Name, themeConfig?.GetBonusInfos());
		}

		/// <summary>
		/// Each call adds GetVipBonusDrawTimes to VipDrawTimes, so calling it twice doubles the
		/// grant.
		/// </summary>
		private static void ConsumeThemeDraw(Role role, ThemeHeroDraw theme)
        {
			theme.VipDrawTimes += theme.GetVipBonusDrawTimes();
		}

		/// <summary>
		/// A mailed receipt becomes a direct one and is reported consumed at once, and HideMagic is
		/// set. Both VIP flags are cleared and ProgValue rises. While ProgValue ≤ maxNo, one
		/// unawarded prize is picked, weighted by Worth, and marked so it never repeats: with max 5
		/// and prizes 2 and 4 taken, the candidates are 1, 3 and 5.
		/// </summary>
		private static void BonusBlinkBox(Role role, Theme theme, ChargeConfig product, ref PayReceipt receipt, string logFrom)
        {
			if (receipt.ShipViaMail)
			{
				receipt.ShipViaMail = false;
				ChargeComponentSystem.NotifyConsumed(SingleComponent<ChargeComponent>.Instance, role, in receipt);
			}

			receipt.HideMagic = true;

			theme.IsVip = false;
			theme.IsBuyVip = false;
			theme.ProgValue += 1;

			var category = theme.GetCategory();
			var maxNo = category.GetMaxNo();

			if (theme.ProgValue <= maxNo)
            {
				var cfgs = new List<ThemeConfig>();

				for (int i = 1; i <= maxNo; i++)
                {
					if (!theme.IsBonused(i))
                    {
						cfgs.Add(category.GetConfig(i));
                    }
                }

				if (cfgs.Count > 0)
                {
					var selectedCfg = RandomX.I.Select(cfgs, (v) => v.Worth);
					if (selectedCfg != null)
                    {
						theme.SetBonused(selectedCfg.No);

						var bonusInfos = selectedCfg.GetBonusInfos();

						if (bonusInfos != null && bonusInfos.Count > 0)
                        {
							var themeConfig = theme.GetConfig();
							role.SendBonus(bonusInfos, ActivitiesConfig.GetMailTitle(themeConfig.Name), ActivitiesConfig.GetMailOverflow(themeConfig.Name), logFrom: logFrom, channel: 1);
						}

						// Sends the chosen prize number and the fake-pay flag as an extra message.
						role.AddExtraMessage(92, selectedCfg.No, receipt.IsFakePay);
					}
				}
            }
			
        }

		/// <summary>
		/// Raises the linked house theme's Diamond by exProp percent, found through the type number
		/// set for the theme's class. Integer division truncates: 250 becomes 250 + 5000/100 = 300,
		/// and 7 becomes 7 + 140/100 = 8. Any other theme class leaves type 0, and a missing or
		/// non-house theme changes nothing.
		/// </summary>
		private static void ConsumeIceSnowVip(Role role, Theme theme)
        {
			var themeType = 0;
			var exProp = 0;

			switch (theme)
            {
				case SpringOutingVip _:
					themeType = 138;
					exProp = 20;
					break;

				case IceSnowVip _:
					themeType = 115;
					exProp = 20;
					break;
			}

			var iceSnowHouse = role.GetThemeByType(themeType) as IceSnowHouse;

			if (iceSnowHouse != null)
            {
				iceSnowHouse.Diamond += iceSnowHouse.Diamond * exProp / 100;
            }
		}
		#endregion
		#endregion
	}
}
