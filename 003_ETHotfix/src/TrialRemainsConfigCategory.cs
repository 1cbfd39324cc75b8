/*
 * Loads TrialRemainsConfig rows and sorts their keys into three lists by Quality (blue, purple,
 * orange). Callers get copies of those lists through CopyRemains. TrialRemainsConfig follows the
 * same lazy pattern as the other row types: its getters call Initialize, which reads every column
 * on first access.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using ETModel;
    
    /// <summary>
    /// A类配置表：Hotfix层，玩法配置：数据集合索引
    ///
    /// TrialRemainsConfigCategory 按品质（蓝、紫、橙）索引
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class TrialRemainsConfigCategory: ACategory<TrialRemainsConfig>
    {
        /// <summary>
        /// 索引：蓝色品质
        /// </summary>
        private List<int> m_Blue;
        
        /// <summary>
        /// 索引：紫色品质
        /// </summary>
        private List<int> m_Purple;
        
        /// <summary>
        /// 索引：橙色品质
        /// </summary>
        private List<int> m_Orange;
        
        /// <summary>
        /// Set in EndInit after the base step has run.
        /// </summary>
        public static TrialRemainsConfigCategory Instance;

        /// <summary>
        /// 生成配置信息
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

			m_Blue = new List<int>();
			m_Purple = new List<int>();
			m_Orange = new List<int>();
			
            // Keys are added in dict enumeration order. A row whose Quality matches none of the
            // three cases is left out of every list.
            this.dict.Foreach((key, value) => {
                switch (value.Quality)
                {
                    case (int)Quality.Blue:
                        m_Blue.Add(key);
                        break;
                    case (int)Quality.Purple:
                        m_Purple.Add(key);
                        break;
                    case (int)Quality.Orange:
                        m_Orange.Add(key);
                        break;
                }
            });
        }

        /// <summary>
        /// Appends the keys for the given quality to list without clearing it first. Callers that
        /// want only this quality should pass an empty list. The stored lists are never handed out,
        /// so callers cannot change them. A quality other than the three listed adds nothing.
        /// </summary>
        public void CopyRemains(Quality quality,List<int> list)
        {
            switch (quality)
            {
                case Quality.Blue:
                    foreach (var item in m_Blue)
                    {
                        list.Add(item);
                    }
                    break;
                case Quality.Purple:
                    foreach (var item in m_Purple)
                    {
                        list.Add(item);
                    }
                    break;
                case Quality.Orange:
                    foreach (var item in m_Orange)
                    {
                        list.Add(item);
                    }
                    break;
            }
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(TrialRemainsConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "TrialRemainsConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    
    
    /// <summary>
    /// C类配置表：Hotfix层
    /// </summary>
    public class TrialRemainsConfig: IConfig
    {
				protected string m_Name;
				protected string m_Introduce;
				protected string[] m_IntValue;
				protected int m_Quality;
				protected int m_Type;
				protected int m_Weight;
				protected string[] m_Attr;
				protected int[] m_AttrValue;
				protected int[] m_Race;
				protected int m_Buff;
				protected string m_Behave;
		
		public string Name
		{
			get
			{
				this.Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}


		public string Introduce
		{
			get
			{
				this.Initialize();
				return m_Introduce;
			}
			protected set
			{
				m_Introduce = value;
			}
		}

		public string[] IntValue
		{
			get
			{
				this.Initialize();
				return m_IntValue;
			}
			protected set
			{
				m_IntValue = value;
			}
		}
		
		public int Quality
		{
			get
			{
				this.Initialize();
				return m_Quality;
			}
			protected set
			{
				m_Quality = value;
			}
		}
		
		public int Type
		{
			get
			{
				this.Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}	
		
		public int Weight
		{
			get
			{
				this.Initialize();
				return m_Weight;
			}
			protected set
			{
				m_Weight = value;
			}
		}

		
		
		public string[] Attr
		{
			get
			{
				this.Initialize();
				return m_Attr;
			}
			protected set
			{
				m_Attr = value;
			}
		}

		public int[] AttrValue
		{
			get
			{
				this.Initialize();
				return m_AttrValue;
			}
			protected set
			{
				m_AttrValue = value;
			}
		}
		
		public int[] Race
		{
			get
			{
				this.Initialize();
				return m_Race;
			}
			protected set
			{
				m_Race = value;
			}
		}
		
		public int Buff
		{
			get
			{
				this.Initialize();
				return m_Buff;
			}
			protected set
			{
				m_Buff = value;
			}
		}
		
		public string Behave
		{
			get
			{
				this.Initialize();
				return m_Behave;
			}
			protected set
			{
				m_Behave = value;
			}
		}


		/// <summary>
		/// Marks this table as having no bonus columns.
		/// </summary>
		public TrialRemainsConfig()
		{
			this.m_HasBonus = false;
		}

		/// <summary>
		/// Reads every column once. Later calls return false as soon as m_Initialized is set.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					Name = QueryString("Name");
				Introduce = QueryString("Introduce");
				IntValue = QueryStringArrayS("IntValue");
			// Quality is stored as a plain int. The category compares it against the Quality enum
			// values cast to int.
			Quality =  QueryInt("Quality");
				Type = QueryInt("Type");
				Weight = QueryInt("Weight");
				Attr = QueryStringArrayS("Attr");
				AttrValue = QueryIntArrayS("AttrValue");
				Race = QueryIntArrayS("Race");
				Buff = QueryInt("Buff");
				Behave = QueryString("Behave");

			return base.Initialize();
		}
    }
}
