/*
 * Computes throne stats from quality-keyed level and star tables and checks whether a player may
 * perform throne actions. Every Check method returns null when the action may go ahead, or a
 * string key for the first condition that fails. The conditions are tested in a fixed order, so
 * ownership is reported before limits or costs.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
	[HideInHierarchy]
	public class ThroneHelper : SingleComponent<ThroneHelper>
	{
		/// <summary>
		/// Hp, Atk and Defend add the level row and the star row for the throne's quality;
		/// DamageReduce is summed and divided by 100, so 5 plus 10 gives 0.15.
		/// </summary>
		public Dictionary<string,Fix64> GetAttrs(int throne,int star,int level)
		{
			ThroneConfig config = ThroneConfigCategory.Instance.Get(throne);
			Dictionary<string, Fix64> result = new Dictionary<string, Fix64>();
			var starConfig = ThroneStarConfigCategory.Instance.GetConfig(config.Quality, star);
			var levelConfig = ThroneLevelConfigCategory.Instance.GetConfig(config.Quality, level);
			result.AddValue("Hp", (Fix64)(levelConfig.Hp + starConfig.Hp));
			result.AddValue("Atk", (Fix64)(levelConfig.Atk + starConfig.Atk));
			result.AddValue("Defend", (Fix64)(levelConfig.Defend + starConfig.Defend));
			result.AddValue("DamageReduce", (levelConfig.DamageReduce + starConfig.DamageReduce) / (Fix64)100);
			return result;
		}

		/// <summary>
		/// With an unlock star of 3 for the slot, star 3 passes and star 2 fails.
		/// </summary>
		public bool CheckSlotUnlock(int quality, int star,int slot)
		{
			int starUnlock = ThroneStarConfigCategory.Instance.GetSlotUnlockStar(quality, slot);
			return star >= starUnlock;
		}

		public string GetSkillKey(int skill, int level)
		{
			int id = SkillHelper.GetSkillId(skill, level);
			return UnitSkillConfigCategory.Instance.GetSkillKey(id);
		}

		public bool CheckThroneSlotUnlock(Player player, int throne, int slot)
		{
			var data = player.Thrones.Get(throne);
			// A throne the player does not own reports every slot as locked.
			return data == null ? false : CheckSlotUnlock(data.Config().Quality, data.Star, slot);
		}

		public string CheckThroneUpgrade(Player player, int throne)
		{
			var data = player.Thrones.Get(throne);
			if (data == null)
				return "Throne_UnLock";

			ThroneConfig config = ThroneConfigCategory.Instance.Get(throne);
			int maxLevel = ThroneLevelConfigCategory.Instance.GetMaxLevel(config.Quality);
			if (data.Level >= maxLevel)
			{
				return "Throne_MaxLevel";
			}
			int quality = data.Config().Quality;
			// Stone and gold costs come from the row for the throne's current level.
			ThroneLevelConfig levelConfig = ThroneLevelConfigCategory.Instance.GetConfig(quality, data.Level);
			if (!player.CheckCost(1085, levelConfig.CostStone))
				return "Throne_UpgradeItem_Deficiency";
			if (!player.CheckGold(levelConfig.CostGold))
				return "NotEnough_Gold";
			return null;
		}

		public string CheckThroneStarUp(Player player, int throne)
		{
			var data = player.Thrones.Get(throne);
			if (data == null)
				return "Throne_UnLock";
			ThroneConfig config = data.Config();
			if (data.Star >= ThroneStarConfigCategory.Instance.GetMaxStar(config.Quality))
			{
				return "Throne_MaxStar";
			}
			// The chip count is looked up for the next star, so a throne at 2 stars is priced for
			// star 3.
			int num = ThroneStarConfigCategory.Instance.GetStarChipNum(config.Quality, data.Star + 1);
			if (!player.CheckCost(ItemHelper.GetPieceId(data.ClassId), num))
				return "Throne_Chip_NoEnough";
			return null;
		}

		public string CheckThroneCompose(Player player, int throne)
		{
			var data = player.Thrones.Get(throne);
			// Composing is only allowed for a throne the player does not yet own; its pieces are
			// keyed by the throne id.
			if (data != null)
				return "Throne_Unlocked";

			ThroneConfig config = ThroneConfigCategory.Instance.Get(throne);
			int num = ThroneStarConfigCategory.Instance.GetComposeNum(config.Quality);
			if (!player.CheckCost(ItemHelper.GetPieceId(throne), num))
				return "Throne_Chip_NoEnough";

			return null;
		}

		public string CheckThroneRebirth(Player player, int throne,bool isShowSource = false)
		{
			var data = player.Thrones.Get(throne);
			if (data == null)
				return "Throne_UnLock";
			// Rebirth needs a level above 1 and a flat 500 diamonds.
			if (data.Level <= 1)
				return "Throne_Min_Level";
			if (!player.CheckDiamond(500))
				return "NotEnough_Diamond";

			return null;
		}

		public string CheckThroneEnergy(Player player,int throne,int inject)
		{
			ThroneEns data = player.Thrones.Get(throne);
			if(data == null)
				return "Throne_UnLock";
			// Both the target throne and the injecting throne must be owned; nothing else is
			// checked here.
			ThroneEns injectData = player.Thrones.Get(inject);
			if (injectData == null)
				return "Data_Error";
			return null;
		}

		public string CheckThroneTakeOffEnegy(Player player, int throne, int inject)
		{
			ThroneEns data = player.Thrones.Get(throne);
			if (data == null)
				return "Throne_UnLock";
			ThroneEns injectData = player.Thrones.Get(inject);
			if (injectData == null)
				return "Data_Error";
			// The target's Inject must name this inject throne and that throne must be flagged
			// Injected, otherwise Data_Error is returned.
			if (data.Inject != inject || !injectData.Injected)
				return "Data_Error";
			return null;
		}

		/// <summary>
		/// Checks the unit, then throne ownership, then the slot; CheckThroneSlotUnlock fetches the
		/// throne again.
		/// </summary>
		public string CheckUnitTakeOnThrone(Player player, long unidIID, int throne, int slot)
		{
			UnitEns unit = player.GetUnit(unidIID);
			if (unit == null)
				return "Unit_NoFound";

			ThroneEns data = player.Thrones.Get(throne);
			if (data == null)
				return "Throne_UnLock";

			if (!this.CheckThroneSlotUnlock(player, throne, slot))
				return "Throne_Slot_Lock";

			return null;
		}
	}
}
