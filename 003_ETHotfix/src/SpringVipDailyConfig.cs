/*
 * Holds one theme row with a loop count, a number, an icon string and five bonus id/amount pairs,
 * all read lazily from the row's keyed values. Every public getter first calls Initialize, which
 * fills all thirteen fields in one pass through QueryInt and QueryString and then hands off to the
 * base class. Reading any single property, such as BonusNum3, therefore loads the whole row.
 */
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	public class SpringVipDailyConfig : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// Overrides the base Loops so reads return this row's own value. Like every property
		/// below, the getter runs Initialize before returning the backing field.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}

		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}

		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set
			{
				m_Icon = value;
			}
		}

		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}

		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}

		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}

		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}

		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		protected int m_BonusId5;
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}

		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		/// <summary>
		/// Each field is read from a key spelled like its property. The assignments go through the
		/// protected setters, which only write the field and never call Initialize, so loading
		/// cannot recurse.
		/// </summary>
		public override bool Initialize()
		{
			// Once m_Initialized is true, a repeat call queries nothing and returns false.
			if (m_Initialized) {
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Icon = this.QueryString("Icon");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			// The base runs only after every field here has been assigned, and its result becomes
			// this method's result.
			return base.Initialize();
		}

		/// <summary>
		/// The base constructor runs first, so setting m_HasBonus to true here replaces whatever
		/// value it left.
		/// </summary>
		public SpringVipDailyConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
