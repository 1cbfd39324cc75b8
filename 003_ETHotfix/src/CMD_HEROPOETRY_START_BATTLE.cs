/*
 * Starts a hero poetry level battle after the same config, clearance and IsCanBattle checks used
 * at settlement. It registers the battle under BattleType.HeroPoetry with a fresh seed and the
 * hero poetry team adjusted by GetHeroPoetryTeamDb for the level's MaxId. The settlement command
 * later reads that entry with GetBattleDb and clears it with RemoveBattle. A jump request goes to
 * BattleHelper.StartJumpBattle, whose non-null reply replaces the plain seed response.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 关卡战斗开始 
	/// <summary>
	public class CMD_HEROPOETRY_START_BATTLE: RoleCommand
	{
		  public override ushort GetMsgID()
	    {
	      return 9001;
	    }
		  
		  public override async ETTask<DData> ProcessCommand(Player player, DData args)
		  {
			  var id = args.QueryInt("id");

			  var config = HeroPoetryLevelConfigCategory.Instance.Get(id);
            
			  if(config == null)
			  {
				  return ResponseUtil.CommonError("Data_Error");
			  }
					
              
			  if(player.HeroPoetryInfo.CheckClearanceBit(config.MaxId, config.ChapterId, config.LevelId))
			  {
				  return ResponseUtil.CommonError("Data_Error");
			  }
              
              
			  if (!config.IsCanBattle(player))
			  {
				  return ETModel.ResponseUtil.CommonError("Battle_NotMatch");
			  }
			  
			  var battleType = BattleType.HeroPoetry;

			  var seed = IdGenerater.GenerateId();
			  
			  var team = player.GetTeamDb(TeamType.HeroPoetry);
			  team = player.GetHeroPoetryTeamDb(team, config.MaxId);
			  player.AddBattle(battleType, seed, TeamType.HeroPoetry, true, team);
			  

			  var response = new DData("seed", seed);
			  
			  if (args.QueryBoolean("isJump") )
			  {
				  args.Set("level", config.BattleId);
				  var jumpResponse = await BattleHelper.StartJumpBattle(battleType, player, args, response);
				  if(jumpResponse != null)
					  return jumpResponse;
			  }
			  
			  return response;
		  }
	}
}
