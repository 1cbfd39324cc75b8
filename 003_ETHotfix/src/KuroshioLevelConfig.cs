/*
 * Holds one row of a level table: a group, a level, a limit, two icon strings and four reward
 * slots, each made of a type, an id and a count. Every public getter calls Initialize before
 * returning its field, so the first read of any property loads all fields from the row through the
 * Query helpers of the base type. Once m_Initialized is set, Initialize leaves early with false,
 * so later reads only return the stored values. The setters are protected, and in this code only
 * Initialize uses them.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// IConfig is used here as a base class. Initialize is overridden, and the Query helpers,
	/// m_Initialized and m_HasBonus all come from it.
	/// </summary>
	public class KuroshioLevelConfig: IConfig
	{
		protected Int32 m_Group;
		protected Int32 m_Level;
		protected Int32 m_Limit;
		protected String m_Icons;
		protected String m_OldIcon;
		/// <summary>
		/// The four bonus slots share one pattern: BonusTypeN is an ItemType enum read with
		/// QueryEnum, and BonusIdN and BonusNumN are integers read from the matching columns.
		/// </summary>
		protected ItemType m_BonusType1;
		protected Int32 m_BonusId1;
		protected Int32 m_BonusNum1;
		protected ItemType m_BonusType2;
		protected Int32 m_BonusId2;
		protected Int32 m_BonusNum2;
		protected ItemType m_BonusType3;
		protected Int32 m_BonusId3;
		protected Int32 m_BonusNum3;
		protected ItemType m_BonusType4;
		protected Int32 m_BonusId4;
		protected Int32 m_BonusNum4;

		public Int32 Group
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
		public Int32 Level
		{
			get
			{
				this.Initialize();
				return this.m_Level;
			}
			protected set
			{
				this.m_Level = value;
			}
		}
		public Int32 Limit
		{
			get
			{
				this.Initialize();
				return this.m_Limit;
			}
			protected set
			{
				this.m_Limit = value;
			}
		}
		public String Icons
		{
			get
			{
				this.Initialize();
				return this.m_Icons;
			}
			protected set
			{
				this.m_Icons = value;
			}
		}
		public String OldIcon
		{
			get
			{
				this.Initialize();
				return this.m_OldIcon;
			}
			protected set
			{
				this.m_OldIcon = value;
			}
		}
		public ItemType BonusType1
		{
			get
			{
				this.Initialize();
				return this.m_BonusType1;
			}
			protected set
			{
				this.m_BonusType1 = value;
			}
		}
		public Int32 BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}
		public Int32 BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}
		public ItemType BonusType2
		{
			get
			{
				this.Initialize();
				return this.m_BonusType2;
			}
			protected set
			{
				this.m_BonusType2 = value;
			}
		}
		public Int32 BonusId2
		{
			get
			{
				this.Initialize();
				return this.m_BonusId2;
			}
			protected set
			{
				this.m_BonusId2 = value;
			}
		}
		public Int32 BonusNum2
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum2;
			}
			protected set
			{
				this.m_BonusNum2 = value;
			}
		}
		public ItemType BonusType3
		{
			get
			{
				this.Initialize();
				return this.m_BonusType3;
			}
			protected set
			{
				this.m_BonusType3 = value;
			}
		}
		public Int32 BonusId3
		{
			get
			{
				this.Initialize();
				return this.m_BonusId3;
			}
			protected set
			{
				this.m_BonusId3 = value;
			}
		}
		public Int32 BonusNum3
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum3;
			}
			protected set
			{
				this.m_BonusNum3 = value;
			}
		}
		public ItemType BonusType4
		{
			get
			{
				this.Initialize();
				return this.m_BonusType4;
			}
			protected set
			{
				this.m_BonusType4 = value;
			}
		}
		public Int32 BonusId4
		{
			get
			{
				this.Initialize();
				return this.m_BonusId4;
			}
			protected set
			{
				this.m_BonusId4 = value;
			}
		}
		public Int32 BonusNum4
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum4;
			}
			protected set
			{
				this.m_BonusNum4 = value;
			}
		}
		/// <summary>
		/// Sets the inherited m_HasBonus flag to true for this table; nothing in this class reads
		/// the flag.
		/// </summary>
		public KuroshioLevelConfig()
		{
			this.m_HasBonus = true;
		}
		/// <summary>
		/// Reads every column by name into its field through the protected setters, then hands over
		/// to base.Initialize for the result. A second call returns false without reading again,
		/// once m_Initialized has been set.
		/// </summary>
		public override Boolean Initialize()
		{
			// This guard makes loading happen once per object. The assignments below go through
			// the setters, which do not call Initialize, so loading never reenters itself.
			if (this.m_Initialized)
				return false;

			Group = this.QueryInt("Group");
			Level = this.QueryInt("Level");
			Limit = this.QueryInt("Limit");
			Icons = this.QueryString("Icons");
			OldIcon = this.QueryString("OldIcon");
			BonusType1 = this.QueryEnum<ItemType>("BonusType1");
			BonusId1 = this.QueryInt("BonusId1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusType2 = this.QueryEnum<ItemType>("BonusType2");
			BonusId2 = this.QueryInt("BonusId2");
			BonusNum2 = this.QueryInt("BonusNum2");
			BonusType3 = this.QueryEnum<ItemType>("BonusType3");
			BonusId3 = this.QueryInt("BonusId3");
			BonusNum3 = this.QueryInt("BonusNum3");
			BonusType4 = this.QueryEnum<ItemType>("BonusType4");
			BonusId4 = this.QueryInt("BonusId4");
			BonusNum4 = this.QueryInt("BonusNum4");

			// Runs last so the base step sees all fields filled, and its return value becomes the
			// result of this call.
			return base.Initialize();
		}
	}
}
