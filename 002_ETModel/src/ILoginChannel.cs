namespace ETModel
{
	/// <summary>
	/// A login channel: checks a client's login against the channel's accounts and reports the
	/// player's login, logout and charges to it.
	/// </summary>
	public abstract class ILoginChannel
	{
		public abstract string Channel { get; }

		public abstract ETTask<string> CheckLogin(string account, int distId, DData args);

		/// <summary>
		/// A channel without a login of its own answers the same error as an unknown channel.
		/// </summary>
		public virtual async ETTask<DData> Login(DData args)
		{
			return ResponseUtil.CommonError("Server_Login_Bad_Channel");
		}

		public virtual void ReportLogin(Player player)
		{
		}

		public virtual void ReportLogout(Player player)
		{
		}

		public virtual void ReportCharge(Player player, int amount)
		{
		}
	}
}
