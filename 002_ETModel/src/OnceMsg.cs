namespace ETModel
{
	/// <summary>
	/// A keyed subscription of MsgManager.Once: its owner, event and id.
	/// </summary>
	public class OnceMsg
	{
		public long Owner;
		public string EventId;
		public long Id;
	}
}
