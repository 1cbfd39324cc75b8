/*
 * Sells a chapter's hero for diamonds once. The chapter config must exist, CheckHeroBattleOver
 * must pass, the shop bit must be unset and the diamonds must suffice. All checks run before any
 * change, so a rejected request leaves state as it was. Then the bit is set, the cost spent and
 * one copy of the chapter's unit granted.
 */
using ETModel;
using MongoDB.Bson;
using MongoDB.Driver;

namespace ETHotfix
{
	public class CMD_HEROPOETRY_BUY_HERO: RoleCommand
	{
		  public override ushort GetMsgID()
	    {
	      return 9003;
	    }

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
	    var id = args.QueryInt("id");
	    var config = HeroPoetryChapterConfigCategory.Instance.Get(id);
	    if (config == null)
	    {
		    return ResponseUtil.CommonError("Data_Error");
	    }


	    if (!HeroPoetryLevelConfigCategory.Instance.CheckHeroBattleOver(player, id))
	    {
		    return ResponseUtil.CommonError("Data_Error");
	    }


	    if (player.HeroPoetryInfo.CheckShopBit(id))
	    {
		    return ResponseUtil.CommonError("Activity_Purchased");
	    }

	    if (!player.CheckDiamond(config.Cost))
	    {
		    return ResponseUtil.CommonError("NotEnough_Diamond");
	    }
	    
	    player.HeroPoetryInfo.SetShopBit(id, true);
	    player.UseDiamond(config.Cost, "英雄诗篇");
	    player.GiveBonus(config.UnitId, 1, "英雄诗篇");
	    return ResponseUtil.Success;
    }


  }
}
