/*
 * One emblem cost row. Its properties load lazily from the row's columns on first read, while
 * OnInitialized separately turns the numbered ItemIdN/ItemNumN column pairs into the CostItems
 * list. Rows are grouped by Group and keyed by Mat in EmblemCostGroupConfig.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class EmblemCostConfig: IConfig
	{
		/// <summary>
		/// Built from DB rather than from the ItemId1..ItemNum2 properties, so it holds as many
		/// numbered pairs as the row has.
		/// </summary>
		public List<(int ItemId, int Amount)> CostItems;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
            
			CostItems = BuildMultiCost(DB);
		}
		
		/// <summary>
		/// Scans pairs numbered from 1 and stops at the first missing amount key, so a gap in the
		/// numbering ends the list. A pair whose amount or id is not above 0 is logged and skipped,
		/// but the scan goes on. Example: ItemNum1=3, ItemId1=501, ItemNum2=0 and no ItemNum3 give
		/// [(501, 3)] and one error.
		/// </summary>
		public static List<(int ItemId, int Amount)> BuildMultiCost(DData data, string kclassId = "ItemId", string kamount = "ItemNum")
		{
			var results = new List<(int ItemId, int Amount)>();
			var i = 0;

			while (true)
			{
				i++;
				var key = kamount + i;
				if (!data.ContainsKey(key))
				{
					break;
				}
				
				var amount = data.QueryInt(key, 0);
				if (amount <= 0)
				{
					Log.Error($"消耗数量必须大于0：【{data}】");
					continue;
				}
				
				// The id is read only after the amount passes, and a missing id column reads as 0
				// and is skipped.
				var id = data.QueryInt(kclassId + i, 0);
				if (id <= 0)
				{
					Log.Error($"消耗物品ID不能为空：【{data}】");
					continue;
				}
				
				results.Add((id, amount));
			}

			return results;
		}
		
		/// <summary>
		/// 装备主类
		/// </summary>
		protected int m_Group;
		/// <summary>
		/// 槽位名称
		/// </summary>
		protected string m_Name;
		/// <summary>
		/// 品质
		/// </summary>
		protected int m_Quality;
		/// <summary>
		/// 部件数量
		/// </summary>
		protected int m_Mat;
		/// <summary>
		/// 消耗部件1
		/// </summary>
		protected int m_ItemId1;
		/// <summary>
		/// 消耗数量
		/// </summary>
		protected int m_ItemNum1;
		/// <summary>
		/// 消耗部件2
		/// </summary>
		protected int m_ItemId2;
		/// <summary>
		/// 消耗数量
		/// </summary>
		protected int m_ItemNum2;
		
		/// <summary>
		/// 装备主类
		/// </summary>
		public int		Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set => m_Group = value;
		}
		/// <summary>
		/// 槽位名称
		/// </summary>
		public string	Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set => m_Name = value;
		}
		/// <summary>
		/// 品质
		/// </summary>
		public int		Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set => m_Quality = value;
		}
		/// <summary>
		/// 部件数量
		/// </summary>
		public int		Mat
		{
			get
			{
				Initialize();
				return m_Mat;
			}
			protected set => m_Mat = value;
		}
		/// <summary>
		/// 消耗部件1
		/// </summary>
		public int		ItemId1
		{
			get
			{
				Initialize();
				return m_ItemId1;
			}
			protected set => m_ItemId1 = value;
		}
		/// <summary>
		/// 消耗数量
		/// </summary>
		public int		ItemNum1
		{
			get
			{
				Initialize();
				return m_ItemNum1;
			}
			protected set => m_ItemNum1 = value;
		}
		/// <summary>
		/// 消耗部件2
		/// </summary>
		public int		ItemId2
		{
			get
			{
				Initialize();
				return m_ItemId2;
			}
			protected set => m_ItemId2 = value;
		}
		/// <summary>
		/// 消耗数量
		/// </summary>
		public int		ItemNum2
		{
			get
			{
				Initialize();
				return m_ItemNum2;
			}
			protected set => m_ItemNum2 = value;
		}

		public EmblemCostConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false without reloading once m_Initialized is set. Otherwise it copies each
		/// column into its field and returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			
			Group = QueryInt("Group");
			Name = QueryString("Name");
			Quality = QueryInt("Quality");
			Mat = QueryInt("Mat");
			ItemId1 = QueryInt("ItemId1");
			ItemNum1 = QueryInt("ItemNum1");
			ItemId2 = QueryInt("ItemId2");
			ItemNum2 = QueryInt("ItemNum2");
			
			return base.Initialize();
		}
	}
}
