/*
 * Defines daily top-up activity rows from "Activity/ActivityDailyChargeConfig". Each row holds an
 * ordering, activity and condition numbers, a linked product key with its worth, display text, an
 * image path, and three reward id/count pairs. The category extends ActivityConfigCategory and
 * sets Instance after base.EndInit. Every getter calls Initialize first: the first call reads all
 * fourteen columns with QueryInt or QueryString and returns base.Initialize's result, and calls
 * made after m_Initialized is set return false at once.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityDailyChargeConfigCategory : ActivityConfigCategory
	{
		public static ActivityDailyChargeConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityDailyChargeConfig);

		public override string ConfigFile => "Activity/ActivityDailyChargeConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityDailyChargeConfig: ActivityConfig
	{
		/// <summary>
		/// 排序
		/// </summary>
		protected System.Int32 m_Loops;
	
		/// <summary>
		/// 活动编号
		/// </summary>
		protected System.Int32 m_No;
	
		/// <summary>
		/// 条件编号:大于当前即可
		/// </summary>
		protected System.Int32 m_Cond;
	
		/// <summary>
		/// 关联商品:1019781568
		/// </summary>
		protected System.String m_Product;
	
		/// <summary>
		/// 商品价值
		/// </summary>
		protected System.Int32 m_Worth;
	
		/// <summary>
		/// 礼包名称
		/// </summary>
		protected System.String m_Name;
	
		/// <summary>
		/// 活动描述
		/// </summary>
		protected System.String m_Desc;
	
		/// <summary>
		/// 图片路径
		/// </summary>
		protected System.String m_Icon;
	
		/// <summary>
		/// 奖励1:1天赋点数
		/// </summary>
		protected System.Int32 m_BonusId1;
	
		/// <summary>
		/// The count that goes with BonusId1. Each BonusNumN pairs with the BonusIdN of the same
		/// suffix.
		/// </summary>
		protected System.Int32 m_BonusNum1;
	
		/// <summary>
		/// 奖励2
		/// </summary>
		protected System.Int32 m_BonusId2;
	
		/// <summary>
		/// The count that goes with BonusId2.
		/// </summary>
		protected System.Int32 m_BonusNum2;
	
		/// <summary>
		/// 奖励3
		/// </summary>
		protected System.Int32 m_BonusId3;
	
		/// <summary>
		/// The count that goes with BonusId3. This is the last of the three pairs.
		/// </summary>
		protected System.Int32 m_BonusNum3;
	
	
		/// <summary>
		/// 排序
		/// </summary>
		public override System.Int32 Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
	
		/// <summary>
		/// 活动编号
		/// </summary>
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		/// <summary>
		/// 条件编号:大于当前即可
		/// </summary>
		public override System.Int32 Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
	
		/// <summary>
		/// 关联商品:1019781568
		/// </summary>
		public override System.String Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
	
		/// <summary>
		/// 商品价值
		/// </summary>
		public override System.Int32 Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
	
		/// <summary>
		/// 礼包名称
		/// </summary>
		public override System.String Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
	
		/// <summary>
		/// 活动描述
		/// </summary>
		public override System.String Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
	
		/// <summary>
		/// 图片路径
		/// </summary>
		public override System.String Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
	
		/// <summary>
		/// 奖励1:1天赋点数
		/// </summary>
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		/// <summary>
		/// Reading only this count still parses the whole row if it has not been parsed yet.
		/// </summary>
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		/// <summary>
		/// 奖励2
		/// </summary>
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	
		/// <summary>
		/// 奖励3
		/// </summary>
		public System.Int32 BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
	
		public System.Int32 BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
	

		public ActivityDailyChargeConfig()
		{
			// True, matching the three reward pairs.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// This early exit stops a repeat getter call from querying the row again.
			if (m_Initialized)
			{
				return false;
			}
		
			Loops = QueryInt("Loops");
		
			No = QueryInt("No");
		
			Cond = QueryInt("Cond");
		
			// Stored as text through QueryString, so callers compare Product as a string, not an
			// int.
			Product = QueryString("Product");
		
			Worth = QueryInt("Worth");
		
			Name = QueryString("Name");
		
			Desc = QueryString("Desc");
		
			Icon = QueryString("Icon");
		
			// The reward columns are read after all eight activity columns, each id just before
			// its count.
			BonusId1 = QueryInt("BonusId1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			BonusId3 = QueryInt("BonusId3");
		
			BonusNum3 = QueryInt("BonusNum3");
		
			// Reached only after all fourteen assignments succeed.
			return base.Initialize();
		}

	}
}
