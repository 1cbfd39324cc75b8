namespace ETModel
{
	/// <summary>
	/// 行为日志: one event of a role (login, charge, level up...), with its details as JSON.
	/// </summary>
	public class Log_Action : LogBase<Log_Action>
	{
		public string Kind { get; set; }
		public string Args { get; set; }

		public void Log(Role role, string kind, DData args)
		{
			Kind = kind;
			Args = args.ToString();
			Log(role);
		}

		/// <summary>
		/// For an order whose role is not loaded: the owner saved with the order stands in for
		/// it.
		/// </summary>
		public void Log(OrderComponent.Owner owner, string kind, DData args)
		{
			Guid = owner.Guid;
			Name = owner.Name;
			Level = owner.Level;
			LogTime = DateMgr.Game.NowFormat;
			Kind = kind;
			Args = args.ToString();
			Save();
		}
	}
}
