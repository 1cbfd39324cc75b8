/*
 * Loads addition rows, each pairing a quality with a required count, and picks the row that a set
 * of qualities qualifies for. The category copies all rows into a list sorted on a key built only
 * from Id. GetConfig walks that list from its end, so later entries win when several qualify.
 * Instance stays null until EndInit runs.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ConfigSection.Client)]
	public class LodeAdditionConfigCategory : ACategory<LodeAdditionConfig>
	{
		private List<LodeAdditionConfig> m_Configs;
		public static LodeAdditionConfigCategory Instance;

		protected override void OnInitialized()
		{
			m_Configs = new List<LodeAdditionConfig>();

			dict.Foreach((key, value) =>
			{
				m_Configs.Add(value);
			});
			
			SortHelper.SortQ(m_Configs, config =>
			{
				ulong result = 0;
				SortHelper.SetSortValueBits(ref result, 0, 20, config.Id, false);
				return result;
			}, true);
		}

		/// <summary>
		/// Returns the category's own list, so a caller that changes it also changes what GetConfig
		/// searches.
		/// </summary>
		public List<LodeAdditionConfig> GetAllConfigs()
		{
			return m_Configs;
		}

		/// <summary>
		/// Walks rows from last to first. For each row it counts the qualities that CollectionUtil
		/// reports as at least the row's Quality, and returns the row once the count reaches Need.
		/// Example: with Need 2 and three qualities where the first and third pass, the row is
		/// returned at the third. An empty qualityList matches no row, and null means none
		/// qualified.
		/// </summary>
		public LodeAdditionConfig GetConfig(List<int> qualityList)
		{
			int count;
			for (int i = m_Configs.Count - 1; i >= 0; i--)
			{
				count = 0;
				foreach (int quality in qualityList)
				{
					if (SingleComponent<CollectionUtil>.Instance.IsQualityGreaterOrEqual(quality, m_Configs[i].Quality))
					{
						count++;
					}

					if (count >= m_Configs[i].Need)
					{
						return m_Configs[i];
					}
				}
			}

			return null;
		}

		public override Type ConfigType => typeof(LodeAdditionConfig);

		public override string ConfigFile => "LodeAdditionConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class LodeAdditionConfig : IConfig
    {
        protected int m_Need;

        protected int m_Quality;

        protected float m_Addition;

        public int Need
        {
            get
            {
                Initialize();
                return m_Need;
            }
            protected set
            {
                m_Need = value;
            }
        }

        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }

        public float Addition
        {
            get
            {
                Initialize();
                return m_Addition;
            }
            protected set
            {
                m_Addition = value;
            }
        }

        public LodeAdditionConfig()
        {
			m_HasBonus = false;
        }

        public override bool Initialize()
        {
			if (m_Initialized)
			{
				return false;
			}
            Need = QueryInt("Need");
            Quality = QueryInt("Quality");
            Addition = QueryFloat("Addition");

            return base.Initialize();
        }
    }
}
