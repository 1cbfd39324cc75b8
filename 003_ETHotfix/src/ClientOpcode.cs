namespace ETHotfix
{
	/// <summary>
	/// Client command ids of battles and the maze; each is its MSGID entry.
	/// </summary>
	public static class ClientOpcode
	{
		public const ushort CMD_BALANCE_GAME = MSGID.BALANCE_GAME;
		public const ushort CMD_JUMP_BATTLE = MSGID.JUMP_BATTLE;
		public const ushort CMD_MAZE_ASSISTANT = MSGID.CMD_MAZE_ASSISTANT;
		public const ushort CMD_MAZE_BATTLE = MSGID.CMD_MAZE_BATTLE;
		public const ushort CMD_MAZE_BATTLE_JUMP = MSGID.CMD_MAZE_BATTLE_JUMP;
		public const ushort CMD_MAZE_BATTLE_START = MSGID.CMD_MAZE_BATTLE_START;
		public const ushort CMD_MAZE_NEXT = MSGID.CMD_MAZE_NEXT;
		public const ushort CMD_MAZE_SELECT_REMAINS = MSGID.CMD_MAZE_SELECT_REMAINS;
		public const ushort CMD_MAZE_SELECT_REMAINS_POINT = MSGID.CMD_MAZE_SELECT_REMAINS_POINT;
		public const ushort CMD_MAZE_STOREY_REWARD = MSGID.CMD_MAZE_STOREY_REWARD;
		public const ushort CMD_START_BATTLE = MSGID.START_BATTLE;
	}
}
