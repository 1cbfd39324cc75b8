/*
 * Describes items sold in the Abyss shop, loaded from "Shop/AbyssShopConfig" by a category that
 * extends the shared play-shop category and exposes itself through Instance once EndInit finishes.
 * Each row overrides the play-shop properties Limit, SaleCount, Quality, CostItem, CostCount and
 * Sort, and adds lock, bonus and self-purchase columns. Every getter calls Initialize first. On
 * the first call Initialize parses all twelve columns in one pass, and it returns early once
 * m_Initialized is set.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class AbyssShopConfigCategory : PlayShopConfigCategory
	{
		public static AbyssShopConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(AbyssShopConfig);

		public override string ConfigFile => "Shop/AbyssShopConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class AbyssShopConfig: PlayShopConfig
	{
		protected System.Int32 m_Limit;
	
		protected System.Int32 m_SaleCount;
	
		protected System.Int32 m_MLockType;
	
		protected System.Int32 m_MLockValue;
	
		protected System.Int32 m_Quality;
	
		protected System.Int32 m_CostItem;
	
		protected System.Int32 m_CostCount;
	
		protected ETModel.ItemType m_BonusType1;
	
		protected System.Int32 m_BonusNum1;
	
		protected System.Int32 m_BonusId1;
	
		protected System.Int32 m_Sort;
	
		protected System.Boolean m_IsSelfPurchase;
	
	
		/// <summary>
		/// Overrides a PlayShopConfig member, so a caller that reads Limit through the base type
		/// still triggers this row's lazy parse.
		/// </summary>
		public override System.Int32 Limit { get { Initialize(); return m_Limit; } protected set { m_Limit = value; } }
	
		public override System.Int32 SaleCount { get { Initialize(); return m_SaleCount; } protected set { m_SaleCount = value; } }
	
		/// <summary>
		/// MLockType and MLockValue are read as two independent integers, and nothing here checks
		/// one against the other.
		/// </summary>
		public System.Int32 MLockType { get { Initialize(); return m_MLockType; } protected set { m_MLockType = value; } }
	
		public System.Int32 MLockValue { get { Initialize(); return m_MLockValue; } protected set { m_MLockValue = value; } }
	
		public override System.Int32 Quality { get { Initialize(); return m_Quality; } protected set { m_Quality = value; } }
	
		public override System.Int32 CostItem { get { Initialize(); return m_CostItem; } protected set { m_CostItem = value; } }
	
		public override System.Int32 CostCount { get { Initialize(); return m_CostCount; } protected set { m_CostCount = value; } }
	
		public ETModel.ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
	
		public System.Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
	
		public System.Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
	
		public override System.Int32 Sort { get { Initialize(); return m_Sort; } protected set { m_Sort = value; } }
	
		public System.Boolean IsSelfPurchase { get { Initialize(); return m_IsSelfPurchase; } protected set { m_IsSelfPurchase = value; } }
	

		public AbyssShopConfig()
		{
			// True because this row reads the BonusType1, BonusNum1 and BonusId1 columns.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
		
			// Assignments go through the protected setters, which only store values, so parsing
			// here cannot recurse into Initialize.
			Limit = QueryInt("Limit");
		
			SaleCount = QueryInt("SaleCount");
		
			MLockType = QueryInt("MLockType");
		
			MLockValue = QueryInt("MLockValue");
		
			this.Quality = QueryInt("Quality");
		
			CostItem = QueryInt("CostItem");
		
			CostCount = QueryInt("CostCount");
		
			// QueryEnum parses this column as ItemType, so BonusType1 holds the enum rather than a
			// raw integer.
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
		
			BonusNum1 = QueryInt("BonusNum1");
		
			BonusId1 = QueryInt("BonusId1");
		
			Sort = QueryInt("Sort");
		
			IsSelfPurchase = QueryBoolean("IsSelfPurchase");
		
			return base.Initialize();
		}

	}
}
