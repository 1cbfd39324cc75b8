/*
 * Holds one activity record with a loop count, a number, a condition and three text columns,
 * Product, Name and Desc. Each getter runs Initialize first, and Initialize fills the fields by
 * column name through QueryInt and QueryString. The protected setters do not call back into
 * Initialize, so loading never recurses.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityFTowerConfig: ActivityConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected string m_Product;
		protected string m_Name;
		protected string m_Desc;

		public override int Loops 
		{
			get {
					Initialize();
					return m_Loops;
			}
			protected set {
					m_Loops = value;
			}
		}
			
		public override int No 
		{
			get {
					Initialize();
					return m_No;
			}
			protected set {
					m_No = value;
			}
		}
			
		public override int Cond 
		{
			get {
					Initialize();
					return m_Cond;
			}
			protected set {
					m_Cond = value;
			}
		}
			
		public override string Product 
		{
			get {
					Initialize();
					return m_Product;
			}
			protected set {
					m_Product = value;
			}
		}
			
		public override string Name 
		{
			get {
					Initialize();
					return m_Name;
			}
			protected set {
					m_Name = value;
			}
		}
			
		public override string Desc 
		{
			get {
					Initialize();
					return m_Desc;
			}
			protected set {
					m_Desc = value;
			}
		}
			

			/// <summary>
			/// This record type has no bonus columns, so the inherited bonus flag is set to false.
			/// </summary>
			public ActivityFTowerConfig(): base() 
			{
				m_HasBonus = false;
			}

			public override bool Initialize()
			{
				// Once m_Initialized is set, this returns false and keeps the values already
				// loaded.
				if (m_Initialized)
				{
					return false;
				}

				Loops = QueryInt("Loops");
				No = QueryInt("No");
				Cond = QueryInt("Cond");
				// The text columns are read with QueryString, the first three with QueryInt.
				Product = QueryString("Product");
				Name = QueryString("Name");
				Desc = QueryString("Desc");
				
				return base.Initialize();
			}
	}
}
