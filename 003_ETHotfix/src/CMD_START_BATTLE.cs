/*
 * Registers a normal battle for the stored chapter and level and returns its seed. It refuses a
 * missing chapter config, a level past the chapter's count, a missing normal team or a castle
 * below the level's limit. It then stores the battle and any cacheDay fills and clears the normal
 * hook battles.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_START_BATTLE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return ClientOpcode.CMD_START_BATTLE;
		}

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var chapter = player.Profile.BattleChapter;
			var level = player.Profile.BattleLevel;
			var chapterCfg = ChapterConfigCategory.Instance.Get(chapter);
			if (chapterCfg == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			var levelNum = SingleComponent<LevelHelper>.Instance.GetLevelNum(chapter);
			// Chapters below MaxBattleChapter report Battle_ChapterPass, and later ones report
			// Battle_MaxLevel. For example, level 31 of a 30-level chapter.
			if (level > levelNum)
			{
				if (chapter < SingleComponent<LevelHelper>.Instance.MaxBattleChapter)
				{
					return ResponseUtil.CommonError( "Battle_ChapterPass");
				}
				else
				{
					return ResponseUtil.CommonError("Battle_MaxLevel");
				}
			}
			
			var team = player.Role.GetTeam(TeamType.NORMAL);
			if (team == null)
			{
				return ResponseUtil.CommonError( "Data_Error");
			}
			
			var cstLevels = SingleComponent<LevelHelper>.Instance.GetLimitLevel(player.Role.Profile.BattleChapter, player.Role.Profile.BattleLevel);
			if (cstLevels > player.Castle.Level)
			{
				// The required castle level is passed with the error.
				return ResponseUtil.CommonError( "Castle_LevelLimit", cstLevels.ToString());
			}
			

			var type = BattleType.Normal;
			var seed = IdGenerater.GenerateId();
			player.AddBattle(type, seed, TeamType.NORMAL, true);
			
			DData fills = null;
			var weakIndex = player.Role.GetBattleLevelWeakIndex(type, player.TotalPassLevel);
			// Only a positive weak index adds cacheDay; otherwise null fills are passed.
			if (weakIndex > 0)
			{
				fills = new DData("cacheDay", weakIndex);
			}
		
			player.AddBattleFills( type, fills);
			player.HookBattles.Get((int)TeamType.NORMAL)?.Clear();
			// CMD_JUMP_BATTLE compares its seed against this one.
			var response = new DData("seed", seed);
			return response;
		}
	}
}
