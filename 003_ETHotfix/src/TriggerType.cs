namespace ETHotfix
{
	/// <summary>
	/// Buff trigger types compared with a buff's MethodTriggerType.
	/// </summary>
	public static class TriggerType
	{
		public const MethodTriggerType Active = MethodTriggerType.Active;
	}
}
