/*
 * Grants the chapter's unit as a special unit of type HeroPoetry, once per chapter as tracked by
 * the hero reward bit. It first makes sure a hero poetry team exists. It then checks the config,
 * the bit and CheckHeroUnlock before touching any units.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 关卡结算
	/// <summary>
	public class CMD_HEROPOETRY_GIVE_HERO: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9000;
		}
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.GetTeam(TeamType.HeroPoetry) == null)
			{
				player.Role.Teams.Create(41);
			}

			var chapterId = args.QueryInt("id");
			
			var config = HeroPoetryChapterConfigCategory.Instance.Get(chapterId);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			if (player.HeroPoetryInfo.CheckHeroRewardBit(chapterId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			if (!HeroPoetryLevelConfigCategory.Instance.CheckHeroUnlock(player,chapterId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			var oldUnits = player.Role.SpecialUnit.GetUnitEnsList(UnitEnsType.HeroPoetry);
			var flag = true;
			if (oldUnits != null)
			{
				// Every held hero poetry special unit with a different unit id is removed. If the
				// chapter's own unit is already held, it is kept and flag turns false, so no new
				// unit is added and the reward bit stays unset.
				foreach (var unitEns in oldUnits)
				{
					if(unitEns.UnitId == config.UnitId)
					{
						flag = false;
						continue;
					}
					player.RemoveSpecialUnit(unitEns.IID, "英雄诗篇");
				}
			}
			
			if (flag && UnitConfigCategory.Instance.Get(config.UnitId) != null)
			{
				var iid = 0L;
				player.Role.AddSpecialUnit(ref iid,config.UnitId, 1, "英雄诗篇", (int)UnitEnsType.HeroPoetry, 1, config.Quality);
				var newUnit = player.Role.GetUnit(iid);
				if (newUnit != null && newUnit.Type == (int)UnitEnsType.HeroPoetry)
				{
					newUnit.Awaken = config.Awaken;
					newUnit.Level = config.Level;
				}
				player.HeroPoetryInfo.SetHeroRewardBit(chapterId, true);
			}
			
			return ResponseUtil.Success;
		}
	}
}
