/*
 * Holds one row of a relic hammer table: an integer Type and the Items and Nums arrays. Getters
 * call Initialize first, and its first effective run reads Type with QueryInt and both arrays with
 * QueryIntArrayS. m_HasBonus is false for these rows.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RelicHammerConfig : IConfig
	{
		protected int m_Type;
		protected int[] m_Items;
		protected int[] m_Nums;
		
		public int Type
		{
			get
			{ 
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}
			
		public int[] Items
		{
			get
			{ 
				Initialize();
				return m_Items;
			}
			protected set
			{
				m_Items = value;
			}
		}
			
		public int[] Nums
		{
			get
			{ 
				Initialize();
				return m_Nums;
			}
			protected set
			{
				m_Nums = value;
			}
		}
		
		public RelicHammerConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			Type = QueryInt("Type");
			Items = QueryIntArrayS("Items");
			Nums = QueryIntArrayS("Nums");
			return base.Initialize();
		}

		
	}
}
