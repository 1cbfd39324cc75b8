namespace ETModel
{
	public static class MsgEventExtension
	{
		/// <summary>
		/// The published message name is the member's own name, e.g. "UnitDie".
		/// </summary>
		public static string EventName(this MsgEvent self)
		{
			return self.ToString();
		}
	}
}
