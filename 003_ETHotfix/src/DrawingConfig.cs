/*
 * Holds shape-chip rows, one per quality, each giving chip counts for stars 0 to 5, and a category
 * that loads them from the Shape/ShapeChipConfig file. The category publishes itself through the
 * static Instance only in EndInit, after base.EndInit has run, so CheckFullShape can only be used
 * once loading has finished. Each row fills its star fields lazily: every getter calls Initialize,
 * which reads all six columns once and is skipped afterwards by the m_Initialized guard.
 */
using ETModel;

namespace ETHotfix
{
	[Config(ConfigName.ShapeChipConfig)]
	public class ShapeChipConfigCategory : ACategory<ShapeChipConfig>
	{
		public static ShapeChipConfigCategory Instance = null;

		/// <summary>
		/// Looks up the row whose key is the quality's integer value and requires amount to equal
		/// that row's Star0 count exactly. For example, with Star0 of 3 an amount of 3 gives true
		/// and an amount of 4 gives false.
		/// </summary>
		public static bool CheckFullShape(int amount, Quality quality)
		{
			int composeNum = Instance.Get((int)quality).GetComposeNum();

			return amount == composeNum;
		}

		public override System.Type ConfigType
		{
			get
			{
				return typeof(ShapeChipConfig);
			}
		}

		public override string ConfigFile 
		{
			get
			{
				return "Shape/ShapeChipConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ShapeChipConfig : IConfig
	{
		#region 配置项
		protected int m_Star0;
		protected int m_Star1;
		protected int m_Star2;
		protected int m_Star3;
		protected int m_Star4;
		protected int m_Star5;
		#endregion

		#region 方法
		public int GetComposeNum()
		{
			return GetStarChipNum(0);
		}

		public int GetStarChipNum(int star)
        {
			return QueryInt($"Star{star}");
		}

        #endregion

        #region 获取
        public int Star0
		{
			get
			{
				Initialize();
				return this.m_Star0;
			}
			protected set{ this.m_Star0 = value;}
		}
		public int Star1
		{
			get
			{
				Initialize();
				return this.m_Star1;
			}
			protected set{ this.m_Star1 = value;}
		}
		public int Star2
		{
			get
			{
				Initialize();
				return this.m_Star2;
			}
			protected set{ this.m_Star2 = value;}
		}
		public int Star3
		{
			get
			{
				Initialize();
				return this.m_Star3;
			}
			protected set{ this.m_Star3 = value;}
		}
		public int Star4
		{
			get
			{
				Initialize();
				return this.m_Star4;
			}
			protected set{ this.m_Star4 = value;}
		}
		public int Star5
		{
			get
			{
				Initialize();
				return this.m_Star5;
			}
			protected set{ this.m_Star5 = value;}
		}
		#endregion

		public ShapeChipConfig()
		{
			m_HasBonus =false;
		}

		/// <summary>
		/// 子类可以复写这个方法！返回值表示是否真的执行！如果你的子类不调用这个方法，请返回false
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}
			Star0 = QueryInt("Star0");
			Star1 = QueryInt("Star1");
			Star2 = QueryInt("Star2");
			Star3 = QueryInt("Star3");
			Star4 = QueryInt("Star4");
			Star5 = QueryInt("Star5");
            return base.Initialize();
		}
	}
}
