using System.Collections.Generic;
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
			return await StartTrain(role, args, AreaTrainOpcode.StartSenior);
		}

		/// <summary>
		/// 开始城训：普通
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_START_NORMAL)]
		public async ETTask<DData> CMD_AREA_TRAIN_START_NORMAL(Role role, DData args)
		{
			return await StartTrain(role, args, AreaTrainOpcode.StartNormal);
		}

		/// <summary>
		/// A senior (a seat) or normal training: the area ends the training in progress first, even
		/// when the seat turns out taken, and pays it.
		/// </summary>
		private async ETTask<DData> StartTrain(Role role, DData args, ushort opcode)
		{
			FillTrain(role, args);
			args.Set("lossless", role.CastleTrainCampInfo.Lossless);
			var response = await SendArea(opcode, args);
			if (!response.IsSuccess())
			{
				return response;
			}

			role.CastleTrainCampInfo.StopTrain();
			GiveEarnings(role, response);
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
			GiveEarnings(role, response);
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
			GiveEarnings(role, result);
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
			GiveEarnings(role, response);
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

			GiveEarnings(role, response);
			SetTrain(role, response);
			return response;
		}

		/// <summary>
		/// 购买挑战次数
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_BUY_BATTLE_TIMES)]
		public async ETTask<DData> CMD_AREA_TRAIN_BUY_BATTLE_TIMES(Role role, DData args)
		{
			var info = role.CastleTrainCampInfo;
			if (!info.CanBuyBattle())
			{
				return ResponseUtil.CommonError("Activity_NoBuyTimes");
			}

			int diamond = info.GetBuyBattleDiamond();
			if (!role.CheckDiamond(diamond))
			{
				return ResponseUtil.CommonError("NotEnough_Diamond");
			}

			role.UseDiamond(diamond, LogFrom.CastleTrainCamp);
			info.ExtraSnatchTimes++;
			await ETTask.CompletedTask;
			return new DData("left", info.GetLeftBuyBattle(), "max", info.GetMaxSnatchTimes());
		}

		/// <summary>
		/// 抽奖：低级
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_DRAW_LOW)]
		public async ETTask<DData> CMD_AREA_TRAIN_DRAW_LOW(Role role, DData args)
		{
			await ETTask.CompletedTask;
			return Draw(role, args.QueryInt("num", 1), true);
		}

		/// <summary>
		/// 抽奖：高级
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_DRAW_HIGH)]
		public async ETTask<DData> CMD_AREA_TRAIN_DRAW_HIGH(Role role, DData args)
		{
			await ETTask.CompletedTask;
			return Draw(role, args.QueryInt("num", 1), false);
		}

		/// <summary>
		/// 领取低级赏金宝箱
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_DRAW_LOW_BOX)]
		public async ETTask<DData> CMD_AREA_TRAIN_DRAW_LOW_BOX(Role role, DData args)
		{
			await ETTask.CompletedTask;
			return TakeBox(role, args.QueryInt("no"), true);
		}

		/// <summary>
		/// 领取高级赏金宝箱
		/// </summary>
		[Command((ushort)CSGameServiceMsg.AREA_TRAIN_DRAW_HIGH_BOX)]
		public async ETTask<DData> CMD_AREA_TRAIN_DRAW_HIGH_BOX(Role role, DData args)
		{
			await ETTask.CompletedTask;
			return TakeBox(role, args.QueryInt("no"), false);
		}

		/// <summary>
		/// A draw of num (1 or 10) from the low or high pool: each costs its price in score (low) or
		/// fruit (high), picks a row by the role's dynamic weights (the grand prize comes at the
		/// latest half again past its average) and gives its bonus; a broadcast row goes to the
		/// area's horn and draw record. Each draw is a point of the pool's bounty, which opens its
		/// boxes.
		/// </summary>
		private static DData Draw(Role role, int num, bool isLow)
		{
			if (num != 1 && num != 10)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var category = CastleTrainCampDrawConfigCategory.Instance;
			List<CastleTrainCampDrawConfig> configs = category.GetConfig(isLow);
			if (configs == null)
			{
				return ResponseUtil.CommonError("CastleTrainCamp_NoConfig");
			}

			int item = isLow ? ItemConfig.CastleTrainCampScore : ItemConfig.CastleTrainCampFruit;
			int cost = num * CommonConfig.CastleTrainCampDrawCost[isLow ? 0 : 1];
			if (!role.CheckCost(item, cost))
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}

			role.CostItem(item, cost, LogFrom.CastleTrainCamp);
			DrawInfo draw = role.DrawInfo;
			int total = isLow ? draw.CastleTrainCampLowTotal : draw.CastleTrainCampHightTotal;
			int prizeNum = isLow ? draw.CastleTrainCampLowPrizeNum : draw.CastleTrainCampHightPrizeNum;
			int turnDraw = isLow ? draw.CastleTrainCampLowTurnDraw : draw.CastleTrainCampHightTurnDraw;
			int totalWeight = isLow ? category.LowTotalWight : category.HightTotalWight;
			List<int> weights = new List<int>(configs.Count);
			int[] ids = new int[num];
			for (int i = 0; i < num; i++)
			{
				total++;
				turnDraw++;
				var config = configs[DrawHelper.GetDynamicCastleTrainCampDrawIndex(configs, weights, totalWeight, total, prizeNum, turnDraw)];
				ids[i] = config.Id;
				role.GiveBonus(config.GetFirstBonus(), LogFrom.CastleTrainCamp);
				if (config.IsGrandPrize)
				{
					// As DrawHelper.Debug_CastleTrainCamp counts: the turn restarts, and after 20
					// grand prizes the whole count does.
					turnDraw = 0;
					prizeNum++;
					if (prizeNum > 20)
					{
						total = 0;
						prizeNum = 0;
					}
				}

				if (config.IsBroadcast)
				{
					Api.Horn.SendArea(isLow ? HornType.CastleTrainCampDrawLow : HornType.CastleTrainCampDrawHight, role.Name, config.BonusId1, config.BonusNum1);
					Api.LogRecord.SendServer(isLow ? LogRecordType.CastleTrainCampLow : LogRecordType.CastleTrainCampHight, role.Name, config.BonusId1, config.BonusNum1);
				}
			}

			var info = role.CastleTrainCampInfo;
			if (isLow)
			{
				draw.CastleTrainCampLowTotal = total;
				draw.CastleTrainCampLowPrizeNum = prizeNum;
				draw.CastleTrainCampLowTurnDraw = turnDraw;
				info.LowScore += num;
			}
			else
			{
				draw.CastleTrainCampHightTotal = total;
				draw.CastleTrainCampHightPrizeNum = prizeNum;
				draw.CastleTrainCampHightTurnDraw = turnDraw;
				info.HightScore += num;
			}
			return new DData("ids", ids);
		}

		/// <summary>
		/// The box no of the role's storey of the low or high bounty, once its score is reached and
		/// once a storey; when every box of the storey is taken the next storey starts from no score.
		/// </summary>
		private static DData TakeBox(Role role, int no, bool isLow)
		{
			var info = role.CastleTrainCampInfo;
			List<CastleTrainCampScoreConfig> configs = CastleTrainCampScoreConfigCategory.Instance.GetConfigs(isLow ? info.LowStorey : info.HightStorey, isLow);
			CastleTrainCampScoreConfig config = configs.Find(c => c.No == no);
			if (config == null)
			{
				return ResponseUtil.CommonError("CastleTrainCamp_NoConfig");
			}

			if (isLow ? info.CheckLowBoxFlag(no) : info.CheckHightBoxFlag(no))
			{
				return ResponseUtil.CommonError("Reward_Received");
			}

			if ((isLow ? info.LowScore : info.HightScore) < config.Score)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			role.GiveBonus(config.GetFirstBonus(), LogFrom.CastleTrainCamp);
			if (isLow)
			{
				info.SetLowBoxFlag(no);
				if (configs.TrueForAll(c => info.CheckLowBoxFlag(c.No)))
				{
					info.LowStorey++;
					info.LowScore = 0;
					info.ClearLowBoxFlag();
				}
			}
			else
			{
				info.SetHightBoxFlag(no);
				if (configs.TrueForAll(c => info.CheckHightBoxFlag(c.No)))
				{
					info.HightStorey++;
					info.HightScore = 0;
					info.ClearHightBoxFlag();
				}
			}
			return ResponseUtil.Success;
		}

		/// <summary>
		/// Gives the role the score and fruit (items 1135, 1136) the area answers for the training it
		/// ended or the battle it won.
		/// </summary>
		private static void GiveEarnings(Role role, DData response)
		{
			GiveEarnings(role, response.QueryInt("score"), response.QueryInt("item"));
		}

		/// <summary>
		/// The score and fruit of a training as the role's items 1135 and 1136; the area's
		/// TrainBalanceResult push pays through it too.
		/// </summary>
		public static void GiveEarnings(Role role, int score, int fruit)
		{
			role.GiveBonus(ItemConfig.CastleTrainCampScore, score, LogFrom.CastleTrainCamp);
			role.GiveBonus(ItemConfig.CastleTrainCampFruit, fruit, LogFrom.CastleTrainCamp);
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
