/*
 * Loads the custom gift pool rows and groups them by Type. It filters a type's rows for a given
 * player. EndInit publishes the category as Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeGiftCustomPoolConfigCategory : ACategory<ThemeGiftCustomPoolConfig>
	{
		public static ThemeGiftCustomPoolConfigCategory Instance;

		protected Dictionary<int, List<ThemeGiftCustomPoolConfig>> m_Type2List;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Type2List = new Dictionary<int, List<ThemeGiftCustomPoolConfig>>();
			foreach (var kv in dict)
			{
				m_Type2List.Add(kv.Value.Type, kv.Value);
			}
		}

		/// <summary>
		/// Builds a new list on each call. It skips rows whose LevelLimit is above the player's
		/// level; a level-20 player skips LevelLimit 25. It also skips rows with a non-None
		/// UnlockKind that the player has not unlocked.
		/// </summary>
		public List<ThemeGiftCustomPoolConfig> GetDatas(int type, Player player)
		{
			var list = new List<ThemeGiftCustomPoolConfig>();
			foreach (var item in m_Type2List.Get(type))
			{
				if (player.Level < item.LevelLimit) continue;
				if (item.UnlockKind != ETModel.Unlock.NewPlayer.None &&
				    !player.IsUnlock(item.UnlockKind)) continue;
				list.Add(item);
			}
			return list;
		}
		public override Type ConfigType => typeof(ThemeGiftCustomPoolConfig);
		public override string ConfigFile { get { return "Theme/ThemeGiftCustomPoolConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
