/*
 * Groups theme assignment rows by Group and computes a production value for a role from the items
 * and thrones assigned. Each row ties an ItemId to per-star output tables, and the star of the
 * role's matching shape or throne picks the entry. CalcProduct sums the flat outputs of all listed
 * ids, then raises the sum by the percent bonuses of the listed thrones.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class ThemeAssignConfigCategory : ACategory<ThemeAssignConfig>
	{
		Dictionary<int, ThemeAssignCategory> m_Groups;

		/// <summary>
		/// After the base load, each row goes into the ThemeAssignCategory for its Group, created
		/// on first use.
		/// </summary>
		protected override void OnInitialized()
        {
            base.OnInitialized();

			m_Groups = new Dictionary<int, ThemeAssignCategory>();
			foreach (var config in dict.Values)
            {
				if(!m_Groups.TryGetValue(config.Group, out var category))
                {
					category = new ThemeAssignCategory(config.Group);
					m_Groups.Add(config.Group, category);
				}
				category.Add(config);
			}
		}

		public ThemeAssignConfig GetConfig(int group, int id)
        {
			return GetGroup(group).GetConfig(id);
		}

		/// <summary>
		/// Clears the caller's list first, so a reused list ends up holding only this group and
		/// type.
		/// </summary>
		public void GetConfigs(int group, int type, List<ThemeAssignConfig> configs)
        {
			configs.Clear();
			GetGroup(group).GetConfigs(type, configs);
        }

		public ThemeAssignCategory GetGroup(int group)
        {
			if(m_Groups.TryGetValue(group, out var category))
            {
				return category;
            }
			// An unknown group falls back to the entry stored under group 0.
			return m_Groups.GetValue(0);
        }
	}

	public class ThemeAssignConfig : IConfig
	{
		public const int Shape = 2;
		public const int Throne = 3;
		public const int Max = 6;
		public const int MaxNormal = 6;

		public virtual int Group { get; protected set; }
		public virtual int Type { get; protected set; }
		public virtual int ItemId { get; protected set; }
		public virtual int[] Output { get; protected set; }
		public virtual Fix64[] Output2 { get; protected set; }

		public int GetOutput(int grade)
        {
			int count = Output.Length;
			if (count == 0) return 0;
			// Grades past the end clamp to the last entry, e.g. Output [10, 20, 30] with grade 5
			// returns 30; an empty table returns 0.
			grade = Math.Min(grade, count - 1);
			return Output[grade];
		}

		public Fix64 GetOutputPercent(int grade)
		{
			int count = Output2.Length;
			if (count == 0) return (Fix64)0;
			grade = Math.Min(grade, count - 1);
			return Output2[grade];
		}

		/// <summary>
		/// The star of the role's shape (Type Shape) or throne (Type Throne) with this ItemId
		/// selects the output; a missing one counts as star 0, and any other Type returns 0.
		/// </summary>
		public int GetOutput(Role role)
        {
			int star = 0;
			switch(Type)
            {
				case Shape:
					var shape = role.ShapeContainer.Get(ItemId);
					if (shape != null) star = shape.Star;
					break;
				case Throne:
					var throne = role.Thrones.Get(ItemId);
					if (throne != null) star = ((EquipEns)throne).Star;
					break;
                default:
					return 0;
            }
			return GetOutput(star);
		}

		/// <summary>
		/// Any Type other than Shape or Throne keeps star 0, so the first percent entry is
		/// returned.
		/// </summary>
		public Fix64 GetOutputPercent(Role role)
		{
			int star = 0;
			switch (Type)
			{
				case Shape:
					var shape = role.ShapeContainer.Get(ItemId);
					if (shape != null) star = shape.Star;
					break;
				case Throne:
					var throne = role.Thrones.Get(ItemId);
					if (throne != null) star = ((EquipEns)throne).Star;
					break;
			}
			return GetOutputPercent(star);
		}

		public static int CalcProduct(Role role, ThemeAssignCategory group, IList<int> items, IList<int> thrones)
		{
			int product = GetTotleProduct(role, group, items, thrones);
			if(product > 0)
            {
				var percent = GetTotlePercent(role, group, thrones);
				// Applies the total percent only when positive, truncating: product 200 with
				// percent 15 gives (115 × 200) / 100 = 230.
				if (percent > 0) product = (((100 + percent) * product) / 100).int_value;
			}
			return product;
		}

		/// <summary>
		/// Throne ids add flat output here and also percent in GetTotlePercent; ids with no row in
		/// the group are skipped.
		/// </summary>
		public static int GetTotleProduct(Role role, ThemeAssignCategory group, IList<int> items, IList<int> thrones)
        {
			int product = 0;
			if (items != null)
				foreach (var id in items)
				{
					var config = group.GetConfig(id);
					if (config != null) product += config.GetOutput(role);
				}
			if (thrones != null)
				foreach (var id in thrones)
				{
					var config = group.GetConfig(id);
					if (config != null) product += config.GetOutput(role);
				}
			return product;
		}

		public static Fix64 GetTotlePercent(Role role, ThemeAssignCategory group, IList<int> thrones)
        {
			Fix64 percent = Fix64.zero;
			if (thrones == null) return percent;
			foreach (var id in thrones)
			{
				var config = group.GetConfig(id);
				if (config != null) percent += config.GetOutputPercent(role);
			}
			return percent;
		}
	}

	public class ThemeAssignCategory
    {
		public int Group { get; private set; }
		/// <summary>
		/// Keyed by ItemId, so Dictionary.Add throws on a second row with the same ItemId in one
		/// group.
		/// </summary>
		public Dictionary<int, ThemeAssignConfig> m_Datas;
		Dictionary<int, List<ThemeAssignConfig>> m_Dict;

		public ThemeAssignCategory(int group)
        {
			this.Group = group;
			this.m_Datas = new Dictionary<int, ThemeAssignConfig>();
			this.m_Dict = new Dictionary<int, List<ThemeAssignConfig>>();
		}

		public void Add(ThemeAssignConfig config)
        {
			this.m_Datas.Add(config.ItemId, config);
			m_Dict.Add(config.Type, config);
		}

		public ThemeAssignConfig GetConfig(int classId)
        {
			return m_Datas.GetValue(classId);
        }

		/// <summary>
		/// Returns a new list of rows of the given type whose item is enabled in
		/// ItemOpenConfigCategory; for Shape rows the ItemId is first mapped through
		/// ShapesConfigCategory.GetShapeItem.
		/// </summary>
		public List<ThemeAssignConfig> GetConfigs(int type)
        {
			List<ThemeAssignConfig> list = new List<ThemeAssignConfig>();
			if (m_Dict.TryGetValue(type, out List<ThemeAssignConfig> configs))
            {
				foreach(var config in configs)
                {
					int shapeItem = config.ItemId;
					if (type == ThemeAssignConfig.Shape)
						shapeItem = ShapesConfigCategory.Instance.GetShapeItem(config.ItemId);
					if(ItemOpenConfigCategory.Instance.IsEnable(shapeItem))
						list.Add(config);
				} 
            }
			return list;
        }

		/// <summary>
		/// Appends to the caller's list and checks ItemId directly, with no Shape mapping.
		/// </summary>
		public void GetConfigs(int type, List<ThemeAssignConfig> configs)
        {
			if (m_Dict.TryGetValue(type, out List<ThemeAssignConfig> list))
			{
				foreach (var config in list)
				{
					if (ItemOpenConfigCategory.Instance.IsEnable(config.ItemId))
						configs.Add(config);
				}
			}
		}
	}
}
