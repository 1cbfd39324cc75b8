/*
 * Holds one equipment set-bonus row: the attribute Group it grants, the piece count Need, the
 * Quality tier and an integer Value. The values are read lazily from the config row.
 * EquipGroupAttrConfigCategory looks rows up by Need and quality, and divides Value by one
 * hundred.
 */
using ETModel;

namespace ETHotfix
{
	public class EquipGroupAttrConfig: IConfig
	{
		protected string m_Group;
		public string Group
		{
			get
			{
				this.Initialize();
				return this.m_Group;
			}
			protected set
			{
				this.m_Group = value;
			}
		 }
		 protected int m_Need;
		public int Need
		{
			get
			{
				this.Initialize();
				return this.m_Need;
			}
			protected set
			{
				this.m_Need = value;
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
		 protected int m_Value;
		public int Value
		{
			get
			{
				this.Initialize();
				return this.m_Value;
			}
			protected set
			{
				this.m_Value = value;
			}
		 }
		public EquipGroupAttrConfig()
		{
			this.m_HasBonus = false;
		}
		/// <summary>
		/// Reads Group as a string and the other three columns as ints, once only.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Group = base.QueryString("Group");
			this.Need = base.QueryInt("Need");
			this.Quality = base.QueryInt("Quality");
			this.Value = base.QueryInt("Value");
			return base.Initialize();
		}
	}
}
