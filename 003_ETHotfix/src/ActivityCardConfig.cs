/*
 * Defines card-pack activity rows loaded from "Activity/ActivityCardConfig". Each row holds an
 * identity, a display name, an ordering, an unlock rule given as a type plus a value, a
 * purchasable product key, a price, and four reward id/count pairs. The category extends the
 * activity category and stores itself in Instance once base.EndInit completes. Rows are parsed
 * lazily: each getter calls Initialize, which reads all fifteen columns in declaration order and
 * then returns base.Initialize's result.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityCardConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Holds the most recently initialized category of this type, and stays unassigned until
		/// EndInit has run.
		/// </summary>
		public static ActivityCardConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityCardConfig);

		public override string ConfigFile => "Activity/ActivityCardConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class ActivityCardConfig: ActivityConfig
	{
		/// <summary>
		/// 编号
		/// </summary>
		protected System.Int32 m_No;
	
		/// <summary>
		/// 名称
		/// </summary>
		protected System.String m_Name;
	
		/// <summary>
		/// 卡组排序
		/// </summary>
		protected System.Int32 m_Sort;
	
		/// <summary>
		/// 解锁类型
		/// </summary>
		protected System.Int32 m_UnlockType;
	
		/// <summary>
		/// 解锁条件值
		/// </summary>
		protected System.Int32 m_UnlockValue;
	
		/// <summary>
		/// 充值商品
		/// </summary>
		protected System.String m_Product;
	
		/// <summary>
		/// 备注,无具体作用价格
		/// </summary>
		protected System.Int32 m_Price;
	
		/// <summary>
		/// The first of four reward pairs. Adding a fifth pair needs a field, a property and two
		/// QueryInt calls in Initialize, kept in the same order.
		/// </summary>
		protected System.Int32 m_BonusId1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId2;
	
		protected System.Int32 m_BonusNum2;
	
		protected System.Int32 m_BonusId3;
	
		protected System.Int32 m_BonusNum3;
	
		protected System.Int32 m_BonusId4;
	
		protected System.Int32 m_BonusNum4;
	
	
		/// <summary>
		/// 编号
		/// </summary>
		public override System.Int32 No { get { Initialize(); return m_No; } protected set { m_No = value; } }
	
		/// <summary>
		/// 名称
		/// </summary>
		public override System.String Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
	
		/// <summary>
		/// 卡组排序
		/// </summary>
		public override System.Int32 Sort { get { Initialize(); return m_Sort; } protected set { m_Sort = value; } }
	
		/// <summary>
		/// 解锁类型
		/// </summary>
		public override System.Int32 UnlockType { get { Initialize(); return m_UnlockType; } protected set { m_UnlockType = value; } }
	
		/// <summary>
		/// 解锁条件值
		/// </summary>
		public override System.Int32 UnlockValue { get { Initialize(); return m_UnlockValue; } protected set { m_UnlockValue = value; } }
	
		/// <summary>
		/// 充值商品
		/// </summary>
		public override System.String Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
	
		/// <summary>
		/// 备注,无具体作用价格
		/// </summary>
		public override System.Int32 Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
	
		/// <summary>
		/// The property does not override anything, so it is reachable only through an
		/// ActivityCardConfig reference.
		/// </summary>
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
	
		public System.Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
	
		public System.Int32 BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
	
		public System.Int32 BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
	
		public System.Int32 BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
	
		public System.Int32 BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
	

		public ActivityCardConfig()
		{
			// True because this row reads BonusId1 through BonusNum4.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// A getter that runs again after the flag is set lands here and returns false, leaving
			// the stored values untouched.
			if (m_Initialized)
			{
				return false;
			}
		
			No = QueryInt("No");
		
			Name = QueryString("Name");
		
			Sort = QueryInt("Sort");
		
			// UnlockType and UnlockValue are stored as plain integers, and nothing here checks one
			// against the other.
			UnlockType = QueryInt("UnlockType");
		
			UnlockValue = QueryInt("UnlockValue");
		
			// Product is read as text, so an id that looks numeric is still compared as a string.
			Product = QueryString("Product");
		
			Price = QueryInt("Price");
		
			BonusId1 = QueryInt("BonusId1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId2 = QueryInt("BonusId2");
		
			BonusNum2 = QueryInt("BonusNum2");
		
			BonusId3 = QueryInt("BonusId3");
		
			BonusNum3 = QueryInt("BonusNum3");
		
			BonusId4 = QueryInt("BonusId4");
		
			BonusNum4 = QueryInt("BonusNum4");
		
			// On the first pass the caller gets base.Initialize's result, and once m_Initialized
			// is set every later call returns false.
			return base.Initialize();
		}

	}
}
