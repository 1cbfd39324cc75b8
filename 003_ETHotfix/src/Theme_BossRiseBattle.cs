/*
 * Boss rise battle theme, driven by a ChainTimer instead of the single delayed timer of
 * Theme_Balance. The timer's state gives the current stage and says whether battle is allowed.
 * Each state change refreshes the rank date. The balance state triggers Balance, which leads to
 * DoRankBonus. That method mails each ranked role the RankBonusConfig reward for its stage and
 * rank.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class Theme_BossRiseBattle : Theme_RankStepTask
	{
		public ChainTimer Timer;
		public override int Stage { get => BossRiseBattleState.GetStage(Timer.State); }

		public override bool CheckRule()
		{
			return BossRiseBattleState.IsBattle(Timer.State);
		}

		protected override void OnStep(Role role, Theme theme)
		{
			base.OnStep(role, theme);
			// The shared progress holds the stage minus one, e.g. stage 3 stores 2. When the stage
			// changes, both per-stage progress values are reset to 0.
			int value = Stage - 1;
			if (theme.ShareProgValue != value)
			{
				theme.ShareProgValue = value;
				theme.ProgValue2 = 0;
				theme.ProgValue3 = 0;
			}
		}

		protected override void StartTimer()
		{
			// Any previous chain timer is disposed, so a restart does not leave an old timer
			// running. The base StartTimer is not called, so no Theme_Balance timer is armed.
			Timer?.Dispose();
			Timer = BossRiseBattleTimerConfig.CreateTimer(Config, StartTime);
			Timer.SetHandler(OnTimer).Start();
			SetupRankDate(Timer);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			Timer?.Dispose();
			Timer = null;
		}

		protected void SetupRankDate(ChainTimer timer)
		{
			// The rank date is the start time of the rank period linked to the timer's current
			// state.
			m_RankDate = timer.GetStateTime(BossRiseBattleState.GetRankStartState(timer.State));
		}

		private void OnTimer(ChainTimer timer)
		{
			SetupRankDate(timer);
			if (BossRiseBattleState.IsBalance(timer.State))
			{
				Balance(RankDate);
			}
		}

		public override void DoRankBonus(IEnumerable<RankRecord> datas, long time, long rankDate = 0)
		{
			// The rank date is mapped back to a timer state. A negative state means the date falls
			// outside the timer's schedule: an error is logged and no rewards are sent.
			int timeState = Timer.GetTimeState(rankDate);
			if (timeState < 0)
			{
				Log.Error($"主题活动({Name}/{ID})结算排行时间异常{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}");
				return;
			}

			int stage = BossRiseBattleState.GetStage(timeState);
			RankBonusConfigCategory category = Config.GetCategory<RankBonusConfigCategory>();
			foreach (RankRecord data in datas)
			{
				RankBonusConfig config = category.GetRankBonus(stage, data.Rank);
				if (config == null)
				{
					return;
				}

				MailComponentSystem.Post(Mail.Personal.Create(GetRankMailTitle(), GetRankMailContent(data, stage)).SetAttach(config.GetBonusList(), Name).SetSendTime(time), data.Guid);
			}
		}

		protected string GetRankMailContent(RankRecord record, int stage)
		{
			string desc = Config.GetDesc();
			if (string.IsNullOrEmpty(desc))
			{
				desc = Name;
			}
			// When the config has no description, the theme name is used. The title key includes
			// the theme ID and stage, e.g. BossRiseTitle_5_2.
			return Mail.Localize("Mail_BossRiseRank", desc, $"BossRiseTitle_{ID}_{stage}", record.Rank);
		}
	}
}
