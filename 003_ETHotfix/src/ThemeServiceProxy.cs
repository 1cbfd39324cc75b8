/*
 * Game-server proxy for the Theme area. Each lucky-code command looks up the role's ThemeLuckyCode
 * by the id in args, checks it locally, and only then forwards the request to the area server. The
 * exchange command changes local theme state only after the area server replies with success.
 */
using ETModel;

namespace ETHotfix
{
	[PlayServiceProxy(AppType.GameServer, (int)AreaType.Theme)]
	public class ThemeServiceProxy : GamePlayServiceProxy
	{
		protected class CommandAttribute : RoleCommandAttribute
		{
			public CommandAttribute(ushort msgId) : base((ushort)Command.Theme, msgId)
			{
			}
		}

		/// <summary>
		/// 领取幸运大抽奖
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_LUCKY_CODE_EXCHANGE)]
		public async ETTask<DData> CMD_AREA_LUCKY_CODE_EXCHANGE(Role role, DData args)
		{
			int index = args.QueryInt("index");
			int themeId = args.QueryInt("id");
			ThemeLuckyCode theme = role.GetTheme<ThemeLuckyCode>(themeId);

			// A non-null string from the check is returned to the client as the error code, and
			// null lets the exchange go ahead. The theme is passed to the check as returned, even
			// when GetTheme gives null.
			string errorCode = SingleComponent<ThemeComponent>.Instance.CheckLuckyCodeExchange(role, theme, index);
			if (errorCode != null)
			{
				return ResponseUtil.CommonError(errorCode);
			}
			// Adds the role's ActorId to the client's args, so the area server receives it
			// together with index and id.
			args.Set("role", role.ActorId);

			var response = await SendArea((ushort)AreaMsgCode.LUCK_CODE_EXCHANGE, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			// The task is marked bonused and the returned "value" is stored as the code only after
			// the area call succeeds. A failed call leaves the task unclaimed.
			theme.SetTaskBonused(index);
			int code = response.QueryInt("value");
			theme.SetCode(index, code);
			return response;
		}

		/// <summary>
		/// 参与幸运大抽奖
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_LUCKY_CODE_DISPLAY)]
		public async ETTask<DData> CMD_AREA_LUCKY_CODE_DISPLAY(Role role, DData args)
		{
			int themeId = args.QueryInt("id");
			var theme = role.GetTheme<ThemeLuckyCode>(themeId);
			// A missing or closed theme gets CommonError with an empty string. Otherwise the args
			// are forwarded to the area server unchanged and its reply is returned.
			if (theme == null || !theme.IsOpening())
			{
				return ResponseUtil.CommonError("");
			}
			return await SendArea((ushort)AreaMsgCode.LUCK_CODE_DISPLAY, args);
		}

		/// <summary>
		/// 领取幸运大抽奖
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_LUCKY_CODE_BOARD)]
		public async ETTask<DData> CMD_AREA_LUCKY_CODE_BOARD(Role role, DData args)
		{
			int themeId = args.QueryInt("id");
			var theme = role.GetTheme<ThemeLuckyCode>(themeId);
			if (theme == null || !theme.IsOpening())
			{
				return ResponseUtil.CommonError("");
			}
			return await SendArea((ushort)AreaMsgCode.LUCK_CODE_BOARD, args);
		}
	}
}
