/*
 * Indexes special limit box rows by ItemId and decides from the player's level whether a box item
 * may be opened. OnInitialized groups every row into m_Items, which ContainsItem, GetConfig and
 * both CheckGive overloads then read. Instance is assigned only in EndInit, so it stays null until
 * EndInit runs.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpecialLimitBoxsConfigCategory : ACategory<SpecialLimitBoxsConfig>
    {
		/// <summary>
		/// Maps an ItemId to every row with that ItemId, so one item can carry several opening
		/// conditions, kept in the order dict yields them.
		/// </summary>
		Dictionary<int, List<SpecialLimitBoxsConfig>> m_Items;

		public static SpecialLimitBoxsConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Items = new Dictionary<int, List<SpecialLimitBoxsConfig>>();
			foreach (var config in dict.Values)
			{
				if (!m_Items.ContainsKey(config.ItemId))
					m_Items.Add(config.ItemId, new List<SpecialLimitBoxsConfig>());
				m_Items[config.ItemId].Add(config);
			}
		}
		public bool ContainsItem(int classId)
		{
			return m_Items.ContainsKey(classId);
		}
		public List<SpecialLimitBoxsConfig> GetConfig(int classId)
		{
			if (m_Items.TryGetValue(classId, out var configs))
			{
				return configs;
			}
			// An unknown id gets a fresh empty list and never null; a known id gets the stored
			// list itself.
			return new List<SpecialLimitBoxsConfig>();//无条件无法直接领取
		}
		/// <summary>
		/// 物品是否可打开
		/// 1.物品存在开启条件
		/// 2.满足开启条件列表中任意条件
		/// </summary>
		/// <param name="player"></param>
		/// <param name="itemEns"></param>
		/// <returns></returns>
		public bool CheckGive(ETModel.Player player, ItemEns itemEns)
		{
			List<SpecialLimitBoxsConfig> configs = GetConfig(itemEns.ClassId);
			if (configs == null || configs.Count <= 0)
			{
				return false;//无条件无法直接领取
			}
			// A box passes only through a LimitType 0 row whose LimitValue is above the box's
			// GetLevelLimitBox value and at or below the player's level. For example, with box 10
			// and LimitValue 20, a player at level 25 passes and a player at 15 fails; LimitValue
			// 10 fails for any player.
			var level = itemEns.GetLevelLimitBox();

			foreach(var config in configs)
            {
				if(config.LimitType == 0)
				{
					if(config.LimitValue > level && player.Level >= config.LimitValue)
                    {
						return true;
                    }
				}
            }
			return false;
		}
		//按当前条件开启
		public bool CheckGive(ETModel.Player player, ItemEns itemEns, SpecialLimitBoxsConfig config)
        {
			// Uses the same single-row test as the loop in the other overload, applied to the
			// given row even when that row belongs to a different ClassId.
			var level = itemEns.GetLevelLimitBox();

			if (config.LimitType == 0)
			{
				if (config.LimitValue > level && player.Level >= config.LimitValue)
				{
					return true;
				}
			}
			return false;
		}
		public override Type ConfigType
		{
			get { return typeof(SpecialLimitBoxsConfig); }
		}
		public override string ConfigFile
		{
			get { return "SpecialLimitBoxsConfig"; }
		}
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }
}
