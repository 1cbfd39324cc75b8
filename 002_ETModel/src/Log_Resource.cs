namespace ETModel
{
	/// <summary>
	/// 资源变化日志: one gain or spend of a currency, item, unit or equip of a role. Kind names
	/// the resource ("Diamond", "Item", "Unit"...); ClassId and IID say which one, where it has
	/// them; FromType is the caller's finer source code, or 0.
	/// </summary>
	public class Log_Resource : LogSource<Log_Resource>
	{
		public string Kind { get; set; }
		public int ClassId { get; set; }
		public string IID { get; set; }
		public int FromType { get; set; }

		public void Log(Role role, string kind, int classId, string iid, long current, long num, string from, bool isGot, int fromType = 0)
		{
			Kind = kind;
			ClassId = classId;
			IID = iid;
			FromType = fromType;
			Log(role, current, num, from, isGot);
		}
	}
}
