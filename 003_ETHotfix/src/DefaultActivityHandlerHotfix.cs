/*
 * Holds the concrete activity handlers built on AActivityHandler: a plain one, two that settle
 * finished but unclaimed rewards or tasks when a role's record closes, a review-only variant, a
 * daily-charge handler that adds charge-derived progress and settles tasks daily, and a daily-sign
 * handler with its own claim rules.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// 通用活动处理
	/// </summary>
	public class Activity_Common : AActivityHandler
	{
	}
	/// <summary>
	/// 通用过期领取奖励
	/// </summary>
	public class Activity_Expired : AActivityHandler
	{
		protected override void OnClose(Role role, Activity activity)
		{
			// Finished, unclaimed rewards are mailed (expired defaults to true) before the base
			// Stop removes the record.
			DoExpiredBonus(role, activity);
		}
	}
	/// <summary>
	/// 通用过期领取任务奖励
	/// </summary>
	public class Activity_ExpiredTask : AActivityHandler
	{
		protected override void OnClose(Role role, Activity activity)
		{
			DoExpiredTaskBonus(role, activity);
		}
	}
	/// <summary>
	/// 仅供审核期间开启的活动
	/// </summary>
	public class Activity_Review : Activity_Common 
	{
        public override bool IsOpening()
        {
            // Config.Disable is ignored here; the review flag alone gates the activity.
            return this.Scheduler.IsOpening && App.IsInReview;
        }

        protected override void OnScheduling()
        {
			// Set during OnScheduling, before the scheduler starts, so the scheduler is disabled
			// whenever the app is not in review.
			Scheduler.Disable = !App.IsInReview;
        }
    }

	/// <summary>
	/// 每日充值
	/// </summary>
	public class Activity_DailyCharge : AActivityHandler
	{
        protected override void OnInitialized()
        {
			// The subscription made here is undone in OnDispose with the same handler and event
			// id.
			ETModel.Game.EventSystem.Register<Role, int>(10002, OnRecordCharged);
		}
        protected override void OnDispose()
        {
			ETModel.Game.EventSystem.UnRegister(10002, new Action<Role, int>(OnRecordCharged));
		}

        /// <summary>
        /// 每日任务处理
        /// </summary>
        /// <param name="activity"></param>
        public override void OnDaily(Activity activity)
        {
			// The activity's owning role is its Domain.
			DoExpiredTaskBonus(((IRoleEntity)activity).Domain, activity);
		}

		private void OnRecordCharged(Role role, int amount)
		{
			Activity activity = role.GetActivity(ID);
			if (activity != null)
            {
				// Each recorded charge adds its VIP experience value to the record's progress.
				activity.ProgValue += ChargeConfig.GetVipExp(amount);
			}
        }
		protected override void DoExpiredTaskBonus(Role role, Activity activity, bool expired = true)
		{
			var configs = activity.GetTasks();

			if (configs != null)
			{
                {
					BonusInfos bonus = BonusInfos.Create();
					var sev = activity.GetTaskCategory();
					var last = sev.GetMax().Cond;
					foreach (var p in configs)
					{
						if (p.Value.IsFree)
							continue;

						// The entry whose TaskId is 1091 stays unsettled while the record's Step
						// is below the Cond of the category's highest entry.
						if(p.Value.TaskId == 1091 && activity.Step < last)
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
		}
	}

	/// <summary>
	/// 每日签到
	/// </summary>
	public class Activity_DailySign : Activity_Common
	{
		public override string DoBonus(Role role, int no)
        {
			var activity = role.GetActivity<ActivityDailySign>(ID);
			if (activity == null)
			{
				return "Activity_Expired";
			}
			// Numbers below 40 are day entries; a day entry equal to ProgValue also adds one
			// DailyTimes. Numbers of 40 and up are VIP entries at no - 40, so 42 marks VIP entry
			// 2.
			if (no < 40)
			{
				activity.SetBonused(no, true);
				if(no == ((Activity)activity).ProgValue)
                {
					++activity.DailyTimes;
				}
			}
            else
            {
				activity.SetVipBonused(no - 40, true);
			}
			var conf = activity.GetConfig(no);
			role.GiveBonus(conf.GetFinalBonusInfos(), this.Name);
			LogToDB(role, activity, no);
			return null;
		}

	}
}
