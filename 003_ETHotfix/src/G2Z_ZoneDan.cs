namespace ETHotfix
{
	/// <summary>
	/// Requests a game server sends to the zone dan server; each is the IMSGID of the zone
	/// handler.
	/// </summary>
	public enum G2Z_ZoneDan : ushort
	{
		DanJoin = IMSGID.CMD_G2CS_ZONEDAN_JOIN,
		Match = IMSGID.CMD_G2CS_ZONEDAN_MATE,
		GiveUp = IMSGID.MSG_G2CS_ZONEDAN_REMOVE_BATTLE,
		Finish = IMSGID.CMD_G2CS_ZONEDAN_BATTLE_OVER,
	}
}
