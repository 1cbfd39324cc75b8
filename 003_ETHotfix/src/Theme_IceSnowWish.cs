/*
 * Handles an ice-snow wish event for each role. A charge event (id 10002) marks the first
 * configured tier as selected on the role's theme. On each step, if the theme is server-activated,
 * and again at expiry, all selected tiers become one personal mail, and then the selection is
 * cleared. The handler registered in OnInitialized is removed with the same signature in
 * OnDispose.
 */
namespace ETHotfix
{
	public class Theme_IceSnowWish : Theme_Expired
    {
		public const string Mail_IceSnowWishTittle = "Mail_IceSnowWishTittle";
		public const string Mail_IceSnowWishContent = "Mail_IceSnowWishContent";

		/// <summary>
		/// Virtual so that subclasses can swap in their own mail keys; these are localized only
		/// when the mail is built.
		/// </summary>
		public virtual string MailWishTittle => Mail_IceSnowWishTittle;
		public virtual string MailWishContent => Mail_IceSnowWishContent;

		protected override void OnInitialized()
		{
            ETModel.Game.EventSystem.Register<ETModel.Role, int>(10002, RoleRecordCharged);
        }

		protected override void OnDispose()
		{
			ETModel.Game.EventSystem.UnRegister(10002, new System.Action<ETModel.Role,int>(RoleRecordCharged));
		}

		protected override void OnStep(ETModel.Role role, ETModel.Theme theme) 
		{
			if (IsServerActivated(theme)) DoExpireTaskBonus(role, theme);
        }

		protected override void DoExpiredBonus(ETModel.Role role, ETModel.Theme theme, bool expired = true)
		{
			DoExpireTaskBonus(role, theme, expired);
        }

		protected override void DoExpireTaskBonus(ETModel.Role role, ETModel.Theme theme, bool expired = true)
		{
			var iceSnow = theme as ETModel.IceSnowWish;
			// SelectBonus is a bit mask checked per config key; when it is zero no mail is sent,
			// but it is still reset to 0 afterwards.
			if (iceSnow.SelectBonus > 0)
			{
				System.Collections.Generic.List<ETModel.BonusInfo> bonus = new System.Collections.Generic.List<ETModel.BonusInfo>();
				foreach (var config in iceSnow.GetConfigs())
				{
					// Every tier whose key bit is set adds its bonuses, so with two tiers selected
					// both reward lists go into the same mail.
					if (ETModel.BitsHelper.CheckBit(iceSnow.SelectBonus, config.Key))
						bonus.AddRange(config.Value.GetBonusInfos());
				}

				var themeConfig = iceSnow.GetConfig();
                // The mail goes to the theme's Domain.Guid and is stamped with the start of the
                // current game day rather than the current time.
                MailComponentSystem.Post(ETModel.Mail.Personal.Create(
                    ETModel.Mail.Localize(MailWishTittle), ETModel.Mail.Localize(MailWishContent), null
                    ).SetAttach(bonus, themeConfig.Name, false).SetSendTime(ETModel.DateMgr.Game.GetDayStartTime()), theme.Domain.Guid);
            }

			//清空档位选择
			iceSnow.SelectBonus = 0;
		}

		private void RoleRecordCharged(ETModel.Role role, int amount)
		{
			//把当前期间段档位选中
			ETModel.IceSnowWish iceSnow = role.GetTheme(ID) as ETModel.IceSnowWish;
			// Roles without this theme are ignored; the charged amount is not used, and only the
			// first config tier is ever selected here.
			if (iceSnow != null)
				iceSnow.SetBonusSelect(iceSnow.GetFirstConfig().Id, true);
		}
    }
}
