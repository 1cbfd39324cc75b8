/*
 * Sells key item 1015 for diamonds in packs of 1 or 10. Each pack size has its own daily record
 * and a limit of 100 purchases. A single costs 220 diamonds and ten cost 2000. Diamonds and bag
 * space are both checked before anything is spent. Any other positive count returns success
 * without changing anything.
 */
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
	// ///<summary>
	// ///遗迹抽奖购买
	// ///</summary>
	public class CMD_DRAW_RUINS_BUY : RoleCommand
	{
	    public override ushort GetMsgID() { return 6181; }
	    public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
	    {
		    var drawCount = args.QueryInt("count", 0);
		    if(drawCount <= 0)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }

		    if (drawCount == 1 || drawCount == 10)
		    {
			    int type = drawCount == 1
				    ? (int)DailyCountType.RemnantBuySingleTime
				    : (int)DailyCountType.RemnantBuyDoubleTime;
			    
			    var times = drawCount == 1 ? 100 : 100;
			    if (player.GetDailyRecord(type) >= times)
			    {
				    return ResponseUtil.CommonError("Activity_NoBuyTimes");
			    }
			    var diamond = drawCount == 1
				    ? 220
				    : 2000;

			    if (!player.CheckDiamond(diamond))
			    {
				    return ResponseUtil.CommonError("NotEnough_Diamond");
			    }

			    if (!player.CheckBagAmount(1015, drawCount))
			    {
				    return ResponseUtil.CommonError("Bag_Full");
			    }

			    player.UseDiamond(diamond, "遗迹抽奖购买");
			    player.GiveBonus(1015, drawCount, "遗迹抽奖购买");
			    player.AddDailyRecord(type,1);
		    }

		    return ResponseUtil.Success;
	    }
	}
}
