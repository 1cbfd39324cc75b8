/*
 * Runs one timed activity from its config: a TimeScheduler fires start, end and step events, and
 * each event is broadcast so every role's own copy of the activity is created, advanced or removed
 * to match. Initialize must be called first, because it sets the identity and mail texts and then
 * builds the Scheduler that almost every other member reads. Sync picks one of three ways to
 * reconcile a role by open type. Activities timed from role creation work out each role's window
 * from that role's creation day instead of the shared scheduler. The reward, buy and task methods
 * flag claims on the role's Activity, grant items and log each grant.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	/// <summary>
	/// Subclasses add behavior by overriding the empty On* hooks and the virtual reward methods,
	/// while this base keeps the scheduler lifecycle and per-role sync.
	/// </summary>
	public abstract class AActivityHandler: IActivityHandler
	{
		// the handlers return these replies by their bare names (a type of the same name stands in this namespace)
		protected const string Activity_Expired = ErrorMsg.Activity_Expired;
		protected const string Activity_AllBonused = ErrorMsg.Activity_AllBonused;

		/// <summary>
		/// 活动配置
		/// </summary>
		public ActivitiesConfig Config;

		/// <summary>
		/// 活动定时器
		/// </summary>
		public TimeScheduler Scheduler;
		/// <summary>
		/// 邮件标题
		/// </summary>
		protected string MailTitle { get; set; }
		/// <summary>
		/// 邮件内容
		/// </summary>
		protected string MailContent { get; set; }
		/// <summary>
		/// 背包溢出
		/// </summary>
		protected string MailOverflow { get; set; }

		/// <summary>
		/// Index is ID as a string and is the key used to store and look up the role's activity in
		/// Sync paths, while the reward methods look it up by the int ID.
		/// </summary>
		public int ID { get; protected set; }
		public string Index { get; protected set; }
		public string Name { get; protected set; }
		/// <summary>
		/// 活动开始时间戳
		/// </summary>
		public long StartTime
        {
			get
			{
				// A negative scheduler start reads as 0 here, but the sync methods compare against
				// Scheduler.StartTime directly and so see the raw value.
				return Scheduler.StartTime < 0L ? 0L : Scheduler.StartTime;
			}
		}
		/// <summary>
		/// 活动结束时间戳
		/// </summary>
		public long EndTime
		{
			get
			{
				return Scheduler.EndTime;
			}
		}
		/// <summary>
		/// OnInitialized runs before Start builds a new Scheduler, so on a first call the hook sees
		/// Scheduler still null. A reload passes false as runInitEvent to the scheduler's Start.
		/// </summary>
		public void Initialize(ActivitiesConfig config, bool reload = false)
		{
			Config = config;
			ID = config.Id;
			Name = config.Name;
			MailTitle = ActivitiesConfig.GetMailTitle(Name);
			MailContent = ActivitiesConfig.GetMailContent(Name);
			MailOverflow = ActivitiesConfig.GetMailOverflow(Name);
			Index = ID.ToString();
			OnInitialized();

			Start(!reload);
		}

		public virtual bool IsOpening()
        {
			// Both must hold: the scheduler is inside an open window and the config is not
			// disabled, so Disable hides the activity without stopping its scheduler.
			return Scheduler.IsOpening && !Config.Disable;
        }

		/// <summary>
		/// The scheduler is disposed before the subclass hook, so OnDispose runs with no further
		/// timer events arriving.
		/// </summary>
		public void Dispose()
		{
			Scheduler.Dispose();
			OnDispose();
		}

		protected virtual void OnDispose() { }

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
		{
			Scheduler.Reset();
		}

		/// <summary>
		/// 活动初始化时调用
		/// </summary>
		protected virtual void OnInitialized() { }

		/// <summary>
		/// 活动定时器开始时调用
		/// </summary>
		protected virtual void OnScheduled()
        {

		}
		/// <summary>
		/// 正在生成活动定时器时调用（OnScheduled之前）
		/// </summary>
		protected virtual void OnScheduling()
        {

		}
		/// <summary>
		/// 定时器开始
		/// </summary>
		/// <param name="runInitEvent"></param>
		private void Start(bool runInitEvent)
		{
			// A fresh scheduler replaces any earlier one on each Initialize, and every Sync path
			// compares against it.
			Scheduler = TimeScheduler.Create(Name);
			int type = Config.OpenType;
            switch (type)
            {
				// Server-timed activities count from server open: with OpenDelay 0 the schedule
				// starts at App.OpenDayTime itself, then duration, interval, step and loop limits
				// come from config.
				case (int)GlobalData.OpenEvtType.Server:
					//以开服时间为起点
					var start = App.OpenDayTime + Config.OpenDelay;
					Scheduler.SetTime(start).SetDuration(Config.Duration, Config.DurationUnit)
					  .SetInterval(Config.Interval, Config.IntervalUnit)
					  .SetStep(Config.Step, Config.StepUnit)
					  .SetLoops(Config.Loops);
					break;
				// The shared scheduler here only steps once a day from today's start, which
				// triggers NotifyStep and a per-role Sync each day; the real window for each role
				// is worked out in SyncForCreateRole.
				case (int)GlobalData.OpenEvtType.Create:
					{
						//以创角为起点，这里不做处理
						Scheduler.SetTime(DateMgr.Game.GetDayStartTime()).SetStep(1, TimeUnitType.Days);
						break;
					}
				default:
					var startTime = Config.StartTime;
					// A config start of 0 means the schedule begins at the start of the current
					// game day; the config end time is passed through as is.
					if(startTime == 0)
					{
						startTime = DateMgr.Game.GetDayStartTime();
					}
					Scheduler.SetTime(startTime, Config.EndTime).SetDuration(Config.Duration, Config.DurationUnit)
					  .SetInterval(Config.Interval, Config.IntervalUnit)
					  .SetStep(Config.Step, Config.StepUnit)
					  .SetLoops(Config.Loops);
					break;
			}
			// OnScheduling runs after timing is set but before the events are attached and the
			// scheduler started, so a subclass can still change the schedule here.
			OnScheduling();
			Scheduler.AddStartEvent(OnStartEvent)
				.AddEndEvent(OnStopEvent)
				.AddStepEvent(OnStepEvent)
				.Start(runInitEvent);

			// The component state is refreshed only after the scheduler has started, so it sees
			// the current open state; OnScheduled is the last step.
			ActivityComponentSystem.RefreshState(SingleComponent<ActivityComponent>.Instance, this);
			OnScheduled();
		}

		#region 同步当前活动到角色
		/// <summary>
		/// With no data, the role's activity is seeded from the shared scheduler through Export;
		/// creation-timed syncs pass their own per-role data instead. The new entry is stored under
		/// Index, then OnStart and the subclass OnOpen run.
		/// </summary>
		public void Start(Role role, DData data = null)
		{
			if (data == null)
				data = Export(role);
			var act = role.Activities.New(Index, data) as Activity;
			ActivityExtension.OnStart(act);
			OnOpen(role, act);
		}

		/// <summary>
		/// OnClose runs before removal so the subclass still sees the activity on the role.
		/// </summary>
		public void Stop(Role role, Activity activity)
		{
			OnClose(role, activity);
			ActivityExtension.RemoveActivity(role, activity);
		}

		/// <summary>
		/// The subclass hook runs before the activity's own OnStep; callers set the new step value
		/// first.
		/// </summary>
		protected void Step(Role role, Activity activity)
        {
			OnStep(role, activity);
			activity.OnStep();
		}

		/// <summary>
		/// 同步活动到指定角色
		/// </summary>
		public void Sync(Role role)
		{
			// Any open type other than Server or Create, including Common, goes through
			// SyncForCommon.
			switch (Config.OpenType)
            {
				case (int)GlobalData.OpenEvtType.Server:
					SyncForOpenServer(role);
					break;
				case (int)GlobalData.OpenEvtType.Create:
					SyncForCreateRole(role);
					break;
				default:
					SyncForCommon(role);
					break;
			}
		}

		/// <summary>
		/// 处理开启方式为创角的活动同步
		/// </summary>
		private void SyncForCreateRole(Role role)
        {
			// An existing activity is checked and stopped, restarted or stepped; with none, the
			// else branch only creates one when the role is inside a window.
			var activity = role.GetActivity(Index);
			if (activity != null)
			{
				if (!IsOpening())
				{
					Stop(role, activity);
				}
				else
				{
					//当前时间
					var curr = Scheduler.Date.Now;
					//阶段起点
					var stepStart = role.CreateDayStartTime + Config.OpenDelay;
					// Before the role's start point (creation day start plus OpenDelay) the
					// activity is removed.
					if (curr < stepStart)
					{
						Stop(role, activity);
					}
					else
					{
						var interval = Config.Interval;
						var duration = Config.Duration;
						if (interval > 0)
						{
							//循环次数
							var loops = Scheduler.Date.GetPeriods(stepStart, interval, Config.IntervalUnit);
							// loops counts interval periods since the role's start; for example,
							// if GetPeriods gives 2 and Loops is 2, all cycles are used and the
							// activity stops. Loops 0 means no limit.
							if (Config.Loops > 0 && loops >= Config.Loops)
							{
								Stop(role, activity);
							}
							else
							{
								//将阶段起点推进至本阶段起点，并赋值循环次数
								stepStart = Scheduler.Date.GetOffsetTime(stepStart, interval * loops, Config.IntervalUnit);
								//周期终点赋值
								var stepEnd = duration > 0 
									? Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit)
									: Scheduler.Date.GetOffsetTime(stepStart, interval, Config.IntervalUnit);
								//阶段
								var stepSection = Config.Step;
								// A stored start that differs from the computed cycle start means
								// a new cycle has begun. For example, when loops is 3 the start is
								// moved forward three intervals, no longer matches, and the
								// activity is stopped and, if the cycle is still running,
								// restarted with lp 3.
								if (stepStart != activity.StartTime || stepEnd <= curr)//开启时间点不一致，或者已到结束时间
                                {
                                    Stop(role, activity);
                                    if (curr < stepEnd)
                                    {
                                        // Built by hand instead of Export, since Export returns
                                        // nothing for creation-timed activities; sc is written
                                        // only when the step count comes out positive.
                                        var exports = new DData();
                                        exports.Set("st", stepStart);
                                        exports.Set("et", stepEnd);
                                        exports.Set("lp", loops);
                                        if (stepSection > 0)
                                        {
                                            // stepSection is reused: the configured step length
                                            // becomes the number of such steps elapsed since the
                                            // cycle start.
                                            stepSection = Scheduler.Date.GetPeriods(stepStart, stepSection, Config.StepUnit);
                                            if (stepSection > 0)
                                            {
                                                exports.Set("sc", stepSection);
                                            }
                                        }
                                        Start(role, exports);
                                    }

                                }
								else
                                {
									//阶段更新
									if (stepSection > 0)
									{
										stepSection = Scheduler.Date.GetPeriods(stepStart, stepSection, Config.StepUnit);
										// Only a change in the elapsed step count is applied, so
										// repeated syncs within one step do nothing.
										if (stepSection != activity.Step)
										{
											activity.SetStep(stepSection);
											Step(role, activity);
										}
									}
								}
							}
						}
						else
                        {
							// Without an interval there is a single window from the role's start;
							// stepEnd stays 0 when Duration is 0, meaning no end, and et is then
							// left out.
							long stepEnd = 0;

							//活动周期
							if (duration > 0)
							{
								//活动周期终点
								stepEnd = Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit);
								if(stepEnd <= curr)
                                {
									//已到结束时间
									Stop(role, activity);
									return;
								}
							}

							//阶段
							var stepSection = Config.Step;
							//需要更新
							if (activity.StartTime != stepStart)
                            {
								// Here the computed start does not move between cycles, so only a
								// stored start that differs from it causes the rebuild.
								Stop(role, activity);
								var exports = new DData();
								exports.Set("st", stepStart);
	
								if (stepEnd > 0)
									exports.Set("et", stepEnd);

								if (stepSection > 0)
								{
									stepSection = Scheduler.Date.GetPeriods(stepStart, stepSection, Config.StepUnit);
									if (stepSection > 0)
									{
										exports.Set("sc", stepSection);
									}
								}
								Start(role, exports);
							}
							else
                            {
								//阶段更新
								if (stepSection > 0)
								{
									stepSection = Scheduler.Date.GetPeriods(stepStart, stepSection, Config.StepUnit);
									if (stepSection != activity.Step)
									{
										activity.SetStep(stepSection);
										Step(role, activity);
										return;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// No activity yet: the same window maths runs, but this branch only returns early
				// or creates, never stops.
				if (!IsOpening())
					return;
				var curr = Scheduler.Date.Now;
				var stepStart = role.CreateDayStartTime + Config.OpenDelay;
				if(curr < stepStart)
                {
					return;
                }
				long stepEnd = 0;
				var interval = Config.Interval;
				var duration = Config.Duration;
				// loops stays 0 without an interval, and lp is written only when positive, unlike
				// the restart in the branch above, which always writes it.
				var loops = 0;
				if (interval > 0)
				{
					//循环次数
					loops = Scheduler.Date.GetPeriods(stepStart, interval, Config.IntervalUnit);
					//判断是否超出循环次数
					if (Config.Loops > 0 && loops >= Config.Loops)
					{
						return;
					}
					//将阶段起点推进至本阶段起点，并赋值循环次数
					stepStart = Scheduler.Date.GetOffsetTime(stepStart, interval * loops, Config.IntervalUnit);
					//周期终点赋值
					stepEnd = duration > 0 ? Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit)
						: Scheduler.Date.GetOffsetTime(stepStart, interval, Config.IntervalUnit);
					//已过期
					if (stepEnd <= curr)
                    {
						return;
                    }
				}
				else if(duration > 0)
                {
					//活动周期终点
					stepEnd = Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit);
					if (stepEnd <= curr)
					{
						//已到结束时间
						return;
					}
				}
				var exports = new DData();
				exports.Set("st", stepStart);
				
                if(stepEnd > 0)
					exports.Set("et", stepEnd);

				if (loops > 0)
					exports.Set("lp", loops);
				//阶段
				var stepSection = Config.Step;
				if (stepSection > 0)
				{
					stepSection = Scheduler.Date.GetPeriods(stepStart, stepSection, Config.StepUnit);
					if (stepSection > 0)
					{
						exports.Set("sc", stepSection);
					}
				}
				Start(role, exports);
			}
		}
		/// <summary>
		/// 处理开启方式为general的活动同步
		/// </summary>
		private void SyncForCommon(Role role)
        {
			var activity = role.GetActivity(Index);
			if (activity != null)
			{
				if (!IsOpening())
				{
					Stop(role, activity);
				}
				else
				{
					// With an open delay, the activity is held back until server open plus
					// OpenDelay, even while the shared scheduler is open.
					if(Config.OpenDelay > 0 && Scheduler.Date.Now < App.OpenDayTime + Config.OpenDelay)
                    {
						Stop(role, activity);
						return;
					}

					// A start mismatch counts only when the scheduler start is positive, but the
					// end is always compared; Start(role) then reseeds from Export.
					if ((activity.StartTime != Scheduler.StartTime && Scheduler.StartTime > 0) 
						|| activity.EndTime != Scheduler.EndTime)
                    {
						Stop(role, activity);
						Start(role);
						return;
					}

					// Steps are applied only when the config uses steps and the role's step lags
					// or differs from the scheduler's.
					if (Config.Step > 0 && activity.Step != Scheduler.Step)
                    {
						activity.SetStep(Scheduler.Step);
						Step(role, activity);
						return;
					}
				}
			}
			else
			{
                // The role-aware check also applies the open delay for Common activities.
                if (IsOpening(role))
                {
					Start(role);
				}
			}
		}
		/// <summary>
		/// 处理开启方式为server的活动同步
		/// </summary>
		private void SyncForOpenServer(Role role)
        {
			var activity = role.GetActivity(Index);
			if (activity != null)
			{
				if (!IsOpening())
				{
					Stop(role, activity);
				}
				else
				{
					// Unlike SyncForCommon, the start is compared even when the scheduler start is
					// not positive, and no open delay is checked.
					if ((activity.StartTime != Scheduler.StartTime) || activity.EndTime != Scheduler.EndTime)
					{
						Stop(role, activity);
						Start(role);
					}
					else
					{
						if (Config.Step > 0 && activity.Step != Scheduler.Step)
						{
							activity.SetStep(Scheduler.Step);
							Step(role, activity);
						}
					}
				}
			}
			else
			{
				if (IsOpening(role))
				{
					Start(role);
				}
			}
		}

		#endregion


		/// <summary>
		/// 是否过期（只对创立时开启的活动使用）
		/// </summary>
		/// <param name="role"></param>
		/// <param name="activity"></param>
		/// <returns></returns>
		private bool IsExpired(Role role, Activity activity)
		{
			// Used by NotifyStop: true means the role's copy should be removed at the scheduler
			// end event.
			if (!IsOpening())
				return true;
			if(Config.OpenType == (int)GlobalData.OpenEvtType.Create)
            {
				//当前时间
				var curr = Scheduler.Date.Now;
				//阶段起点
				var stepStart = role.CreateDayStartTime + Config.OpenDelay;
				if (curr < stepStart)
				{
					return true;
				}
				else
				{
					var interval = Config.Interval;
					var duration = Config.Duration;
					if (interval > 0)
					{
						//循环次数
						var loops = Scheduler.Date.GetPeriods(stepStart, interval, Config.IntervalUnit);
						if (Config.Loops > 0 && loops >= Config.Loops)
						{
							return true;
						}
						else
						{
							//将阶段起点推进至本阶段起点
							stepStart = Scheduler.Date.GetOffsetTime(stepStart, interval * loops, Config.IntervalUnit);
							//活动周期赋值
							var stepEnd = duration > 0
								? Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit)
								: Scheduler.Date.GetOffsetTime(stepStart, interval, Config.IntervalUnit);
							//是否需要重置
							if (stepStart != activity.StartTime || stepEnd <= curr)
								return true;
						}
					}
					else if(duration > 0)
                    {
						//活动周期赋值
						var stepEnd = Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit);
						//是否已过期
						if (stepEnd <= curr)
							return true;
					}
                }
				
			}
			else
            {
				// Other open types expire when the stored window differs from the clamped
				// StartTime/EndTime properties.
				return activity.StartTime != StartTime 
					|| activity.EndTime != EndTime;
			}

			return false;
		}

		/// <summary>
		/// 角色是否处于活动开启状态，不同于Scheduler.IsOpening
		/// </summary>
		/// <param name="role"></param>
		/// <returns></returns>
		private bool IsOpening(Role role)
        {
			// Adds per-role conditions on top of the global check: Common waits for the open
			// delay, Create needs the role to be inside a live cycle, and other types need nothing
			// more.
			if (!IsOpening())
				return false;

			switch (Config.OpenType)
            {
				case (int)GlobalData.OpenEvtType.Common:
					if (Config.OpenDelay > 0)
					{
						var start = App.OpenDayTime + Config.OpenDelay;
						return Scheduler.Date.Now >= start;
					}
					break;
				case (int)GlobalData.OpenEvtType.Create:
					{
						//当前时间
						var curr = Scheduler.Date.Now;
						//阶段起点
						var stepStart = role.CreateDayStartTime + Config.OpenDelay;
						if (curr < stepStart)
						{
							return false;
						}
						else
						{
							var interval = Config.Interval;
							var duration = Config.Duration;
							if (interval > 0)
							{
								//循环次数
								var loops = Scheduler.Date.GetPeriods(stepStart, interval, Config.IntervalUnit);
								if (Config.Loops > 0 && loops >= Config.Loops)
								{
									return false;
								}
								else
								{
									//将阶段起点推进至本阶段起点
									stepStart = Scheduler.Date.GetOffsetTime(stepStart, interval * loops, Config.IntervalUnit);
									var stepEnd = duration > 0
										? Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit)
										: Scheduler.Date.GetOffsetTime(stepStart, interval, Config.IntervalUnit);
									if (stepEnd <= curr)
									{
										return false;
									}
								}
							}
							else if(duration > 0)
                            {
								//活动周期赋值
								var stepEnd = Scheduler.Date.GetOffsetTime(stepStart, duration, Config.DurationUnit);
								if (stepEnd <= curr)
								{
									return false;
								}
							}
						}
					}
					break;
			}
			return true;
        }
		/// <summary>
		/// 活动开启时的处理
		/// </summary>
		/// <returns>初始化数据</returns>
		protected virtual DData Export(Role role)
		{
			// Creation-timed activities export an empty DData; their window data comes from
			// SyncForCreateRole. Other types write each value only when positive.
			var data = new DData();
            if (Config.OpenType != (int)GlobalData.OpenEvtType.Create)
            {
				if (Scheduler.StartTime > 0L)
					data.Set("st", Scheduler.StartTime);
				if (Scheduler.EndTime > 0L)
					data.Set("et", Scheduler.EndTime);
				if (Scheduler.Loops > 0)
					data.Set("lp", Scheduler.Loops);
				if (Scheduler.Step > 0)
					data.Set("sc", Scheduler.Step);
			}
			return data;
		}

		protected virtual void OnOpen(Role role, Activity activity)
        {
			
		}
		protected virtual void OnClose(Role role, Activity activity)
        {

        }

		protected virtual void OnStep(Role role, Activity activity)
        {

        }
		protected virtual void OnStart(TimeScheduler scheduler)
        {

        }
		protected virtual void OnStop(TimeScheduler scheduler)
        {

        }
		protected virtual void OnStep(TimeScheduler scheduler)
        {

        }

		private void NotifyStart(Role role)
		{
			// Roles that already hold the activity are skipped; creation-timed activities go
			// through SyncForCreateRole so the role gets its own window data.
			if (!role.HasActivity(Index) && IsOpening(role))
			{
                if (Config.OpenType == (int)GlobalData.OpenEvtType.Create)
                {
					SyncForCreateRole(role);
                }
                else
                {
					Start(role);
				}
			}
		}

		private void NotifyStop(Role role)
        {
			var activity = role.GetActivity(Index);
			// Only roles whose copy no longer matches the schedule are stopped, so a
			// creation-timed activity still inside a role's window is kept.
			if (activity != null && IsExpired(role, activity))
			{
				Stop(role, activity);
			}
		}

		private void NotifyStep(Role role)
		{
			// A step event fully re-syncs each role, which may also start, stop or restart its
			// activity.
			Sync(role);
		}

		private void OnStartEvent(TimeScheduler scheduler)
		{
			ETModel.Log.EventBlue($"[{scheduler.StartTimeDesc}] 常规活动({Name}/{ID}) 开启！！");
			// Order at start: log, refresh component state, run the scheduler hook, then broadcast
			// NotifyStart to roles under a label made of the event kind and Name.
			ActivityComponentSystem.RefreshState(SingleComponent<ActivityComponent>.Instance, this);
			OnStart(scheduler);
			SingleComponent<PlayerComponent>.Instance.BroadcastAction(role => NotifyStart(role), "start" + Name);
		}

		private void OnStopEvent(TimeScheduler scheduler)
		{
			// The stop event does not refresh the component state, unlike the start and step
			// events.
			ETModel.Log.EventBlue($"[{scheduler.EndTimeDesc}] 常规活动({Name}/{ID}) 结束！！");
			OnStop(scheduler);
			SingleComponent<PlayerComponent>.Instance.BroadcastAction(role => NotifyStop(role), "close" + Name);
		}

		private void OnStepEvent(TimeScheduler scheduler)
		{
			ETModel.Log.EventBlue($"[{scheduler.NextTimeDesc}] 常规活动({Name}/{ID}) 更新！！");
			ActivityComponentSystem.RefreshState(SingleComponent<ActivityComponent>.Instance, this);
			OnStep(scheduler);
			SingleComponent<PlayerComponent>.Instance.BroadcastAction(role => NotifyStep(role), "step" + Name);
		}


		/// <summary>
		/// 更新到时间，由子类实现
		/// </summary>
		public virtual void OnDaily(ETModel.Activity activity)
		{
		}

		public virtual void OnCharged(Role role, Activity activity, int no)
		{
		}

		/// <summary>
		/// 按选中的index进行领取奖励
		/// </summary>
		/// <param name="role"></param>
		/// <param name="no">选中的index</param>
		public virtual string DoBonus(Role role, int no)
        {
			// A missing activity returns the literal error string; an unknown no returns null
			// without granting anything. The claim flag is set before rewards are given.
			var activity = role.GetActivity(ID);
			if (activity == null)
			{
				return "Activity_Expired";
			}
			var conf = activity.GetConfig(no);
			if (conf != null)
			{
				activity.SetBonused(no, true);
				role.GiveBonus(conf.GetFinalBonusInfos(), this.Name);
				DoExtraBonus(role, activity, BuildExtraBonus(role, activity, conf, null));
				LogToDB(role, activity, no);
			}
			return null;
		}

		/// <summary>
		/// No lookup or checks here: the caller supplies the activity and config, and the claim is
		/// flagged and logged under config.No.
		/// </summary>
		public virtual void DoBonus(Role role, Activity activity, ActivityConfig config, int payload = 0)
		{
			activity.SetBonused(config.No, true);
			role.GiveBonus(config.GetFinalBonusInfos(), this.Name);
			DoExtraBonus(role, activity, BuildExtraBonus(role, activity, config, null));
			LogToDB(role, activity, config.No);
		}

		public virtual string DoBonusTask(Role role, int task)
        {
			var activity = role.GetActivity(ID);
			if (activity == null)
			{
				return "Activity_Expired";
			}
			// The task is flagged claimed before its config is read and its reward given; the
			// reward uses GetBonusInfos rather than the final bonus infos.
			activity.SetTaskBonused(task, true);
			var conf = activity.GetTaskConfig(task);
			role.GiveBonus(conf.GetBonusInfos(), Name);
			LogTask(role, activity, task);
			return null;
		}

		public virtual string DoBonusTaskAll(Role role, int group)
        {
			// The base grants nothing and returns an empty string; subclasses with grouped tasks
			// override it.
			return string.Empty;
        }

		public virtual string DoBonusShareTaskAll(Role role, Activity activity, int group)
        {
			if (!Config.HasShareTask)
					return string.Empty;
			var cat = Config.GetShareTaskCategory();
			if(!cat.HasGroup(group))
				return string.Empty;
			var bounds = cat.GetBounds(group);
			// Claims start at the group's first unclaimed index; a result above the upper bound is
			// taken to mean the whole group is claimed already.
			var first = ETModel.Activity.ShareTaskBonusFlag.FirstFalse(activity, bounds.Item2, bounds.Item1);
			if(first > bounds.Item2)
			{
				return string.Empty;
			}
			var infos = BonusInfos.Create();
			var p = activity.GetShareTaskProgress(GameWorld.I, group);
			// Claims run in index order and stop at the first entry whose Cond is above the
			// progress p. For example, with p 50 and conds 10, 30, 60, the first two are claimed
			// and the third ends the loop. Missing configs are skipped.
			for (int i = first; i <= bounds.Item2; i++)
			{
				var conf = cat.Get(i);
				if (conf != null)
				{
					if (p < conf.Cond)
						break;
					infos.Add(conf.GetBonusInfos());
					activity.SetShareTaskBonused(i, true);
					LogShareTask(role, activity, i); 
				}
			}
			if (infos.IsEmpty)
			{
				return "Activity_AllBonused";
			}
			// Rewards from every claimed entry are given in one grant after the loop; each claim
			// was already flagged and logged inside it.
			role.GiveBonus(infos.Export(), this.Name);

			return null;
		}

		protected virtual void DoExtraBonus(Role role, Activity activity, BonusInfos bonusInfos)
        {
			// Null or empty extras are skipped; others are granted tagged MagicType.ExtraBonus.
			if (bonusInfos == null || bonusInfos.IsEmpty)
				return;

			var infos = bonusInfos.Export();
			role.GiveBonus(infos, this.Name, MagicType.ExtraBonus);
		}

		protected virtual BonusInfos BuildExtraBonus(Role role, Activity activity, ActivityConfig config, BonusInfos bonus = null, bool msg = false)
        {
			// The base returns the passed accumulator unchanged, so by default there is no extra
			// reward; DoExpiredBonus feeds each result back in as the next call's accumulator.
			return bonus;
        }

		/// <summary>
		/// 按选中的index进行购买操作
		/// </summary>
		/// <param name="role"></param>
		/// <param name="no">选中的index</param>
		public virtual string DoBuy(Role role, int no)
        {
			var activity = role.GetActivity(ID);
			if (activity == null)
				return string.Empty;

			var conf = activity.GetConfig(no);

			//判断货币是否足够
			if (conf.Price > 0)
			{
				var price = conf.Price;
				// A set VipCheck and a role holding that feature card switch to VipPrice: with
				// Price 100 and VipPrice 80, such a role pays 80. CostItem 0 means payment in
				// diamonds, otherwise in that item.
				if(!string.IsNullOrEmpty(conf.VipCheck) && role.IsInFeatureCard(conf.VipCheck))
					price = conf.VipPrice;
                if (conf.CostItem == 0)
					role.UseDiamond(price, this.Name);
				else
					role.Cost(conf.CostItem, price, this.Name);
			}

			//活动购买或消耗记录
			if (!conf.IsNoLimit())
			{
				//活动进度
				if (activity is IShopSaleOnce)
                {
					activity.SetBonused(no, true);
				}
                else
                {
					activity.AddProgress(no, 1);
				}
			}

			//发送奖励
			role.GiveBonus(conf.GetBonusInfos(), this.Name);
			LogToDB(role, activity, no);
			return null;
		}

		/// <summary>
		/// 按支付toB进行购买操作
		/// </summary>
		/// <param name="role"></param>
		/// <param name="num"></param>
		public virtual string DoBuyScore(Role role, int num)
        {
			var activity = role.GetActivity(ID);
			if (activity == null)
				return string.Empty;

			// Each unit costs 10 diamonds and adds one progress: num 3 spends 30 diamonds and adds
			// 3.
			var cost = num * 10;
			role.UseDiamond(cost, this.Name);
			activity.AddProgressValue(num);
			return null;
		}

		/// <summary>
		/// 自动领取奖励
		/// </summary>
		/// <param name="role"></param>
		public virtual void DoAutoBonus(Role role)
		{
			var activity = role.GetActivity(ID);
			if (activity != null)
			{
				// Passing expired false sends rewards through role.SendBonus instead of posting a
				// mail.
				DoExpiredBonus(role, activity, false);
			}
		}

		/// <summary>
		/// Marks and logs a claim without granting any reward.
		/// </summary>
		public void SetBonused(Role role, Activity activity, int no)
		{
			activity.SetBonused(no, true);
			LogToDB(role, activity, no);
		}


		/// <summary>
		/// 自动领取已完成奖励
		/// </summary>
		/// <param name="role"></param>
		/// <param name="activity"></param>
		/// <param name="expired"></param>
		protected virtual void DoExpiredBonus(Role role, Activity activity, bool expired = true)
		{
			var configs = activity.GetConfigs();
			if (configs != null)
			{
				var bonus = BonusInfos.Create();
				BonusInfos extraBonus = null;
				foreach (var p in configs)
				{
					// Entry 0 is never auto-claimed.
					if (p.Key == 0)
						continue;

					// Each finished, unclaimed entry is flagged and logged on its own, but all
					// rewards are merged into one send after the loop.
					if (!activity.IsBonused(p.Key) && activity.IsFinish(p.Key))
					{
						//记录领取，日志
						activity.SetBonused(p.Key, true);
						LogToDB(role, activity, p.Key, expired);
						//发邮件
						bonus.Add(p.Value.GetBonusInfos());
						extraBonus = BuildExtraBonus(role, activity, p.Value, extraBonus);
					}
				}
                var infos = bonus.Export();
                // Nothing is sent when no entry qualified; extra rewards go out only together with
                // a base reward.
                if (infos.Count > 0)
                {
                    SendBonus(role, infos, expired);
					DoExtraBonus(role, activity, extraBonus);
				}
			}
		}

		protected virtual void DoExpiredTaskBonus(Role role, Activity activity, bool expired = true)
		{
			var configs = activity.GetTasks();
			if (configs != null)
			{
                BonusInfos bonus = BonusInfos.Create();
                foreach (var p in configs)
				{
                    // Free tasks are never auto-claimed here.
                    if (p.Value.IsFree)
						continue;

                    if (!activity.IsTaskBonused(p.Key) && activity.IsTaskFinish(p.Key))
					{
						//记录领取，日志
						activity.SetTaskBonused(p.Key, true);
						LogTask(role, activity, p.Key, expired);
						//发邮件
						bonus.Add(p.Value.GetBonusInfos());
					}
				}
                if (!bonus.IsEmpty)
                {
                    SendBonus(role, bonus.Export(), expired);
                }
			}
		}

        public void SendBonus(Role role, BonusInfo bonusInfo)
        {
            role.SendBonus(bonusInfo, this.MailTitle, this.MailOverflow, null, this.Name);
        }

        public void SendBonus(Role role, List<BonusInfo> bonusInfos)
        {
            role.SendBonus(bonusInfos, this.MailTitle, this.MailOverflow, null, this.Name);
        }

        protected virtual void SendBonus(Role role, IList<BonusInfo> bonusInfos, bool expired = true)
        {
            // Expired rewards are posted as a personal mail with MailTitle and MailContent;
            // otherwise they go to the role directly with the overflow text for a full bag.
            if (expired)
            {
                MailComponentSystem.Post(Mail.Personal.Create(this.MailTitle, this.MailContent)
                    .SetAttach(bonusInfos, this.Name), role.Guid);
            }
            else
                role.SendBonus(bonusInfos, this.MailTitle, this.MailOverflow, null, this.Name);
        }



        /// <summary>
        /// Empty hook for subclasses that reset a role's activity.
        /// </summary>
        public virtual void DoReset(Role role, ETModel.Activity activity)
        {
		}

		/// <summary>
		/// Every claim is written to both the activity log and the TA tracker with the same
		/// activity ID and entry number.
		/// </summary>
		protected void LogToDB(Role role, Activity activity, int no, bool expired = false, bool vip = false)
		{
			LogUtil.LogActivity(role.Player, this.ID, no, expired, vip);
			TA.LogActivity(role.Player, this.ID, no);//TDA埋点
		}

        protected void LogTask(Role role, Activity activity, int task, bool expired = false, bool vip = false)
        {
            // Tasks log as 10000 plus the task number, so task 3 logs as 10003, and share tasks
            // use 20000, which keeps them apart from plain entry numbers as long as those stay
            // below 10000.
            int no = 10000 + task;
			LogToDB(role, activity, no, expired, vip);
		}

        protected void LogShareTask(Role role, Activity activity, int task, bool expired = false, bool vip = false)
        {
            int no = 20000 + task;
			LogToDB(role, activity, no, expired, vip);
		}
	}
}
