namespace ETModel
{
	/// <summary>
	/// 角色转移日志: a role moved from one account to another in a district (login server, no role
	/// loaded).
	/// </summary>
	public class Log_RoleTransfer : LogBase<Log_RoleTransfer>
	{
		public string Account { get; set; }
		public string NewAccount { get; set; }
		public int DistId { get; set; }

		public void Log(string account, string newAccount, string role, int distId)
		{
			Guid = role;
			Account = account;
			NewAccount = newAccount;
			DistId = distId;
			LogTime = DateMgr.Game.NowFormat;
			Save();
		}
	}
}
