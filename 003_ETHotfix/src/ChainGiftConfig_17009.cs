/*
 * Connects the Theme/ChainGiftConfig_17009 table to its row class. The category tells the loader
 * which row type and file to use and, after base.EndInit, keeps itself in the static Instance. A
 * row loads everything on first access: each getter calls Initialize, which queries all twenty
 * columns by name, writes them through the protected setters and then defers to base.Initialize.
 * Ten of the properties override ChainGiftConfig members; the five bonus id/count pairs belong to
 * this row type alone.
 */
namespace ETHotfix
{
	/// <summary>
	/// 连环礼包(金门桥)
	/// </summary>
	[ETModel.ConfigAttribute(-1073741568)]
	public class ChainGiftConfig_17009Category : ChainGiftConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs for this category.
		/// </summary>
		public static ChainGiftConfig_17009Category Instance;
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ChainGiftConfig_17009);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Theme/ChainGiftConfig_17009";
			}
		}

		/// <summary>
		/// The base EndInit runs before Instance is assigned, so the static is set only once that
		/// base work has returned.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}

	/// <summary>
	/// 连环礼包(金门桥)
	/// </summary>
	public class ChainGiftConfig_17009 : ChainGiftConfig
	{
		// 分组
		protected int m_Group;
		// 组内循环数量
		protected int m_Loops;
		// 分组循环次数
		protected int m_No;
		// 名字
		protected string m_Name;
		// 购买条件
		protected int m_Cond;
		// 购买解锁类型
		protected int m_UnlockType;
		// 商品编号
		protected string m_Product;
		// 价格
		protected int m_Price;
		// 图标
		protected string m_Icon;
		// 任意自定义参数
		protected int[] m_Custom;
		// 奖励1
		protected int m_BonusId1;
		// 奖励数量1
		protected int m_BonusNum1;
		// 奖励2
		protected int m_BonusId2;
		// 奖励数量2
		protected int m_BonusNum2;
		// 奖励3
		protected int m_BonusId3;
		// 奖励数量3
		protected int m_BonusNum3;
		// 奖励4
		protected int m_BonusId4;
		// 奖励数量4
		protected int m_BonusNum4;
		// 奖励5
		protected int m_BonusId5;
		// 奖励数量5
		protected int m_BonusNum5;


		// 分组
		public override int Group
		{
			// Each getter calls Initialize first, so touching any property, say Group, loads the
			// whole row; after m_Initialized is set the getters just return the field.
			get
			{
				Initialize();
				return m_Group;
			}
			// Protected setters assign the field directly and do not call Initialize, so
			// Initialize can write through them without recursing.
			protected set
			{
				m_Group = value;
			}
		}

		// 组内循环数量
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

		// 分组循环次数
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

		// 名字
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		// 购买条件
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
			}
		}

		// 购买解锁类型
		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			protected set
			{
				m_UnlockType = value;
			}
		}

		// 商品编号
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			protected set
			{
				m_Product = value;
			}
		}

		// 价格
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			protected set
			{
				m_Price = value;
			}
		}

		// 图标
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

		// 任意自定义参数
		public override int[] Custom
		{
			// Returns the stored array reference, so changing an element through it changes the
			// value every later reader of this row sees.
			get
			{
				Initialize();
				return m_Custom;
			}
			protected set
			{
				m_Custom = value;
			}
		}

		// 奖励1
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

		// 奖励数量1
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

		// 奖励2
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

		// 奖励数量2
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

		// 奖励3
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

		// 奖励数量3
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

		// 奖励4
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

		// 奖励数量4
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

		// 奖励5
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

		// 奖励数量5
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
        /// Marks this row as having bonus data, which the five BonusId/BonusNum pairs provide.
        /// </summary>
        public ChainGiftConfig_17009()
        {
			m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // No columns are read again once the row is initialized, and the call returns false;
            // otherwise base.Initialize decides the result.
            if (m_Initialized)
            {
                return false;
            }

			Group = QueryInt("Group");
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			UnlockType = QueryInt("UnlockType");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			// Uses QueryIntArrayS because this column carries several integers rather than one.
			Custom = QueryIntArrayS("Custom");
			// Bonus slots one to five are each read as an id column followed by its count column.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
            return base.Initialize();
        }
    }
}
