/*
 * Three commands exchange diamonds for gold: a single purchase (8600), a refresh of purchase state
 * at set hours (8601) and a multi-purchase (8602). Purchases are limited by Role.GetGoldPresentNum
 * for the chosen index and cost GoldPresentNeed[index] diamonds each. A critical roll may multiply
 * the gold, and each purchase adds one to the e_GoldGiftMax daily task. Refresh keeps the reached
 * stage in e_GoldData and sets e_GoldStateA, e_GoldStateB and e_GoldStateC back to 0.
 */
using ETModel;

namespace ETHotfix
{
	//金币加成
	public class CMD_GOLD_PRESENT_BUY : RoleCommand
	{
		
		public override ushort GetMsgID() { return 8600; } //协议数据

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			int id = args.QueryInt("index", 0);
			int diamond = CommonConfig.GoldPresentNeed[id];
			
			// If either check fails, the request still returns Success, with no purchase made and
			// no "n" in the reply.
			if (player.Role.GetGoldPresentNum(id)>0 && player.CheckDiamond(diamond))
			{
				DData ret = new DData();
				player.UseDiamond(diamond, "金币馈赠");
				int gold = player.Role.GetGoldPresentGold(id);
				// The roll comes from Select(1, 100); a roll at or below GoldPresentCritica[0]
				// multiplies the gold by GoldPresentCritica[1]. Example: with values 20 and 2, a
				// roll of 15 doubles the gold and sets "c".
				int critical = RandomX.I.Select(1, 100);
				if (critical <= CommonConfig.GoldPresentCritica[0])
				{
					gold *= CommonConfig.GoldPresentCritica[1];
					ret.Set("c", true);
				}
				ret.Set("n", gold);
				player.GiveBonus(CurrencyType.Gold, gold, "金币馈赠", 1);
				player.Role.SetGoldPresentNum(id);
				player.Role.AddDailyTaskProg((int)DailyTaskType.e_GoldGiftMax, 1);
				return ret;
			}
			return ResponseUtil.Success;
		}

		
	}

	//金币刷新
	public class CMD_GOLD_PRESENT_REFRESH : RoleCommand
	{

		public override ushort GetMsgID() { return 8601; } //协议数据

		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			int nowStage = player.GetDailyRecord((int)PlayerDailyRecord.e_GoldData);
			//最后一个刷新点
			if (nowStage >= 2)
			{
				return ResponseUtil.SuccessTask();
			}
			// Stage 0 waits for GoldPresentRefreshTime[1] and stage 1 waits for [2]. Stage 2 has
			// already returned above, so no refresh happens after it.
			int point = CommonConfig.GoldPresentRefreshTime[nowStage + 1];
			//当前时间
			int hour = DateMgr.Game.GetHourOfDay();
			//还未到刷新点===舍弃该操作
			if (hour < point)
			{
				return ResponseUtil.SuccessTask();
			}
			//刷新
			if(hour < CommonConfig.GoldPresentRefreshTime[2])
            {
				player.SetDailyRecord((int)PlayerDailyRecord.e_GoldData, 1);
			}
			else
            {
				player.SetDailyRecord((int)PlayerDailyRecord.e_GoldData, 2);
			}
			player.SetDailyRecord((int)PlayerDailyRecord.e_GoldStateA, 0);
			player.SetDailyRecord((int)PlayerDailyRecord.e_GoldStateB, 0);
			player.SetDailyRecord((int)PlayerDailyRecord.e_GoldStateC, 0);
			return ResponseUtil.SuccessTask();
		}

	}

	//金币黑果，一键购买
	public class CMD_GOLD_PRESENT_BUY_All : RoleCommand
	{

		public override ushort GetMsgID() { return 8602; } //协议数据

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			int id = args.QueryInt("index", 0);
			//购买的次数
			int num = System.Math.Min(player.Role.GetGoldPresentNum(id), args.QueryInt("n", 0));
			int diamond = CommonConfig.GoldPresentNeed[id]*num;
			if (num>0 && player.CheckDiamond(diamond))
			{
				DData ret = new DData();
				player.UseDiamond(diamond, "金币馈赠");
				int gold = player.Role.GetGoldPresentGold(id);
				int good = 0;
				for (int i = 0; i < num; i++)
				{
					int give = gold;
					// Each purchase seeds its own RandomX from the game time plus i, so each roll
					// in one request gets a different seed; the using block disposes it after the
					// roll.
					using (RandomX random = RandomX.Get(DateMgr.Game.Now + i))
					{
						int critical = random.Select(1, 100);
						if (critical <= CommonConfig.GoldPresentCritica[0])
						{
							give *= CommonConfig.GoldPresentCritica[1];
						}
						good += give;
					}

					player.Role.SetGoldPresentNum(id);
					player.Role.AddDailyTaskProg((int)DailyTaskType.e_GoldGiftMax, 1);
				}
				// The gold is granted once, as the sum of all purchases. The reply carries that
				// sum but, unlike the single purchase, no critical flag.
				player.GiveBonus(CurrencyType.Gold, good, "金币馈赠", 1);
				ret.Set("n", good);
				return ret;
			}
			return ResponseUtil.Success;
		}

	}


}
