/*
 * Holds one row of the WishDrawPropConfig_150 table: group, pool, item id, count, threshold, an
 * integer weight, a float Prop and two flags. The first getter call runs Initialize, which reads
 * the ints with QueryInt, Prop with QueryFloat and the flags with QueryBoolean, then defers to
 * base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	public class WishDrawPropConfig_150: ETModel.IConfig
    {
		protected int m_Group;
		protected int m_Pool;
		protected int m_ItemId;
		protected int m_Num;
		protected int m_Threshold;
		protected int m_Weight;
		/// <summary>
		/// Prop is a float while Weight stays an int. Both are taken straight from their columns
		/// with no scaling here.
		/// </summary>
		protected float m_Prop;
		protected bool m_IsShow;
		protected bool m_IsBroadcast;

		public int Group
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
		public int Pool
		{
			get
			{
				this.Initialize();
				return this.m_Pool;
			}

			protected set
			{
				this.m_Pool = value;
			}
		}
		public int ItemId
		{
			get
			{
				this.Initialize();
				return this.m_ItemId;
			}

			protected set
			{
				this.m_ItemId = value;
			}
		}
		public int Num
		{
			get
			{
				this.Initialize();
				return this.m_Num;
			}

			protected set
			{
				this.m_Num = value;
			}
		}
		public int Threshold
		{
			get
			{
				this.Initialize();
				return this.m_Threshold;
			}

			protected set
			{
				this.m_Threshold = value;
			}
		}
		public int Weight
		{
			get
			{
				this.Initialize();
				return this.m_Weight;
			}

			protected set
			{
				this.m_Weight = value;
			}
		}
		public float Prop
		{
			get
			{
				this.Initialize();
				return this.m_Prop;
			}

			protected set
			{
				this.m_Prop = value;
			}
		}
		public bool IsShow
		{
			get
			{
				this.Initialize();
				return this.m_IsShow;
			}

			protected set
			{
				this.m_IsShow = value;
			}
		}
		public bool IsBroadcast
		{
			get
			{
				this.Initialize();
				return this.m_IsBroadcast;
			}

			protected set
			{
				this.m_IsBroadcast = value;
			}
		}

		public WishDrawPropConfig_150()
		{
			// Marks the row type as having no bonus.
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Once the flag is set, Initialize returns false and keeps the stored values. This
			// class leaves setting the flag to code outside it.
			if (this.m_Initialized)
			{
				return false;
			}
			// Each column goes straight into its field through the protected setter, so no getter
			// re-enters Initialize during the load.
			this.Group = base.QueryInt("Group");
			this.Pool = base.QueryInt("Pool");
			this.ItemId = base.QueryInt("ItemId");
			this.Num = base.QueryInt("Num");
			this.Threshold = base.QueryInt("Threshold");
			this.Weight = base.QueryInt("Weight");
			this.Prop = base.QueryFloat("Prop");
			this.IsShow = base.QueryBoolean("IsShow");
			this.IsBroadcast = base.QueryBoolean("IsBroadcast");
			return base.Initialize();
		}
	}
}
