/*
 * Holds one equipment drop row: a chapter, a quality, an item and a Rate. The values are loaded
 * lazily from the config row. EquipDropConfigCategory groups these rows by Chapter and uses each
 * Rate when choosing a dropped quality.
 */
using ETModel;

namespace ETHotfix
{
	public class EquipDropConfig: IConfig
	{
		protected int m_Chapter;
		public int Chapter
		{
			get
			{
				this.Initialize();
				return this.m_Chapter;
			}
			protected set
			{
				this.m_Chapter = value;
			}
		 }
		 protected int m_Quality;
		public int Quality
		{
			get
			{
				this.Initialize();
				return this.m_Quality;
			}
			protected set
			{
				this.m_Quality = value;
			}
		 }
		 protected int m_Item;
		public int Item
		{
			get
			{
				this.Initialize();
				return this.m_Item;
			}
			protected set
			{
				this.m_Item = value;
			}
		 }
		 protected int m_Rate;
		public int Rate
		{
			get
			{
				this.Initialize();
				return this.m_Rate;
			}
			protected set
			{
				this.m_Rate = value;
			}
		 }
		public EquipDropConfig()
		{
			this.m_HasBonus = false;
		}
		/// <summary>
		/// Loads the four columns once, then returns base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Chapter = base.QueryInt("Chapter");
			this.Quality = base.QueryInt("Quality");
			this.Item = base.QueryInt("Item");
			this.Rate = base.QueryInt("Rate");
			return base.Initialize();
		}
	}
}
