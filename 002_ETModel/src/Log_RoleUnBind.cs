namespace ETModel
{
	/// <summary>
	/// 角色解绑日志: a role unbound from its account in a district (login server, no role loaded).
	/// </summary>
	public class Log_RoleUnBind : LogBase<Log_RoleUnBind>
	{
		public string Account { get; set; }
		public int DistId { get; set; }

		public void Log(string account, string role, int distId)
		{
			Guid = role;
			Account = account;
			DistId = distId;
			LogTime = DateMgr.Game.NowFormat;
			Save();
		}
	}
}
