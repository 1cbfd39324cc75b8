/*
 * On close, sweeps a role's unclaimed new-spring sign rewards into one mail. Daily rewards are
 * checked with CheckDailyReward, and step rewards are keyed by their Cond through StepValue. All
 * of them are merged by item class. A charge event (id 10002) adds one retroactive sign while the
 * theme is open, and only once, through the IsAdd flag.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public class Theme_NewSpringSign : Theme_Common
	{
		private static string Mail_NewSpringSignTitle = ETModel.Mail.Localize("Mail_NewSpringSignTitle");
		private static string Mail_NewSpringContent = ETModel.Mail.Localize("Mail_NewSpringContent");

		protected override void OnClose(ETModel.Role role, ETModel.Theme theme)
		{
			// The base close logic runs before this sweep.
			base.OnClose(role, theme);

			ETModel.ThemeNewSpringSign themeSpringSign = theme as ETModel.ThemeNewSpringSign;
			if (themeSpringSign != null)
			{
				Dictionary<int, int> bonusList = new Dictionary<int, int>();
				foreach (var config in themeSpringSign.GetCategory().Values)
				{
					// Config No is 1-based, while the daily check takes a 0-based index, so No 1
					// checks index 0.
					if (!themeSpringSign.IsBonused(config.No) && themeSpringSign.CheckDailyReward(config.No - 1))
					{
						themeSpringSign.SetBonused(config.No, true);
						var bonusInfos = config.GetBonusInfos();
						if (bonusInfos != null && bonusInfos.Count > 0)
						{
							foreach (var bInfo in bonusInfos)
							{
								if (!bonusList.ContainsKey(bInfo.ClassId))
									bonusList.Add(bInfo.ClassId, 0);
								bonusList[bInfo.ClassId] += bInfo.Amount;
							}
						}
					}
				}

				// The step rewards come from the theme's second config category, looked up by
				// theme ID.
				var configs = ThemesConfigCategory.Instance.Get(theme.ID);
				if (configs != null)
				{
					var bonuss = configs.GetCategory2<ThemeConfigCategory>().Values;
					if (bonuss != null && bonuss.Count > 0)
					{
						foreach (var bonus in bonuss)
						{
							// The step flag is set before its rewards are added, so each Cond pays
							// once.
							if (!ETModel.ThemeNewSpringSign.StepValue.Check(theme, bonus.Cond) && themeSpringSign.CheckStepReward(bonus.Cond))
							{
								ETModel.ThemeNewSpringSign.StepValue.Set(theme, bonus.Cond, true);
								var bonusInfos = bonus.GetBonusInfos();
								if (bonusInfos != null && bonusInfos.Count > 0)
								{
									foreach (var bInfo in bonusInfos)
									{
										if (!bonusList.ContainsKey(bInfo.ClassId))
											bonusList.Add(bInfo.ClassId, 0);
										bonusList[bInfo.ClassId] += bInfo.Amount;
									}
								}
							}
						}
					}
				}

				// Rewards for the same ClassId from both loops are summed into one entry.
				if (bonusList.Count > 0)
				{
					List<ETModel.BonusInfo> bonus = new List<ETModel.BonusInfo>();
					foreach (var b in bonusList)
						bonus.Add(ETModel.BonusInfo.Build(b.Key, b.Value, 0));

					// The mail is stamped with the current game time, and the attachment is
					// labelled "GM".
					MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_NewSpringSignTitle, Mail_NewSpringContent, null).SetAttach(bonus, "GM", false).SetSendTime(ETModel.DateMgr.Game.Now), role.Guid);
				}
			}
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// It is paired with the UnRegister in OnDispose, which passes a handler of the same
			// signature.
			ETModel.Game.EventSystem.Register<ETModel.Role, int>(10002, RoleRecordCharged);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			ETModel.Game.EventSystem.UnRegister(10002, new System.Action<ETModel.Role,int>(RoleRecordCharged));
		}

		private void RoleRecordCharged(ETModel.Role role, int amount)
		{
			ETModel.Theme theme = role.GetTheme(ID);
			if (theme == null)
				return;

			var themeSpringSign = theme as ETModel.ThemeNewSpringSign;
			// IsAdd makes the extra sign one-time, and the charged amount does not affect it.
			if (themeSpringSign != null && themeSpringSign.IsOpening() && !themeSpringSign.IsAdd)
			{
				themeSpringSign.IsAdd = true;
				themeSpringSign.Retroactive += 1;
			}
		}
	}
}
