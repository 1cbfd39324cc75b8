/*
 * Routes theme-event requests from a role to their handlers. Each class overrides RoleCommand and
 * pairs a fixed numeric ID from GetMsgID with a ProcessCommand that passes the role and its DData
 * arguments to a static method on ThemeComponentSystem. Every one of these calls hands over the
 * ThemeComponent from SingleComponent<ThemeComponent>.Instance, so all commands here read and
 * change that one shared component instead of keeping state of their own. The handler's
 * ETTask<DData> is returned as is, so the reply and any failure come straight from
 * ThemeComponentSystem. The classes have no fields and need no call order among themselves.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Starts the 1464–1473 block used by the theme score, assign and carnival commands. Every ID
	/// returned in this file is distinct, so a new command should take a number that none of these
	/// classes already returns.
	/// </summary>
	public class CMD_THEME_BUY_SCORE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1464;
		}
		
		/// <summary>
		/// This override does no work on the request itself; it only supplies the shared
		/// ThemeComponent. Any change to what the command does belongs in the matching
		/// ThemeComponentSystem method, not here.
		/// </summary>
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BUY_SCORE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1465, right after the score command, and shares the same ThemeComponent instance with
	/// CMD_THEME_ASSIGN_GET, so both handlers act on one component.
	/// </summary>
	public class CMD_THEME_ASSIGN_SET : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1465;
		}
		
		/// <summary>
		/// There is no await here. Returning the handler's ETTask directly means this method is not
		/// async and adds no state machine or extra step around the call.
		/// </summary>
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_ASSIGN_SET(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1466, the neighbour of the assign set command's 1465.
	/// </summary>
	public class CMD_THEME_ASSIGN_GET : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1466;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			// The args are passed through unread. Whatever keys the request must carry are read
			// only inside ThemeComponentSystem.CMD_THEME_ASSIGN_GET.
			return ThemeComponentSystem.CMD_THEME_ASSIGN_GET(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The carnival commands from here through CMD_CARNIVAL_DUNGEON_BALANCE use 1467–1473 and 1492.
	/// Their IDs do not follow the order in which the classes are declared.
	/// </summary>
	public class CMD_CARNIVAL_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1467;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			// SingleComponent<ThemeComponent>.Instance is read on every call, not cached in a
			// field, so the handler gets whatever instance is current when the request runs.
			return ThemeComponentSystem.CMD_CARNIVAL_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1468. The card commands use 1468, 1469, 1470 and 1473, with the dungeon commands
	/// filling the gap between them.
	/// </summary>
	public class CMD_CARNIVAL_CARD_START : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1468;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_CARD_START(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1469, between card start at 1468 and card balance at 1470.
	/// </summary>
	public class CMD_CARNIVAL_CARD_VERIFY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1469;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_CARD_VERIFY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1470, the last of the consecutive card IDs; the next card command jumps to 1473.
	/// </summary>
	public class CMD_CARNIVAL_CARD_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1470;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_CARD_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Returns 1473 even though it is declared before the classes returning 1471 and 1472. In this
	/// file, ID order and declaration order differ.
	/// </summary>
	public class CMD_CARNIVAL_CARD_BUY_TIMES : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1473;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_CARD_BUY_TIMES(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1471, one above card balance.
	/// </summary>
	public class CMD_CARNIVAL_DUNGEON_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1471;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_DUNGEON_BATTLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1492, outside the 1467–1473 carnival run and one above the 1491 used by
	/// CMD_RALLY_MATCH_MODEL.
	/// </summary>
	public class CMD_CARNIVAL_DUNGEON_JUMP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1492;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_DUNGEON_JUMP(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1472, which closes the gap below the card buy-times command's 1473.
	/// </summary>
	public class CMD_CARNIVAL_DUNGEON_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1472;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CARNIVAL_DUNGEON_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The three display commands use 1475–1477, but the reward command has the lowest of the three
	/// IDs and is declared last. No class in this file returns 1474.
	/// </summary>
	public class CMD_THEME_DISPLAY_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1476;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_DISPLAY_BATTLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1477, one above the display battle command.
	/// </summary>
	public class CMD_THEME_DISPLAY_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1477;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_DISPLAY_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1475 although it follows the classes returning 1476 and 1477.
	/// </summary>
	public class CMD_THEME_DISPLAY_REWARD : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1475;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_DISPLAY_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The rally commands run from here through CMD_RALLY_MATCH_MODEL and use 1478–1491. Puzzle,
	/// favour and draw are consecutive at 1478–1480.
	/// </summary>
	public class CMD_RALLY_PUZZLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1478;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_PUZZLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_RALLY_DRAW_SET_FAVOR : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1479;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_DRAW_SET_FAVOR(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1480. Its handler receives the same ThemeComponent as the favour command at 1479, so
	/// both see the same component.
	/// </summary>
	public class CMD_RALLY_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1480;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The rush commands use bet 1481, seed 1482 and easy 1484, with buy-puzzle at 1483. The easy
	/// command is therefore declared before two classes that have lower IDs.
	/// </summary>
	public class CMD_RALLY_RUSH_BET : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1481;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_RUSH_BET(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Returns 1484 while sitting between 1481 and 1482 in the file.
	/// </summary>
	public class CMD_RALLY_RUSH_EASY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1484;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_RUSH_EASY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1482.
	/// </summary>
	public class CMD_RALLY_RUSH_SEED : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1482;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_RUSH_SEED(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1483, completing the 1481–1484 run.
	/// </summary>
	public class CMD_RALLY_BUY_PUZZLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1483;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_BUY_PUZZLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The match commands, roles through model, take 1485–1491 in the same order as they are
	/// declared.
	/// </summary>
	public class CMD_RALLY_MATCH_ROLES : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1485;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			// Like every command here, this returns whatever task the handler gives back,
			// including a faulted one, with no catch at this level.
			return ThemeComponentSystem.CMD_RALLY_MATCH_ROLES(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_RALLY_MATCH_WEAK : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1486;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_WEAK(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1487.
	/// </summary>
	public class CMD_RALLY_MATCH_OPPONENT : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1487;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_OPPONENT(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1488.
	/// </summary>
	public class CMD_RALLY_MATCH_CHALLENGE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1488;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_CHALLENGE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1489.
	/// </summary>
	public class CMD_RALLY_MATCH_STARBOX : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1489;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_STARBOX(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1490.
	/// </summary>
	public class CMD_RALLY_MATCH_SELFRANK : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1490;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_SELFRANK(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1491, the last of the match block, leaving 1492 to the carnival dungeon jump command.
	/// </summary>
	public class CMD_RALLY_MATCH_MODEL : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1491;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_RALLY_MATCH_MODEL(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The two commands of this pair take 1494 and 1495; no class in this file returns 1493. The
	/// name is used as it stands.
	/// </summary>
	public class CMD_THEME_PERSENT_SELECT : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1494;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_PERSENT_SELECT(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1495, the neighbour of the select command's 1494.
	/// </summary>
	public class CMD_THEME_PERSENT_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1495;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_PERSENT_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The tower commands take 1421–1424, lower than every ID declared above them in this file.
	/// </summary>
	public class CMD_THEME_TOHNOTOWER_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1421;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_TOHNOTOWER_BATTLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1422, between the tower battle and the tower JUPM commands.
	/// </summary>
	public class CMD_THEME_TOHNOTOWER_BATTLE_OVER : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1422;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			// This handler is not named after its command. It forwards to TohnoTowerBattleEnd, so
			// searching ThemeComponentSystem for a CMD_THEME_TOHNOTOWER_BATTLE_OVER method will
			// not find it.
			return ThemeComponentSystem.TohnoTowerBattleEnd(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1423. The class name and its handler's name are used exactly as they stand.
	/// </summary>
	public class CMD_THEME_TOHNOTOWER_BATTLE_JUPM : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1423;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_TOHNOTOWER_BATTLE_JUPM(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1424, the last of the tower block.
	/// </summary>
	public class CMD_THEME_TOHNOTOWER_WIPE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1424;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_TOHNOTOWER_WIPE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The boss commands take 1431–1434 in declaration order: battle, sweep, receive, sync.
	/// </summary>
	public class CMD_THEME_BOSS_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1431;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BOSS_BATTLE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_THEME_BOSS_SWEEP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1432;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BOSS_SWEEP(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1433.
	/// </summary>
	public class CMD_THEME_BOSS_RECEIVE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1433;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BOSS_RECEIVE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1434, the highest of the boss block.
	/// </summary>
	public class CMD_THEME_BOSS_SYNC : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1434;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_BOSS_SYNC(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The draw and flappy commands use 1411–1414 and 1417; no class in this file returns 1415 or
	/// 1416.
	/// </summary>
	public class CMD_YUMMY_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1411;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_YUMMY_FLAPPY_START : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1412;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_FLAPPY_START(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1413, between flappy start and flappy buy.
	/// </summary>
	public class CMD_YUMMY_FLAPPY_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1413;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_FLAPPY_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_YUMMY_FLAPPY_BUY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1414;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_FLAPPY_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1417, three above the flappy buy command's 1414.
	/// </summary>
	public class CMD_YUMMY_FLAPPY_AUTO : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1417;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_FLAPPY_AUTO(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// This pair uses 8700 and 8701, the first IDs in this file outside the 14xx–15xx range used so
	/// far.
	/// </summary>
	public class CMD_THEME_RED_PACKET_SEND : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8700;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_RED_PACKET_SEND(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8701, one above the send command.
	/// </summary>
	public class CMD_THEME_RED_PACKET_REWARD : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8701;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_THEME_RED_PACKET_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The synthesis commands use 1496–1499. The buy command, 1496, is declared third, after start
	/// at 1497 and balance at 1498.
	/// </summary>
	public class CMD_YUMMY_SYNTHESIS_START : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1497;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_SYNTHESIS_START(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_YUMMY_SYNTHESIS_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1498;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_SYNTHESIS_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Returns 1496, the lowest of the synthesis IDs, even though it follows two classes with
	/// higher ones.
	/// </summary>
	public class CMD_YUMMY_SYNTHESIS_BUY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1496;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_SYNTHESIS_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 1499, the highest ID of the 14xx range in this file.
	/// </summary>
	public class CMD_YUMMY_SYNTHESIS_STAR_REWARD : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1499;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_YUMMY_SYNTHESIS_STAR_REWARD(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The ICESNOW commands use 8920–8925 and 8927–8929. The two boss rise commands at 8950 and
	/// 8951 are declared in between, and no class in this file returns 8926.
	/// </summary>
	public class CMD_ICESNOW_WISH_SELECT : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8920;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_WISH_SELECT(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The dodgeball commands take 8921–8923 for start, balance and buy.
	/// </summary>
	public class CMD_ICESNOW_DODGEBALL_START : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8921;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_DODGEBALL_START(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_ICESNOW_DODGEBALL_BALANCE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8922;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_DODGEBALL_BALANCE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_ICESNOW_DODGEBALL_BUY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8923;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_DODGEBALL_BUY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8950. It is declared between the ICESNOW dodgeball buy command at 8923 and the ICESNOW
	/// draw command at 8924.
	/// </summary>
	public class CMD_BOSS_RISE_PLAY : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8950;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_BOSS_RISE_PLAY(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8951, the highest ID in this file.
	/// </summary>
	public class CMD_BOSS_RISE_BALANCE_GAME : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8951;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_BOSS_RISE_BALANCE_GAME(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8924, which continues the ICESNOW run after the boss rise pair.
	/// </summary>
	public class CMD_ICESNOW_DRAW : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8924;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_DRAW(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_ICESNOW_DRAW_CHANGE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8925;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_DRAW_CHANGE(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8927, skipping 8926 after the draw change command's 8925.
	/// </summary>
	public class CMD_ICESNOW_HOUSE_REFRESH : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8927;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_HOUSE_REFRESH(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8928.
	/// </summary>
	public class CMD_ICESNOW_HOUSE_BOX : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8928;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_HOUSE_BOX(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// Takes 8929, the last of the ICESNOW IDs.
	/// </summary>
	public class CMD_ICESNOW_VIP_REC : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 8929;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_ICESNOW_VIP_REC(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	/// <summary>
	/// The chain group and hero boost commands take 1514 and 1516; no class in this file returns
	/// 1515.
	/// </summary>
	public class CMD_CHAIN_GROUP_SELECT : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1514;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ThemeComponentSystem.CMD_CHAIN_GROUP_SELECT(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
	public class CMD_HERO_BOOST_SELECT : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 1516;
		}
		
		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			// This last command also gets the shared ThemeComponent. Its effects therefore land in
			// the same component that every other command in this file reaches.
			return ThemeComponentSystem.CMD_HERO_BOOST_SELECT(SingleComponent<ThemeComponent>.Instance, role, args);
		}
	}
}
