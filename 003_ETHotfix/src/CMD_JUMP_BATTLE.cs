/*
 * Handles a client request to start a jump battle. It returns an error response unless the feature
 * is unlocked, the level sent by the client equals the profile's battle level, the chapter check
 * passes and the sent seed matches the player's stored Normal seed.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_JUMP_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return ClientOpcode.CMD_JUMP_BATTLE;
		}

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			if (!role.IsUnlock(FunctionUnlockIdConst.JumpBattle))
			{
				return ResponseUtil.CommonError( "Data_Error");
			}
			
			if (args.QueryInt("level") != role.Profile.BattleLevel)
			{
				return ResponseUtil.CommonError( "Battle_NotMatch");
			}
			
			// Because && binds tighter than ||, chapters 1 and 2 are always rejected. Later
			// chapters are rejected only when the level is a boss level and the player has not yet
			// fought a Normal battle there.
			if (role.Profile.BattleChapter <= 2 ||
				SingleComponent<LevelHelper>.Instance.IsBossLv(role.Profile.BattleChapter, role.Profile.BattleLevel) && role.GetIsFirstBattle(BattleType.Normal))
			{
				return ResponseUtil.CommonError( "Data_Error");
			}
			
			var seed = args.QueryLong("seed");
			var type = BattleType.Normal;
			if (seed != role.Player.GetBattleSeed(type))
			{
				return ResponseUtil.CommonError( "Battle_NotMatch");
			}
			
			var response = new DData();
			var resp = await BattleHelper.StartJumpBattle(type, role.Player, args, response);
			// A non-null result from StartJumpBattle is returned in place of the response it was
			// filling.
			if (resp != null)
			{
				return resp;
			}
			return response;
		}
	}
}
