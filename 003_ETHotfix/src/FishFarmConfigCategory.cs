/*
 * Groups fish farm rows by farm id and answers questions about each farm. OnInitialized lists the
 * farms that are not locked in Farms. Lock state, unlock level and attributes are read from the
 * first row of a farm's group. The per-player methods compare a player's fish collection and
 * fishing level against those rows. EndInit publishes the category through the static Instance.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [ETModel.Config(ConfigGroup.Main)]
	public partial class FishFarmConfigCategory: IntGroupConfigCategory
	{
		public static FishFarmConfigCategory Instance;

		public List<int> Farms = new List<int>();

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// m_Groups is filled by the base OnInitialized call above, so that call must run
			// first.
			foreach (int farm in m_Groups.Keys)
			{
				// A farm is listed only when its lock check returns false.
				if (false == GetFarmLock(farm))
				{
					Farms.Add(farm);
				}
			}
		}

		public bool GetFarmLock(int farm)
		{
			// A missing group, or a first row that is not a FishFarmConfig, is treated as locked.
			return (GetGroup(farm)?.Configs[0] as FishFarmConfig)?.Lock ?? true;
		}

		public int GetFarmUnlockLevel(int farm)
		{
			// A missing group, or a first row of another type, gives unlock level 0.
			return (GetGroup(farm)?.Configs[0] as FishFarmConfig)?.UnlockLevel ?? 0;
		}
		
		public (int, int) GetFarmCount(ETModel.Player player, int farm)
		{
			var count = 0;
			var group = GetGroup(farm);
			foreach (var config in group.Configs)
			{
				// A row counts when the player's Fishs collection returns an entry for that row's
				// Fish id.
				if (config is FishFarmConfig fishFarmConfig && null != player.Fishs.Get(fishFarmConfig.Fish))
				{
					count++;
				}
			}

			// Returns (owned, total). For example, a farm with 5 rows where the player has 3 of
			// the fish gives (3, 5).
			return (count, group.Configs.Count);
		}

		public int GetMaxFarm(ETModel.Player player)
		{
			// Walks the groups in dictionary enumeration order and returns the Group of the first
			// farm whose unlock level is above the player's fishing level. With unlock levels 0, 5
			// and 10 and a player at level 7, this returns the third farm's group. If the player
			// has reached every unlock level, it returns 1.
			foreach (var kv in m_Groups)
			{
				var unlock = GetFarmUnlockLevel(kv.Key);
				if (player.FishingInfo.FishingLevel < unlock)
				{
					return kv.Value.Group;
				}
			}

			return 1;
		}

		public string[] GetAttrs(int farm)
		{
			// The result is null when the group is missing or its first row is not a
			// FishFarmConfig.
			return (GetGroup(farm)?.Configs[0] as FishFarmConfig)?.Attrs;
		}

		public override System.Type ConfigType
		{
			get
			{
				return typeof(ETHotfix.FishFarmConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Fish/FishFarmConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
