/*
 * Splits the equipment rows into a list of base ids and, for the rest, lists of child ids keyed by
 * their Parent value.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config]
	public class HomeGuardEquipConfigCategory: ACategory<HomeGuardEquipConfig>
	{
		private List<int> m_Base;
		private Dictionary<int, List<int>> m_Dictionary;
		public static HomeGuardEquipConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			this.m_Base = new List<int>();
			this.m_Dictionary = new Dictionary<int, List<int>>();
			this.dict.Foreach((key, value) =>
			{
				if (value.IsBaseEquip)
				{
					this.m_Base.Add(value.Id);
					return;
				}

				if (!this.m_Dictionary.ContainsKey(value.Parent))
				{
					this.m_Dictionary.Add(value.Parent, new List<int>());
				}

				this.m_Dictionary[value.Parent].Add(value.Id);
			});
		}

		/// <summary>
		/// Returns the internal list, in the order the rows were visited.
		/// </summary>
		public List<int> GetBaseList()
		{
			return this.m_Base;
		}

		/// <summary>
		/// On a hit, the stored list is returned and shared with the category. On a miss, a new
		/// empty list is returned, so adding to it changes nothing here.
		/// </summary>
		public List<int> GetChildList(int baseId)
		{
			if (this.m_Dictionary.TryGetValue(baseId, out List<int> result))
			{
				return result;
			}

			return new List<int>();
		}
		
		public override Type ConfigType => typeof(HomeGuardEquipConfig);

		public override string ConfigFile => "HomeGuardEquipConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
