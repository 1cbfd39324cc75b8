namespace ETHotfix
{
	/// <summary>
	/// Battle attribute names (each value is its own name), and the app roles a config category
	/// loads on.
	/// </summary>
	public static class Constant
	{
		public const string FinalDamagePlus = "FinalDamagePlus";
		public const string Atn = "Atn";
		public const string Int = "Int";
		public const string Hp = "Hp";
		public const string Def = "Def";
		public const string Res = "Res";
		public const string Damage = "Damage";
		public const string FinalDamageEx = "FinalDamageEx";
		public const string HpPercentPlus = "HpPercentPlus";
		public const string BossHpPercentPlus = "BossHpPercentPlus";

		/// <summary>
		/// App role bits for the Config attribute; Both is the clients and the game server.
		/// </summary>
		public static class ConfigRange
		{
			public const int Both = (int)(AppType.ClientM | AppType.ClientH | AppType.GameServer);
			public const int Theme = (int)AppType.GameServer;
			public const int ClientCustom = (int)AppType.ClientH;
		}
	}
}
