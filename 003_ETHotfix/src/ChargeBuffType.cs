namespace ETHotfix
{
	/// <summary>
	/// Privilege pack 2 kinds, numbered as the battle types whose ChargeBuff2Config row they name
	/// (AddChargeBuff2Times takes a battle type). Item49 is BattleType.HolyVault.
	/// </summary>
	public static class ChargeBuffType
	{
		public const int Item49 = (int)BattleType.HolyVault;
	}
}
