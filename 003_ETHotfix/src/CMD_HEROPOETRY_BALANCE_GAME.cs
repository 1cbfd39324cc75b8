/*
 * Settles a hero poetry level. It checks that the level config exists, that the level is not yet
 * cleared and that the player may fight it, then decides the outcome. A win grants the level bonus
 * and sets the clearance bit, and the stored hero poetry battle is removed in every path that gets
 * past the checks. The response carries the exported bonus, the final win flag and, when
 * Define.CheckTeam is on and the player won, the team and BattleMgr.FVersion.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 关卡结算
	/// <summary>
	public class CMD_HEROPOETRY_BALANCE_GAME: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9002;
		}
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var isWin = args.QueryBoolean("isWin");
		    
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

			
			
			if(!config.IsCanBattle(player))
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}
			var battleType = BattleType.HeroPoetry;
			
			var playerTeam = player.GetBattleTeam(battleType);

			DData battleInfo = null;
			var isJump = args.QueryBoolean("isJump", false);
			if (isJump)
			{
				battleInfo = player.GetBattleDb(battleType);
			}
			
			// A loss reported by the client skips verification. A reported win without stored jump
			// data is checked through BattleHelper.QueryBattle. In either win case isWin2 is true
			// only when the battle data's iswin agrees.
			if (battleInfo == null && isWin)
			{
				args.Set("level", config.BattleId);
				battleInfo = await BattleHelper.QueryBattle(battleType, player, args);

				if (!ErrType.IsSuccess(battleInfo))
				{
					return player.CommonError(battleType, battleInfo);
				}
			}

            var isWin2 = isWin ? battleInfo.QueryBoolean("iswin") : isWin;

            if (isWin2)
            {
                player.GiveBonus(config.GetBonusInfos(), "英雄诗篇");
                player.HeroPoetryInfo.SetClearanceBit(config.MaxId, config.ChapterId, config.LevelId, true);
            }

			player.RemoveBattle(battleType);
			
			var response = new DData();
			var bonus = player.Role.ExportBonus();
			response.Set("bonus", bonus);
			response.Set("isWin", isWin2);
			response.Set("isJump", isJump);
			if (isWin2 && Define.CheckTeam)
			{
				response.Set("team", playerTeam);
				response.Set("sver", BattleMgr.FVersion);
			}
			return response;
		}
	}
}
