/*
 * Extension methods that hold the rules for each player's activities: progress counters, claim
 * flags, task completion, opening windows and scheduled resets. Most methods switch on the
 * concrete activity subtype, so a new subtype needs cases in OnStart, OnStep, OnDaily, GetProgress
 * and IsFinish if it differs from the defaults. Per-entry state lives in the ProgFragValue store
 * and the static flag sets on Activity (BonusFlag, VipBonusFlag, TaskBonusFlag,
 * ShareTaskBonusFlag), and entries are looked up through the category from
 * ActivitiesConfigCategory by the activity ID. UpdateDaily, UpdateWeekly and UpdateMonthly walk an
 * ActivityContainer and clear counters whose config Reset value matches the period.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class ActivityExtension
	{
		/// <summary>
		/// Entry number 0 means the single ProgValue counter. Any other number adds to that entry's
		/// slot in ProgFragValue. Either way an UpdActivityValue message is queued for the
		/// activity's ID.
		/// </summary>
		public static void AddProgress(this Activity self, int no, int num = 1)
		{
			if (no == 0)
				self.ProgValue += num;
			else
				self.ProgFragValue.Add(self, no, num);
			self.Domain.AddExtraMessage(OperateType.UpdActivityValue, self.ID);
		}

		/// <summary>
		/// The whole-activity counter is clamped at 0, so subtracting 5 from 3 leaves 0. Unlike
		/// AddProgress, no update message is queued here.
		/// </summary>
		public static void SubProgress(this Activity self, int no, int num = 1)
		{
			if (no == 0)
				self.ProgValue = Math.Max(0, self.ProgValue - num);
			else
				self.ProgFragValue.Sub(self, no, num);
		}

		/// <summary>
		/// Always raises the whole-activity counter, whatever entry exists, and queues the same
		/// update message as AddProgress.
		/// </summary>
		public static void AddProgressValue(this Activity self, int value)
		{
			self.ProgValue += value;
			self.Domain.AddExtraMessage(OperateType.UpdActivityValue, self.ID);
		}

		/// <summary>
		/// Finds the activity tied to an item's class ID and adds the amount to its counter before
		/// granting the item and logging it. The logged value is the counter after the add. If the
		/// role has no such activity, nothing is granted or logged.
		/// </summary>
		public static void AddActivityItem(this Role self, int classId, int amount, string logFrom, int magicType = 0)
		{
			int actId = ActivitiesConfigCategory.Instance.GetIDByItem(classId);
			Activity activity = self.GetActivity(actId);
			if (activity != null)
			{
				activity.ProgValue += amount;
				int after2 = activity.ProgValue;
				self.AddReward(classId, amount, magicType);
				LogUtil.LogItem(self, classId, after2, amount, logFrom, true);
			}
		}

		/// <summary>
		/// Raises daily activity, feeds the same amount into theme progress, fires
		/// RoleActiveChange, and offers any gift pack keyed to the new daily total.
		/// </summary>
		public static void AddDailyActive(this Role role, int amount)
		{
			role.Daily.Active += amount;
			role.AddThemeProg(ThemeAimType.DailyProg, amount, 0);
			Game.EventSystem.Run(EventIdType.RoleActiveChange, role, amount);
			GiftPackComponentSystem.TryPush(SingleComponent<GiftPackComponent>.Instance, role, GiftPacksConfig.Active, role.Daily.Active);
			// 活跃度100送公会红包
			if (role.Daily.Active >= 100 && role.GetDailyRecord(DailyRecordConfigIdType.BuildRedPacket, 1) == 0)
			{
				// The record is written before the red-packet work, so later calls on the same
				// record see 1 and skip this block.
				role.SetDailyRecord(DailyRecordConfigIdType.BuildRedPacket, 1, 1);
				// 次数直接设为1，防止任务达成失败后不能补偿的情况
				role.Legion.AddRedPackTaskTimes(TaskCategoryType.Daily, 1);
				role.Legion.SyncRedPacketData().Coroutine();
			}
		}

		public static void AddWeeklyActive(this Role role, int amount)
		{
			role.Weekly.Active += amount;
		}


		/// <summary>
		/// 移除一个活动
		/// </summary>
		/// <param name="role"></param>
		/// <param name="index">@Activity的Index</param>
		public static void RemoveActivity(this Role role, string index)
		{
			// Only an activity actually found under the index is stopped. A missing index returns
			// without effect.
			Activity activity = role.Activities.Remove(index) as Activity;
			if (activity == null)
				return;
			activity.OnStop();
		}

		/// <summary>
		/// Stops before removing, the reverse of the index overload; the caller must pass an
		/// activity that is in the container.
		/// </summary>
		public static void RemoveActivity(this Role role, Activity activity)
		{
			activity.OnStop();
			role.Activities.Remove(activity.Index);
		}

		public static void OnStop(this Activity self)
		{
		}

		#region 活动操作

		/// <summary>
		/// 开启活动
		/// </summary>
		public static void OnStart(this Activity self)
		{
			// Sets up subtype state when an activity begins; subtypes without a case need nothing
			// here.
			switch (self)
			{
				case ActivityCard _:
				case ActivityVipCard _:
					self.BalanceTime = DateMgr.Game.GetDayStartTime();
					break;
				case ActivityWeekend _:
					self.SetStepProg();
					break;
				case ActivitySupply _:
				{
					// Clamps the loop type to the last valid loop: with MaxLoops 4, Loops 2 gives
					// 2 but Loops 7 gives 3.
					int maxLoops = self.GetCategory().MaxLoops;
					self.LoopsType = self.Loops < maxLoops ? self.Loops : maxLoops - 1;
					break;
				}
				case ActivityPass _:
					self.BalanceTime = DateMgr.Game.GetDayStartTime();
					break;
				case ActivityRemnantGift _:
				{
					ActivitiesConfig cfg = self.GetConfig();
					// Loops becomes the number of config intervals elapsed since StartTime, and
					// entry counters are cleared for the new period.
					self.Loops = DateMgr.Game.GetPeriods(self.StartTime, cfg.Interval, cfg.IntervalUnit);
					self.ClearProgress();
				}
					break;
				case ActivityRemnantShop _:
				{
					// The remnant shop's goods are refreshed only if the role has that shop.
					var shop = self.Domain.GetShop(ShopsConfig.Remnant);
					if (shop != null)
					{
						shop.RefreshShopGood();
					}
					
					ActivitiesConfig cfg = self.GetConfig();
					self.Loops = DateMgr.Game.GetPeriods(self.StartTime, cfg.Interval, cfg.IntervalUnit);
					break;
				}
				case ActivityRemnantExplore _:
				{
					ActivitiesConfig cfg = self.GetConfig();
					self.ProgValue = 0;
					// Clears the profile value "cp" along with the counter, so a restarted explore
					// starts from zero.
					self.Domain.Profile.SetInt("cp", 0);
					self.Loops = DateMgr.Game.GetPeriods(self.StartTime, cfg.Interval, cfg.IntervalUnit);
					break;
				}
			}
		}

        #endregion

        #region Step

        /// <summary>
        /// Only stores the step. Step-driven side effects happen in OnStep, which the caller runs
        /// separately.
        /// </summary>
        public static void SetStep(this Activity self, int step)
        {
            self.Step = step;
        }

		/// <summary>
		/// Applies what a new step means per subtype: card types clear their claim flags, step
		/// gifts clear entry counters, weekend activities mark the new step, and the diamond
		/// monthly card becomes claimable again.
		/// </summary>
		public static void OnStep(this Activity self)
		{
			switch (self)
			{
				case ActivityCard _:
				case ActivityVipCard _:
					self.ClearBonused();
					break;
				case ActivityGiftStep _:
					self.ClearProgress();
					break;
				case ActivityWeekend _:
					self.SetStepProg();
					break;
				case ActivityDiamondMonthlyCard card:
					card.IsReceive = false;
					break;
			}
		}

		/// <summary>
		/// Marks the entry numbered by the current step with 1, which makes GetProgress for that
		/// entry return 1. Step 0 or below marks nothing.
		/// </summary>
		private static void SetStepProg(this Activity self)
		{
			int step = self.Step;
			if (step > 0)
			{
				self.ProgFragValue.Set(self, step, 1);
			}
		}

		#endregion Step

		#region Reset

		/// <summary>
		/// A pass reset clears its counter, VIP state and both claim flag sets, then moves
		/// BalanceTime forward. A remnant daily reset keeps its counter and clears only VIP state
		/// and normal claims.
		/// </summary>
		public static void Reset(this Activity self, long now)
		{
			switch (self)
			{
				case ActivityPass pass:
				{
					pass.ProgValue = 0;
					pass.IsVip = false;
					pass.ClearBonused();
					pass.ClearVipBonused();
					SetResetBalanceTime(pass, now);
					break;
				}
				case ActivityRemnantDaily remnantDaily:
				{
					remnantDaily.IsVip = false;
					remnantDaily.ClearBonused();
					break;
				}
			}
		}

		/// <summary>
		/// Snaps BalanceTime to the latest whole-interval point at or before now. Example:
		/// resetTime 1000, interval 2592000, now 6001000 gives ex 6000000, two whole intervals, so
		/// BalanceTime becomes 5185000. Before resetTime nothing changes.
		/// </summary>
		private static void SetResetBalanceTime(this Activity self, long now)
		{
			long resetTime = self.GetResetTime();
			if (now >= resetTime)
			{
				int resetInterval = self.GetResetInterval();
				long ex = now - resetTime;
				self.BalanceTime = ex >= resetInterval ? resetTime + (ex / resetInterval) * resetInterval : resetTime;
			}
		}
		#endregion Reset
		

		/// <summary>
		/// Extends a feature card's deadline, then grants the card's rewards through the handler
		/// registered for this activity ID.
		/// </summary>
		public static void BonusFeatureCard(this ActivityCard self, int type)
		{
			var config = FeatureCardConfigCategory.Instance.Get(type);
			if (config != null)
			{
				int now = DateMgr.Game.GetDayStartTime();
				long deadline = self.Domain.Charge.GetFeatureCardDeadLine(config.DeadLine);
				// Period -1 stores a deadline of -1. An expired deadline restarts from today:
				// Period 30 gives now + 2592000. A running deadline is extended from where it
				// stands, so unused time is kept.
				if (config.Period == -1)
					deadline = -1;
				else if (deadline < now)
					deadline = now + config.Period * 86400;
				else
					deadline += config.Period * 86400;
				self.Domain.Charge.SetFeatureCardDeadline(config.DeadLine, deadline);
				//发放奖励
				var component = SingleComponent<ActivityComponent>.Instance.GetHandler(self.ID);
				// With no handler registered, the deadline is still written but no rewards are
				// given.
				component?.DoBonus(self.Domain, type);
			}
		}

		/// <summary>
		/// 永久至尊的钻石月卡：玩家购买钻石数量达到30后领取此活动 <== ID=43 位永久至尊的钻石月卡活动  
		/// </summary>
		/// <param name="value">充值钻石数量</param>
		public static void AddDiamondMonthlyCard(this Role self, int value)
		{
			// Recharges only count while the card activity is open and not yet activated.
			Activity act = self.GetActivity(ActivitiesConfig.DiamondMonthlyCard);
			if (act is ActivityDiamondMonthlyCard card && card.IsOpening() && !card.IsActivation )
			{
				// The amount is converted with GetVipExp before it is added, and the threshold
				// uses the same conversion, so smaller recharges add up until they reach
				// GetVipExp(30).
				card.RechargeAmount += ChargeConfig.GetVipExp(value);
                if (card.RechargeAmount >= ChargeConfig.GetVipExp(30))
                {
					card.IsActivation = true;
					// The card runs from today's start to 29 days later, and the recharge total
					// restarts at 0 for the next activation.
					card.TheLastDay = DateMgr.Game.GetDayStartTime() + 29 * 24 * 3600;
					card.IsReceive = false;
					card.RechargeAmount = 0;
					card.StartDay = DateMgr.Game.GetDayStartTime();
					card.ReceiveCount = 0;
                }
            }
		}

		#region 进度

		/// <summary>
		/// 获取活动进度
		/// </summary>
		public static int GetProgress(this Activity self, int no)
		{
			// Ads and weekend activities keep per-entry counts beside the main counter (no 0).
			// Daily sign uses entries under 40 for the normal track, reading ProgValue, and 40 and
			// above for the VIP track, reading Times. Other subtypes read ProgValue for every
			// entry.
			switch (self)
			{
				case ActivityAds _:
				case ActivityWeekend _:
					return no == 0 ? self.ProgValue : self.ProgFragValue.Get(self, no);
				case ActivityDailySign sign:
					return no < 40 ? sign.ProgValue : sign.Times;
				default:
					return self.ProgValue;
			}
		}

		public static void ClearProgress(this Activity self)
		{
			// Clears entry counters up to GetMaxNo. ProgValue is untouched.
			self.ProgFragValue.Clear(self, self.GetMaxNo());
		}

		#endregion 进度

		#region 完成

		/// <summary>
		/// 是否完成
		/// </summary>
		public static bool IsFinish(this Activity self, int no)
		{
			// Card activities finish by holding a card, not by progress. VIP card entry 1 checks
			// the month card and entry 2 the season card. Feature card entries look up their card
			// by entry number, and an unknown entry is never finished.
			switch (self)
			{
				case ActivityVipCard _:
				{
					switch (no)
					{
						case 1:
							return self.Domain.IsInMonthCard();
						case 2:
							return self.Domain.IsInSeasonCard();
					}

					return false;
				}
				case ActivityCard _:
				{
					FeatureCardConfig config = FeatureCardConfigCategory.Instance.Get(no);
					if (config != null)
					{
						return self.Domain.IsInFeatureCard(config.DeadLine);
					}

					return false;
				}
				default:
					// Default rule: progress reaches the entry's condition, which may be the VIP
					// variant from GetCondition.
					return self.GetProgress(no) >= self.GetCondition(no);
			}
		}

		public static string GetUnfinishError(this Activity self, int no)
		{
			return "Activity_NotFinish";
		}

		public static string GetRepeatChargeError(this Activity self)
		{
			return self is ActivityPromotio ? "Activity_RepeatVip" : "Activity_Sellout";
		}

		public static int GetCondition(this Activity self, int no)
		{
			// GetConfig(no) can return null when the category is missing. The next line reads from
			// it without a check.
			ActivityConfig cfg = self.GetConfig(no);

			int cond = cfg.Cond;
			// The VIP condition replaces the normal one only when a check card is named, VipCond
			// is positive, and the role holds that card. Example: Cond 10, VipCond 5 and the card
			// held give 5.
			if (!string.IsNullOrEmpty(cfg.VipCheck) && cfg.VipCond > 0 &&
			    self.Domain.IsInFeatureCard(cfg.VipCheck))
			{
				cond = cfg.VipCond;
			}

			return cond;
		}

		#endregion 完成

		#region 领取标记

		public static void SetBonused(this Activity self, int no, bool flag = true)
		{
			Activity.BonusFlag.Set(self, no, flag);
		}

		public static void SetVipBonused(this Activity self, int no, bool flag = true)
		{
			Activity.VipBonusFlag.Set(self, no, flag);
		}

		// 获取活动领取状态
		public static bool IsBonused(this Activity self, int no)
		{
			// Daily sign splits claims: entries under 40 use BonusFlag, and 40 and above use
			// VipBonusFlag shifted down by 40, so entry 43 reads VIP flag 3.
			if (self is ActivityDailySign sign)
			{
				if (no < 40)
				{
					return Activity.BonusFlag.Check(sign, no);
				}

				return Activity.VipBonusFlag.Check(sign, no - 40);
			}

			return Activity.BonusFlag.Check(self, no);
		}

		#endregion 领取标记

		public static int GetQuantity(this Activity self, int no)
		{
			// For shop entries the counter is the number already bought. GetShopLimit reuses the
			// entry condition as the limit.
			return self.ProgFragValue.Get(self, no);
		}

		public static int GetShopLimit(this Activity self, int no)
		{
			return self.GetCondition(no);
		}

		public static bool IsSellout(this Activity self, int no)
		{
			// A limit of -1 never sells out. Buy-once shops (IShopSaleOnce) sell out when the
			// claim flag is set, and other shops when the bought count reaches the limit.
			int limit = self.GetShopLimit(no);
			if (limit == -1) return false;
			return self is IShopSaleOnce ? Activity.BonusFlag.Check(self, no) : self.ProgFragValue.Get(self, no) >= limit;
		}

		#region 全领取

		public static bool IsAllBonused(this Activity self)
		{
			int maxNo = self.GetMaxNo();
			// Gift activities check every entry through IsBonused, going down from maxNo to 1 and
			// stopping at the first unclaimed one. Other subtypes compare the count of set flags
			// with maxNo.
			if (self is ActivityGift)
			{
				for (int no = maxNo; no > 0; no--)
				{
					if (!self.IsBonused(no))
					{
						return false;
					}
				}

				return true;
			}

			return Activity.BonusFlag.TotalTrue(self, maxNo) >= maxNo;
		}

		public static bool IsVipBonused(this Activity self, int no)
		{
			return Activity.VipBonusFlag.Check(self, no);
		}

		public static bool IsAllVipBonused(this Activity self)
		{
			int maxNo = self.GetMaxNo();
			int totoal = Activity.VipBonusFlag.TotalTrue(self, maxNo);
			// For a pass, when FirstTrue starting at 0 returns 0, one is taken off the count
			// before comparing it with maxNo.
			if (self is ActivityPass && Activity.VipBonusFlag.FirstTrue(self, maxNo, 0) == 0)
			{
				totoal--;
			}

			return totoal >= maxNo;
		}

		#endregion 全领取

		/// <summary>
		/// 获取第一个未领取的奖励,返回 -1表示全部领取
		/// </summary>
		public static int FirstUnBonus(this Activity self)
		{
			int maxNo = self.GetMaxNo();
			// The search starts at entry 1. An index beyond maxNo is read as every entry claimed,
			// and -1 is returned.
			int index = Activity.BonusFlag.FirstFalse(self, maxNo, 1);
			//全部领取
			return maxNo >= index ? index : -1;
		}

		public static int FirstUnBonusVip(this Activity self)
		{
			int maxNo = self.GetMaxNo();
			int index = Activity.VipBonusFlag.FirstFalse(self, maxNo, 1);
			//全部领取
			return maxNo >= index ? index : -1;
		}

		public static void ClearBonused(this Activity self)
		{
			Activity.BonusFlag.Clear(self, self.GetMaxNo());
		}

		public static void ClearVipBonused(this Activity self)
		{
			Activity.VipBonusFlag.Clear(self, self.GetMaxNo());
		}

		public static bool HasBonus(this Activity self, int no)
		{
			// Claimable means finished and not yet claimed. The VIP version below also requires
			// IsVip.
			return !self.IsBonused(no) && self.IsFinish(no);
		}

		public static bool HasVipBonus(this Activity self, int no)
		{
			return self.IsVip && !self.IsVipBonused(no) && self.IsFinish(no);
		}

		/// <summary>
		/// 活动是否可以升级
		/// </summary>
		public static bool CanUpgrade(this Activity self)
		{
			return ActivitiesConfigCategory.Instance.CanUpgrade(self.ID);
		}

		/// <summary>
		/// 是否进入开始活动与结束时间之间
		/// </summary>
		public static bool IsOpening(this Activity self, bool checkUnlock = true)
		{
			// Disabled configs are never open. A StartTime or EndTime of 0 or less leaves that
			// side unbounded. EndTime is exclusive, so now equal to EndTime is closed. Pass
			// checkUnlock false to skip the unlock condition.
			ActivitiesConfig config = ActivitiesConfigCategory.Instance.Get(self.ID);
			if (config.Disable)
				return false;
			int now = DateMgr.Game.Now;
			if (self.StartTime > 0 && now < self.StartTime)
				return false;
			if (self.EndTime > 0 && self.EndTime <= now)
				return false;
			return !checkUnlock || config.IsUnlock(self.Domain);
		}

		/// <summary>
		/// 是否已经解锁
		/// </summary>
		public static bool IsUnlock(this Activity self)
		{
			ActivitiesConfig config = ActivitiesConfigCategory.Instance.Get(self.ID);
			return self.IsUnlock(config);
		}
		
		/// <summary>
		/// 是否已经解锁
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsUnlock(this Activity self, ActivitiesConfig config)
		{
			return config.IsUnlock(self.Domain);
		}
		
		/// <summary>
		/// 是否已经过期
		/// </summary>
		public static bool IsExpired(this Activity self)
		{
			// Unlike IsOpening, this ignores Disable and unlock and also counts "not yet started"
			// as expired.
			var now = DateMgr.Game.Now;
			if (self.StartTime > 0 && now < self.StartTime)
				return true;
			if (self.EndTime > 0 && self.EndTime <= now)
				return true;
			return false;
		}
		
		#region Reset

		public static int GetResetInterval(this Activity self)
		{
			// Only passes have a reset interval; every other subtype returns 0.
			return self switch
			{
				ActivityPass _ => 2592000,
				_ => 0
			};
		}
		
		public static long GetResetTime(this Activity self)
		{
			// A pass resets one interval after BalanceTime, or after the account's creation day
			// start while BalanceTime is unset (0 or below). Other subtypes return 0.
			if (self is ActivityPass)
			{
				long time = self.BalanceTime;
				if (time <= 0)
				{
					time = self.Domain.CreateDayStartTime;
				}
				return time + self.GetResetInterval();
			}

			return 0;
		}

		public static bool IsAutoResetWhenFinish(this Activity self)
		{
			return false;
		}

		public static string CheckResetManual(this Activity self)
		{
			return string.Empty;
		}

		#endregion Reset

		public static int GetLoopsType(this Activity self)
		{
			// Ads report 1 once the ads bonus is upgraded, else 0, and supply uses the LoopsType
			// fixed in OnStart. Others cycle through the configs: Loops 5 with MaxLoops 3 gives 2.
			switch (self)
			{
				case ActivityAds _:
					// -- 0未升级   1升级
					return self.Domain.IsAdsBonusUpgraded() ? 1 : 0;
				case ActivitySupply _:
					return self.LoopsType;
			}

			// Reads MaxLoops from GetCategory without a null check, and the value is used as a
			// divisor.
			return self.Loops % self.GetCategory().MaxLoops;
		}

		public static ActivityConfigCategory GetCategory(this Activity self)
		{
			var cfg = ActivitiesConfigCategory.Instance.Get(self.ID);
			return cfg.GetCategory();
		}

		public static ActivitiesConfig GetConfig(this Activity self)
		{
			return ActivitiesConfigCategory.Instance.Get(self.ID);
		}
		
		public static ActivityConfig GetConfig(this Activity self, int no)
		{
			// These lookups pass the activity itself, so the category can pick configs by the
			// activity's own state. They return null when the activity has no category.
			return self.GetCategory()?.GetConfig(self, no);
		}

		public static ActivityConfig GetFirstConfig(this Activity self)
		{
			return self.GetCategory()?.GetFirst(self);
		}

		public static Dictionary<int, ActivityConfig> GetConfigs(this Activity self)
		{
			return self.GetCategory()?.GetConfigs(self);
		}

		public static int GetMaxNo(this Activity self)
		{
			return self.GetCategory().GetMaxNo(self);
		}

		#region 日更新

		//更新每日任务的领取次数
		public static void UpdateDaily(this ActivityContainer self)
		{
			// The server hook runs before the shared daily logic, so the handler sees values such
			// as a daily charge's ProgValue before OnDaily resets them.
			foreach (Activity activity in self.Values)
			{
				activity.OnDailyServer();
				activity.OnDaily();
			}
		}

		//每日触发
		private static void OnDaily(this Activity self)
		{
			// Daily changes per subtype: login counts days, ads clear all counters, and gift, shop
			// and remnant gift entries with Reset 1 go back to 0.
			switch (self)
			{
				case ActivityLogin _:
					self.ProgValue++;
					break;
				case ActivityAds _:
					self.ProgValue = 0;
					self.ClearProgress();
					Activity.BonusFlag.Clear(self, 1);
					break;
				case ActivityDailySign sign:
					// After a 30-sign cycle, the loop moves on only if the next loop has a config,
					// so the last loop repeats. The sign claim flags are cleared either way.
					if (sign.Times >= 30)
					{
						ActivityDailySignConfig signConfig = (ActivityDailySignConfig)ActivityDailySignConfigCategory.Instance.GetFirst(sign.Loops + 1);
						if (signConfig != null)
						{
							sign.Loops++;
						}

						Activity.BonusFlag.Clear(sign, 1);
						Activity.VipBonusFlag.Clear(sign, 1);
					}

					sign.DailyTimes = 0;
					// The day's sign progress is one past the signs made so far, and today's sign
					// count restarts.
					sign.ProgValue = sign.Times + 1;
					break;
				case ActivityNoviceGift sign:
					sign.ProgFragValue.Set(sign, 1, 0);
					break;
				case ActivityDailyCharge charge:
					charge.IsVip = false;
					charge.IsBuyVip = false;
					charge.ProgValue = 0;
					Activity.BonusFlag.Clear(charge, 1);
				{
					// A daily charge with a task category uses its highest task. Only when that
					// task's TaskId is 1091 does Step carry over between days.
					ActivityTaskConfig taskCfg = self.GetConfig().Task == null ? null : charge.GetTaskCategory()?.GetMax();
					if (taskCfg != null && taskCfg.TaskId == 1091)
					{
						// Once Step reaches the top task's condition, the cycle restarts: Step
						// goes to 0 and that task's claim flag is cleared. Otherwise Step is kept
						// and only the claims of tasks with other TaskIds are reset.
						if (charge.Step >= taskCfg.Cond)
						{
							charge.Step = 0;
							Activity.TaskBonusFlag.Clear(charge, taskCfg.Id);
						}
						else
						{
							foreach (KeyValuePair<int, ActivityTaskConfig> kv in charge.GetTasks())
							{
								if (kv.Value.TaskId != 1091)
								{
									Activity.TaskBonusFlag.Set(charge, kv.Value.Id, false);
								}
							}
						}
					}
					else
					{
						//领取状态重置
						charge.Step = 0;
						Activity.TaskBonusFlag.Clear(charge, 1);
					}
				}
					break;
				case ActivityRemnantExplore _:
					break;
				case ActivityRemnantGift _:
				{
					foreach (ActivityConfig cfg in self.GetConfigs().Values)
					{
						// Remnant gift resets every entry with Reset 1, including entry 0. The
						// shop and gift cases below skip entry 0.
						if (cfg.Reset == 1)
							self.ProgFragValue.Set(self, cfg.No, 0);
					}
				}
					break;
				case ActivityShop _:
				{
					Dictionary<int, ActivityConfig> cfgs = self.GetConfigs();
					if (cfgs == null)
						break;
					foreach (ActivityConfig cfg in cfgs.Values)
					{
						if (cfg.Reset == 1 && cfg.No != 0)
							self.ProgFragValue.Set(self, cfg.No, 0);
					}
				}
					break;
				case ActivityGift _:
				{
					Dictionary<int, ActivityConfig> cfgs = self.GetConfigs();
					if (cfgs == null)
						break;
					foreach (ActivityConfig cfg in cfgs.Values)
					{
						if (cfg.Reset == 1 && cfg.No != 0)
							self.ProgFragValue.Set(self, cfg.No, 0);
					}
				}
					break;
				case ActivityQQGroup _:
					// Only the activity with ID 22 is reset daily. ID 52 is reset in OnMonthly.
					if (self.ID == 22)
					{
						//更新每次都领取
						self.IsVip = false;
					}
					break;
			}
		}

		#endregion

		#region 周更新

		//更新每周
		public static void UpdateWeekly(this ActivityContainer self)
		{
			foreach (object o in self.Values)
			{
				// Each value is cast to Activity, so the container must hold activities only.
				Activity activity = (Activity)o;
				activity.OnWeekly();
			}
		}

		private static void OnWeekly(this Activity self)
		{
			switch (self)
			{
				case ActivityGift _:
				{
					Dictionary<int, ActivityConfig> cfgs = self.GetConfigs();
					if (cfgs == null)
						break;
					foreach (ActivityConfig cfg in cfgs.Values)
					{
						// Weekly resets use Reset value 2, parallel to the daily Reset 1.
						if (cfg.Reset == 2 && cfg.No != 0)
							self.ProgFragValue.Set(self, cfg.No, 0);
					}
				}
					break;
			}
		}

		#endregion 周更新

		#region 月更新

		//更新每月
		public static void UpdateMonthly(this ActivityContainer self)
		{
			foreach (object o in self.Values)
			{
				Activity activity = (Activity)o;
				activity.OnMonthly();
			}
		}

		private static void OnMonthly(this Activity self)
		{
			switch (self)
			{
				case ActivityQQGroup _:
					//更新每次都领取
					if (self.ID == 52)
					{
						self.IsVip = false;
					}
					break;
			}
		}

		#endregion 月更新

		#region 任务

		public static int GetTaskProg(this Activity self, int taskId)
		{
			// Progress comes from the role's task system, keyed by the config's TaskId and
			// TaskArg. An unknown task ID gives 0.
			var config = self.GetTaskConfig(taskId);
			if (config != null)
				return self.Domain.GetTaskProg(config.TaskId, config.TaskArg);
			return 0;
		}

		public static bool IsTaskFinish(this Activity self, int taskId)
		{
			switch (self)
			{
				case ActivityFirstCharge charge:
				{
					//首充任务属于普通任务形式
					ActivityTaskConfig taskCfg = self.GetTaskConfig(taskId);
					// First-charge tasks count days since the first charge in the task's group,
					// including that day: first charge on day 3 and today day 5 gives 3, which
					// meets Cond 3. No recorded charge day means not finished.
					int firstDay = charge.GetChargeDay(taskCfg.Group);
					if (firstDay <= 0) return false;
					return self.Domain.Daily.Day - firstDay + 1 >= taskCfg.Cond;
				}
				case ActivityDailyCharge charge:
				{
					//每日登陆任务属于累计类型
					var config = self.GetTaskConfig(taskId);
					// TaskId 1091 compares the consecutive Step count. Other tasks compare the
					// accumulated ProgValue.
					if (config.TaskId == 1091)
					{
						return charge.Step >= config.Cond;
					}

					//累计
					return self.ProgValue >= config.Cond;
				}
				case ActivityRemnantExplore _:
				{
					ActivityTaskConfig taskCfg = self.GetTaskConfig(taskId);
					if (taskCfg == null)
						return false;
					// Explore tasks with TaskId 2008 use the activity's own counter. Other explore
					// tasks read the role's task progress.
					if (taskCfg.TaskId == 2008)
					{
						return self.ProgValue >= taskCfg.Cond;
					}
					if (taskCfg != null)
					{
						return self.Domain.GetTaskProg(taskCfg.TaskId, taskCfg.TaskArg) >= taskCfg.Cond;
					}
				}
					return false;
				default:
				{
					//普通的活动
					ActivityTaskConfig cfg = self.GetTaskConfig(taskId);
					if (cfg == null)
						return false;
					return self.Domain.GetTaskProg(cfg.TaskId, cfg.TaskArg) >= cfg.Cond;
				}
			}
		}

		public static bool HasTaskBonus(this Activity self, int taskId)
		{
			return !self.IsTaskBonused(taskId) && self.IsTaskFinish(taskId);
		}

		public static bool IsTaskBonused(this Activity self, int taskId)
		{
			return Activity.TaskBonusFlag.Check(self, taskId);
		}

		public static bool IsTaskVipBonused(this Activity self, int taskId)
		{
			return Activity.TaskVipBonusFlag.Check(self, taskId);
		}

		public static bool IsTaskAllBonused(this Activity self)
		{
			// Counts set task claim flags up to the category's MaxId and compares the count with
			// MaxId.
			int maxId = self.GetTaskCategory().MaxId;
			return Activity.TaskBonusFlag.TotalTrue(self, maxId) >= maxId;
		}

		public static int FirstUnBonusTask(this Activity self, int maxId = 0)
		{
			// A maxId of 0 or below means the category's MaxId. As with FirstUnBonus, an index
			// past maxId returns -1.
			if (maxId <= 0)
				maxId = self.GetTaskCategory().MaxId;
			int index = Activity.TaskBonusFlag.FirstFalse(self, maxId, 1);
			//全部领取
			return maxId >= index ? index : -1;
		}

		public static void SetTaskBonused(this Activity self, int taskId, bool flag = true)
		{
			Activity.TaskBonusFlag.Set(self, taskId, flag);
		}

		public static void SetTaskVipBonused(this Activity self, int taskId, bool flag = true)
		{
			Activity.TaskVipBonusFlag.Set(self, taskId, flag);
		}

		public static void ClearTaskBonused(this Activity self)
		{
			Activity.TaskBonusFlag.Clear(self, self.GetMaxTaskId());
		}

		//分享任务
		public static int FirstUnBonusShareTask(this Activity self, int maxId = 0)
		{
			if (maxId <= 0)
				maxId = self.GetShareTaskCategory().MaxId;
			int index = Activity.ShareTaskBonusFlag.FirstFalse(self, maxId, 1);
			//全部领取
			return maxId >= index ? index : -1;
		}

		/// <summary>
		/// 这个标记永远不会重置，因为分享的任务不能失败
		/// </summary>
		public static void SetShareTaskBonused(this Activity self, int taskId, bool flag = true)
		{
			Activity.ShareTaskBonusFlag.Set(self, taskId, flag);
		}

		public static bool IsShareTaskBonused(this Activity self, int taskId)
		{
			return Activity.ShareTaskBonusFlag.Check(self, taskId);
		}

		/// <summary>
		/// 获取分享任务的进度,已经以及充值的人数
		/// </summary>
		public static int GetShareTaskProgress(this Activity self, World world, int group = 0)
		{
			// Share progress is the number of players who charged for this activity and group,
			// read from the world rather than the role.
			int charged = world.Charge.GetActivityCharged(self.ID, group);
			// Groups 0 and 1 also add a configured growth value chosen by the server day, on top
			// of the real charge count.
			if (group <= 1)
			{
				//每日会根据已充值人数而增长
				var cfg = ActivityShareGrowConfigCategory.Instance.GetConfig(self.ID,
					self.Domain.Daily.ServerDay);
				if (cfg != null)
				{
					charged += cfg.GetGrowValue(-1);
				}
			}

			return charged;
		}

		/// <summary>
		/// 任务是否完成
		/// </summary>
		public static bool IsShareTaskFinish(this Activity self, World world, int taskId)
		{
			ActivityTaskConfig taskConfig = self.GetShareTaskCategory().Get(taskId);
			// Uses the task's own group, so each share task is measured against its group's count.
			return self.GetShareTaskProgress(world, taskConfig.Group) >= taskConfig.Cond;
		}

		#endregion

		#region 辅助方法

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ActivityTaskConfigCategory GetTaskCategory(this Activity self)
		{
			var cfg = ActivitiesConfigCategory.Instance.Get(self.ID);
			return cfg.GetTaskCategory();
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ActivityTaskConfigCategory GetShareTaskCategory(this Activity self)
		{
			var cfg = ActivitiesConfigCategory.Instance.Get(self.ID);
			return cfg.GetShareTaskCategory();
		}

		public static ActivityTaskConfig GetTaskConfig(this Activity self, int taskId)
		{
			return self.GetTaskCategory()?.Get(taskId);
		}

		public static Dictionary<int, ActivityTaskConfig> GetTasks(this Activity self)
		{
			return self.GetTaskCategory()?.GetTasks();
		}

		public static Dictionary<int, List<ActivityTaskConfig>> GetGroupTasks(this Activity self)
		{
			return self.GetTaskCategory()?.GetGroupTasks();
		}

		public static int GetMaxTaskId(this Activity self)
		{
			return self.GetTaskCategory().MaxId;
		}
		#endregion

		public static int GetSignMissCost(this ActivityDailySign self)
		{
			int[] costArgs = CommonConfig.DailySignCost;
			int times = self.MissTimes;
			// Cost grows in steps: with args {10, 5, 3}, 7 missed days give 10 + 2 × 5 = 20, and 2
			// missed days give the base 10.
			return times >= costArgs[2] ? costArgs[0] + (times / costArgs[2]) * costArgs[1] : costArgs[0];
		}

		public static bool IsOptional(this ActivitySupply self, ActivityConfig config)
		{
			// Reads the first bonus of the config and asks the box config whether that item is
			// optional.
			return BoxConfigCategory.Instance.IsOptional(config.GetFirstBonus().ClassId);
		}

		public static List<BonusInfo> GetUpgradeBonus(this ActivityDailyCharge self)
		{
			var bonuses = BonusInfos.Create();
			// Marks every paid entry as claimed while collecting its rewards, so calling this
			// grants the paid entries once. Free entries are skipped and left as they are.
			foreach (KeyValuePair<int, ActivityConfig> kv in self.GetConfigs())
			{
				if (kv.Value.IsFree())
					continue;
				self.SetBonused(kv.Value.No);
				bonuses.Add(kv.Value.GetBonusInfos());
			}

			return bonuses.Export();
		}

		/// <summary>
		/// Because of Conditional("SERVER"), calls to this method are removed when SERVER is not
		/// defined. Exceptions are logged rather than thrown, so one failing handler does not stop
		/// UpdateDaily's loop.
		/// </summary>
		[Conditional("SERVER")]
		private static void OnDailyServer(this Activity self)
		{
			try
			{
				switch (self)
				{
					case ActivityDailyCharge _:
						SingleComponent<ActivityComponent>.Instance.GetHandler(self.ID).OnDaily(self);
						break;
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public static long GetIntervalTime(this Activity self)
		{
			ActivitiesConfig cfg = self.GetConfig();
			// Day units give Interval × 86400. Any other unit falls back to int.MaxValue.
			if (cfg.IntervalUnit == TimeUnitType.Day)
				return 24 * 60 * 60 * cfg.Interval;
			return int.MaxValue;
		}
		public static long GetLastTime(this Activity self)
		{
			long intervalTime = self.GetIntervalTime();
			// Time left in the current interval: interval 172800, StartTime 0 and now 200000 give
			// 200000 % 172800 = 27200, so 145600 remains.
			return intervalTime - (DateMgr.Game.Now - self.StartTime) % intervalTime;
		}
	}
}
