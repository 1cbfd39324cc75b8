namespace ETHotfix
{
	/// <summary>
	/// Guide unlock ids (Player.IsUnlock / DoUnlock). No file fixes their values; they take the ids after
	/// UnlockKind's last one (MaxUnlock 204).
	/// </summary>
	public static class GuideEnum
	{
		public const int G_FusionEntry = 204;
		public const int G_ShenDian_Part_1 = 205;
	}
}
