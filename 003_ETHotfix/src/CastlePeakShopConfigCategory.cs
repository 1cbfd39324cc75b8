/*
 * Configures the castle peak shop from the Shop/CastlePeakShopConfig file, built on the shared
 * PlayShopConfig and PlayShopConfigCategory types. The first time a property is read, each row
 * lazily reads its limit, sale count, lock type and quality. It also reads a single cost item and
 * count, one typed bonus (item type, id, count), a sort key and two flags. The category exposes
 * itself through Instance once EndInit has finished.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(CacheSceneType.Realm)]
	public class CastlePeakShopConfigCategory : PlayShopConfigCategory
	{
		public static CastlePeakShopConfigCategory Instance;

		public override Type ConfigType => typeof(CastlePeakShopConfig);

		public override string ConfigFile => "Shop/CastlePeakShopConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}

	public class CastlePeakShopConfig : PlayShopConfig
	{
		protected int m_Limit;
		public override int Limit
		{
			get
			{
				Initialize();
				return m_Limit;
			}
			protected set { m_Limit = value; }
		}
		protected int m_SaleCount;
		public override int SaleCount
		{
			get
			{
				Initialize();
				return m_SaleCount;
			}
			protected set { m_SaleCount = value; }
		}
		protected int m_MLockType;
		public int MLockType
		{
			get
			{
				Initialize();
				return m_MLockType;
			}
			protected set { m_MLockType = value; }
		}
		protected int m_Quality;
		public override int Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set { m_Quality = value; }
		}
		protected int m_CostItem;
		public override int CostItem
		{
			get
			{
				Initialize();
				return m_CostItem;
			}
			protected set { m_CostItem = value; }
		}
		protected int m_CostCount;
		public override int CostCount
		{
			get
			{
				Initialize();
				return m_CostCount;
			}
			protected set { m_CostCount = value; }
		}
		/// <summary>
		/// BonusType1 is parsed into the ETModel.ItemType enum by QueryEnum, which gives the bonus
		/// pair a typed category alongside its id and count.
		/// </summary>
		protected ETModel.ItemType m_BonusType1;
		public ETModel.ItemType BonusType1
		{
			get
			{
				Initialize();
				return m_BonusType1;
			}
			protected set { m_BonusType1 = value; }
		}
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		protected int m_Sort;
		public override int Sort
		{
			get
			{
				Initialize();
				return m_Sort;
			}
			protected set { m_Sort = value; }
		}
		protected bool m_IsRandom;
		public bool IsRandom
		{
			get
			{
				Initialize();
				return m_IsRandom;
			}
			protected set { m_IsRandom = value; }
		}
		protected bool m_IsSelfPurchase;
		public bool IsSelfPurchase
		{
			get
			{
				Initialize();
				return m_IsSelfPurchase;
			}
			protected set { m_IsSelfPurchase = value; }
		}
		
		public CastlePeakShopConfig()
		{
			// True because each row carries BonusType1, BonusId1 and BonusNum1.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Already loaded rows return false at once.
			if (m_Initialized)
			{
				return false;
			}
			
			Limit = QueryInt("Limit");
			SaleCount = QueryInt("SaleCount");
			MLockType = QueryInt("MLockType");
			// Assigns the field directly instead of through the Quality setter. Since that setter
			// only stores the value, the result is the same.
			m_Quality = QueryInt("Quality");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Sort = QueryInt("Sort");
			// Both flags come from QueryBoolean and stay false in their fields until read.
			IsRandom = QueryBoolean("IsRandom");
			IsSelfPurchase = QueryBoolean("IsSelfPurchase");
			
			return base.Initialize();
		}
	}
}
