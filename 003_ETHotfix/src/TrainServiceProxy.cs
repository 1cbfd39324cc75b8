using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Game-side proxy of the castle train camps, one a train service (11-20), as
	/// AreaTrainServiceProxy is on the area side; without it the game skips the shipped train
	/// services, and the GM's areatrain reset finds none.
	/// </summary>
	[PlayServiceProxy(AppType.GameServer, 11)]
	[PlayServiceProxy(AppType.GameServer, 12)]
	[PlayServiceProxy(AppType.GameServer, 13)]
	[PlayServiceProxy(AppType.GameServer, 14)]
	[PlayServiceProxy(AppType.GameServer, 15)]
	[PlayServiceProxy(AppType.GameServer, 16)]
	[PlayServiceProxy(AppType.GameServer, 17)]
	[PlayServiceProxy(AppType.GameServer, 18)]
	[PlayServiceProxy(AppType.GameServer, 19)]
	[PlayServiceProxy(AppType.GameServer, 20)]
	public class TrainServiceProxy : GamePlayServiceProxy
	{
		/// <summary>
		/// Role commands declared in this proxy are registered under Command.Train.
		/// </summary>
		protected class CommandAttribute : RoleCommandAttribute
		{
			public CommandAttribute(ushort msgId) : base((ushort)Command.Train, msgId)
			{
			}
		}

		/// <summary>
		/// 加入阵营
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_JOIN)]
		public async ETTask<DData> CMD_AREA_TRAIN_JOIN(Role role, DData args)
		{
			var response = await SendArea(AreaTrainOpcode.Join, new DData("me", role.ActorId));
			if (!response.IsSuccess())
			{
				return response;
			}

			SetJoin(role, response.QueryInt("camp"));
			return response;
		}

		/// <summary>
		/// 查看房间
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_VIEW_ROOM)]
		public async ETTask<DData> CMD_AREA_TRAIN_VIEW_ROOM(Role role, DData args)
		{
			args.Set("me", role.ActorId);
			var response = await SendArea(AreaTrainOpcode.ViewRoom, args);
			// The area joins a role that views a room before joining, and answers its camp.
			if (response.IsSuccess() && response.ContainsKey("camp"))
			{
				SetJoin(role, response.QueryInt("camp"));
			}
			return response;
		}

		/// <summary>
		/// 开始城训：高级
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_START_SENIOR)]
		public async ETTask<DData> CMD_AREA_TRAIN_START_SENIOR(Role role, DData args)
		{
			FillTrain(role, args);
			args.Set("lossless", role.CastleTrainCampInfo.Lossless);
			var response = await SendArea(AreaTrainOpcode.StartSenior, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			// The area ends the training in progress first, even when the seat turns out taken.
			role.CastleTrainCampInfo.StopTrain();
			SetTrain(role, response);
			return response;
		}

		/// <summary>
		/// 开始城训：普通
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_START_NORMAL)]
		public async ETTask<DData> CMD_AREA_TRAIN_START_NORMAL(Role role, DData args)
		{
			FillTrain(role, args);
			args.Set("lossless", role.CastleTrainCampInfo.Lossless);
			var response = await SendArea(AreaTrainOpcode.StartNormal, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			role.CastleTrainCampInfo.StopTrain();
			SetTrain(role, response);
			return response;
		}

		/// <summary>
		/// 停止城训
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_STOP)]
		public async ETTask<DData> CMD_AREA_TRAIN_STOP(Role role, DData args)
		{
			args.Set("me", role.ActorId);
			args.Set("lossless", role.CastleTrainCampInfo.Lossless);
			var response = await SendArea(AreaTrainOpcode.Stop, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			role.CastleTrainCampInfo.StopTrain();
			return response;
		}

		/// <summary>
		/// 查看成员
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_VIEW_PLAYER)]
		public async ETTask<DData> CMD_AREA_TRAIN_VIEW_PLAYER(Role role, DData args)
		{
			args.Set("me", role.ActorId);
			return await SendArea(AreaTrainOpcode.ViewPlayer, args);
		}

		/// <summary>
		/// 载入敌人资料
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_LOAD_OPPONENT)]
		public async ETTask<DData> CMD_AREA_TRAIN_LOAD_OPPONENT(Role role, DData args)
		{
			long target = args.QueryLong("target");
			args.Set("me", role.ActorId);
			var response = await SendArea(AreaTrainOpcode.LoadOpponent, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			// The defender fights with its defense team, the one the area shows (ViewPlayer).
			DData player = await SingleComponent<PlayerComponent>.Instance.GetPlayerTeam(target, TeamType.Defense);
			if (player == null)
			{
				return ResponseUtil.CommonError("Battle_Load_Enemy_Fail");
			}

			long seed = IdGenerater.GenerateId();
			player.SetLong("ActorId", target);
			role.Player.AddBattle(BattleType.CastleTrainCamp, seed, player);
			return new DData("seed", seed, "opponent", player);
		}

		/// <summary>
		/// 进入战斗：区域登记战斗，战斗服结算，区域结算胜负
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_START_BATTLE)]
		public async ETTask<DData> CMD_AREA_TRAIN_START_BATTLE(Role role, DData args)
		{
			var battleType = BattleType.CastleTrainCamp;
			DData enemyTeam = role.Player.GetBattleEnemy(battleType);
			if (enemyTeam == null)
			{
				return ResponseUtil.CommonError("Battle_Data_Expired");
			}

			long target = enemyTeam.QueryLong("ActorId");
			DData atkTeam = role.Player.GetTeamDb(TeamType.Defense);
			var info = role.CastleTrainCampInfo;
			DData data = new DData(
				"lhs", role.ActorId,
				"rhs", target,
				"lname", role.Name,
				"lpower", GetPower(role),
				"rname", enemyTeam.QueryString("Name"),
				"rpower", enemyTeam.QueryData("team")?.QueryLong("Power") ?? 0,
				"sign", args.QueryBoolean("sign"),
				"add", info.GetVipAddition(),
				"isVip", role.IsInMonthCard());
			var response = await SendArea(AreaTrainOpcode.StartBattle, data);
			if (!response.IsSuccess())
			{
				role.Player.RemoveBattle(battleType);
				return response;
			}

			int id = response.QueryInt("id");
			args.Set("team", atkTeam);
			args.Set("defBuffLevel", response.QueryInt("d"));
			var battle = await BattleHelper.QueryBattle(battleType, role.Player, args, BattleCheckKind.Battle);
			role.Player.RemoveBattle(battleType);
			if (!ErrType.IsSuccess(battle))
			{
				await SendArea(AreaTrainOpcode.RemoveBattle, new DData("id", id));
				return battle;
			}

			DData logData = battle.QueryData("logDb");
			var result = await SendArea(AreaTrainOpcode.BattleOver, new DData(
				"id", id,
				"win", logData.QueryBoolean("iswin"),
				"record", logData,
				"licon", role.Icon,
				"lframe", role.Frame,
				"ricon", enemyTeam.QueryInt("Icon"),
				"rframe", enemyTeam.QueryInt("Frame")));
			if (!result.IsSuccess())
			{
				return result;
			}

			info.SnatchTimes++;
			// A won battle with the sign takes the defender's seat: the area starts the training.
			SetTrain(role, result);
			result.Set("resultDb", battle.QueryData("resultDb"));
			return result;
		}

		/// <summary>
		/// 所有营地玩家数
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_VIEW_CAMPS)]
		public async ETTask<DData> CMD_AREA_TRAIN_VIEW_CAMPS(Role role, DData args)
		{
			return await SendArea(AreaTrainOpcode.ViewCamps, new DData("me", role.ActorId));
		}

		/// <summary>
		/// 转营
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_TRANSFER_CAMP)]
		public async ETTask<DData> CMD_AREA_TRAIN_TRANSFER_CAMP(Role role, DData args)
		{
			args.Set("me", role.ActorId);
			var response = await SendArea(AreaTrainOpcode.TransferCamp, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			// The area ends the training in progress without loss before the transfer.
			var info = role.CastleTrainCampInfo;
			info.StopTrain();
			info.Camp = args.QueryInt("camp");
			info.CampTransferTimes++;
			return response;
		}

		/// <summary>
		/// 查找空位
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_FIND_EMPTY)]
		public async ETTask<DData> CMD_AREA_TRAIN_FIND_EMPTY(Role role, DData args)
		{
			return await SendArea(AreaTrainOpcode.FindEmpty, new DData("me", role.ActorId));
		}

		/// <summary>
		/// 查找仇人
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_FIND_ENEMY)]
		public async ETTask<DData> CMD_AREA_TRAIN_FIND_ENEMY(Role role, DData args)
		{
			return await SendArea(AreaTrainOpcode.FindEnemy, new DData("me", role.ActorId));
		}

		/// <summary>
		/// 查找掠夺目标
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_FIND_SNATCH)]
		public async ETTask<DData> CMD_AREA_TRAIN_FIND_SNATCH(Role role, DData args)
		{
			return await SendArea(AreaTrainOpcode.FindSnatch, new DData("me", role.ActorId, "power", GetPower(role)));
		}

		/// <summary>
		/// 攻击机器人
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_ATK_ROBOT)]
		public async ETTask<DData> CMD_AREA_TRAIN_ATK_ROBOT(Role role, DData args)
		{
			FillTrain(role, args);
			// The area finds the attacker by its guid here, not by its actor id.
			args.Set("guid", role.Guid);
			var response = await SendArea(AreaTrainOpcode.AtkRobot, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			SetTrain(role, response);
			return response;
		}

		/// <summary>
		/// Power of the role's defense team, the team the area shows and the battles load.
		/// </summary>
		private static long GetPower(Role role)
		{
			return role.GetTeam(TeamType.Defense)?.Power ?? 0;
		}

		/// <summary>
		/// The role, its team power, its VIP addition and its VIP (month card) state for a training.
		/// </summary>
		private static void FillTrain(Role role, DData args)
		{
			args.Set("me", role.ActorId);
			args.Set("power", GetPower(role));
			args.Set("add", role.CastleTrainCampInfo.GetVipAddition());
			args.Set("isVip", role.IsInMonthCard());
		}

		/// <summary>
		/// The role belongs to this train service and the camp the area answers.
		/// </summary>
		private void SetJoin(Role role, int camp)
		{
			var info = role.CastleTrainCampInfo;
			info.Service = Service;
			info.Camp = camp;
		}

		/// <summary>
		/// Keeps the training the area started, when its answer carries one (time).
		/// </summary>
		private static void SetTrain(Role role, DData response)
		{
			if (!response.ContainsKey("time"))
			{
				return;
			}

			var info = role.CastleTrainCampInfo;
			info.Time = response.QueryLong("time");
			info.Seat = response.QueryInt("slot");
			info.Addition = response.QueryFix64("add");
			info.IsDouble = response.QueryBoolean("up");
			info.IsVip = response.QueryBoolean("isVip");
		}
	}
}
