namespace ETModel
{
	/// <summary>
	/// Buff helpers that the battle's buff table imports with using static; none is in use yet.
	/// </summary>
	public static class Buff
	{
	}
}
