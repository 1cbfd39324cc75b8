/*
 * Loads a client-only table of share rewards and picks one row at random, weighted by each row's
 * Weight. OnInitialized lists the weights in Values order with their total, and Select maps the
 * chosen position back to a row ID.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 前端特定配置
    /// </summary>
	[Config(EConfigLoadType.OnlyClient)]
    public class ShareDrawConfigCategory: ACategory< ShareDrawConfig >
    {
        /// <summary>
        /// Aligned by position with the order of Values, which Select depends on.
        /// </summary>
        private List<int> m_Weights;
        private int m_TotalWeight;
        public static ShareDrawConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Weights = new List<int>();
            foreach (var shareConfig in Values)
            {
                m_TotalWeight += shareConfig.Weight;
                m_Weights.Add(shareConfig.Weight);
            }
        }

        /// <summary>
        /// Example: weights [10, 30, 60] with a total of 100. A pick at index 2 returns Get(3).
        /// This assumes row IDs run 1..n in the same order as Values. A negative index from Select
        /// gives null.
        /// </summary>
        public ShareDrawConfig Select()
        {
            var index = RandomX.I.Select(m_Weights, m_TotalWeight);
            if (index >= 0)
            {
                return Get(index + 1);
            }
            return null;
        }

        public override Type ConfigType => typeof(ShareDrawConfig);

        public override string ConfigFile => "ShareDrawConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

	public class ShareDrawConfig: IConfig
	{
		protected int m_Weight;
		public int Weight
		{
			get 
			{
				Initialize();
				return m_Weight; 
			}
			protected set
			{
				m_Weight = value;
			}
		}

		protected int m_Item;
		public int Item
		{
			get 
			{
				Initialize();
				return m_Item; 
			}
			protected set
			{
				m_Item = value;
			}
		}

		protected int m_Amount;
		public int Amount
		{
			get 
			{
				Initialize();
				return m_Amount; 
			}
			protected set
			{
				m_Amount = value;
			}
		}

		public ShareDrawConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads Weight, Item and Amount, then calls the base Initialize. It returns false when
		/// already initialized.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) return false;
			Weight = QueryInt("Weight");
			Item = QueryInt("Item");
			Amount = QueryInt("Amount");
			return base.Initialize();
		}
	}
}
