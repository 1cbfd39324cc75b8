/*
 * Answers awaken questions from UnitAwakenConfig rows keyed by awaken level: whether a unit's
 * quality allows the next level, whether a player can pay for it, and how many stones an awaken
 * level gives back. In both checks, the row for level N+1 describes the step up from level N.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class UnitAwakenConfigCategory : ACategory<UnitAwakenConfig>
	{
		public static UnitAwakenConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		public bool CanAwaken(int awakenLevel, int quality)
		{
			// Looks up the row for the next level; with no such row, as past the last level, the
			// unit cannot awaken.
			UnitAwakenConfig unitAwakenConfig = Get(awakenLevel + 1);
			if (unitAwakenConfig != null && quality.IsQualityGreaterOrEqual(unitAwakenConfig.Quality))
			{
				return true;
			}
			return false;
		}

		public int GetBackStone(int awakenLevel)
		{
			// Returns the stone count at the index of the first AwakenBackLevel threshold not
			// below awakenLevel. With thresholds 3 and 6, level 4 matches the second. Level 0, or
			// a level above every threshold, gives 0.
			if (awakenLevel == 0)
			{
				return 0;
			}
			for (int i = 0; i < CommonConfig.AwakenBackLevel.Length; i++)
			{
				if (awakenLevel <= CommonConfig.AwakenBackLevel[i])
				{
					return CommonConfig.AwakenBackStone[i];
				}
			}
			return 0;
		}

		public bool CanToAwaken(Player player, UnitEns ens)
		{
			UnitAwakenConfig unitAwakenConfig = Get(ens.Awaken + 1);
			if (unitAwakenConfig == null)
			{
				return false;
			}
			if (!CanAwaken(ens.Awaken, ens.Quality))
			{
				return false;
			}
			// When a hero is required, the unit container must find one to consume, given this
			// unit id, its IID and the required hero quality.
			if (unitAwakenConfig.NeedHero != 0)
			{
				UnitEns awakenConsumeHero = player.UnitContainer.GetAwakenConsumeHero(ens.UnitId, ens.IID, unitAwakenConfig.HeroQuality);
				if (awakenConsumeHero == null)
				{
					return false;
				}
			}
			// Gathers the nonzero item costs; two slots with the same item id would make
			// Dictionary.Add throw.
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			if (unitAwakenConfig.Item1 > 0)
			{
				dictionary.Add(unitAwakenConfig.Item1, unitAwakenConfig.ItemValue1);
			}
			if (unitAwakenConfig.Item2 > 0)
			{
				dictionary.Add(unitAwakenConfig.Item2, unitAwakenConfig.ItemValue2);
			}
			if (unitAwakenConfig.Item3 > 0)
			{
				dictionary.Add(unitAwakenConfig.Item3, unitAwakenConfig.ItemValue3);
			}
			if (unitAwakenConfig.Item4 > 0)
			{
				dictionary.Add(unitAwakenConfig.Item4, unitAwakenConfig.ItemValue4);
			}
			// Compares each required amount with the count the player holds for that item, looked
			// up by the item's type.
			foreach (KeyValuePair<int, int> item in dictionary)
			{
				if (item.Key != 0 && item.Value != 0)
				{
					ItemType itemType = ItemConfigCategory.Instance.GetItemType(item.Key);
					long itemNumByType = player.GetItemNumByType(itemType, item.Key);
					if (itemNumByType < item.Value)
					{
						return false;
					}
				}
			}
			return true;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitAwakenConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitAwakenConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
