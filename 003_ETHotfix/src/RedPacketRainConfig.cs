/*
 * Loads red-packet-rain rows and indexes them by their Type column. OnInitialized walks all rows
 * once, appending each row to a per-type list and its Weight to a per-type weight list. Position i
 * of GetWeight(type) therefore matches position i of GetConfigs(type). EndInit publishes the
 * category through the static Instance, and each row loads its own fields lazily on the first
 * property read.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RedPacketRainConfigCategory : ACategory<RedPacketRainConfig>
	{
		private Dictionary<int, List<RedPacketRainConfig>> m_Dictionary;
		private Dictionary<int, List<int>> m_Weight;

		public static RedPacketRainConfigCategory Instance;
		protected override void OnInitialized()
		{
			m_Dictionary = new Dictionary<int, List<RedPacketRainConfig>>();
			m_Weight = new Dictionary<int, List<int>>();
			// Both lists grow in the same callback, so for every type they keep the same length
			// and order; that order follows the enumeration order of dict's Foreach.
			dict.Foreach((key, value) =>
			{
				if(!m_Dictionary.ContainsKey(value.Type))
				{
					m_Dictionary.Add(value.Type, new List<RedPacketRainConfig>());
				}
				m_Dictionary[value.Type].Add(value);
				if(!m_Weight.ContainsKey(value.Type))
				{
					m_Weight.Add(value.Type, new List<int>());
				}
				m_Weight[value.Type].Add(value.Weight);
			});
		}

		/// <summary>
		/// An unknown type yields a new empty list rather than null; a known type returns the
		/// stored list itself, so a caller that modifies it changes the category's data.
		/// </summary>
		public List<int> GetWeight(int type)
		{
			if(m_Weight.TryGetValue(type, out var weights))
			{
				return weights;
			}
			return new List<int>();
		}

		/// <summary>
		/// Same lookup rule as GetWeight: a fresh empty list for an unknown type, otherwise the
		/// shared stored list.
		/// </summary>
		public List<RedPacketRainConfig> GetConfigs(int type)
		{
			if(m_Dictionary.TryGetValue(type, out var configs))
			{
				return configs;
			}
			return new List<RedPacketRainConfig>();
		}

		public override Type ConfigType => typeof(RedPacketRainConfig);

		public override string ConfigFile => "RedPacketRainConfig";

		public override void EndInit()
		{
			base.EndInit();
			// Instance is assigned only after base.EndInit has run, so it is unset until loading
			// completes.
			Instance = this;
		}
	}

	public class RedPacketRainConfig : IConfig
	{
		protected int m_Type;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_Weight;
		protected string m_Tip;

		public int Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set { m_Type = value; }
		}

		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}

		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}

		public int Weight
		{
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set { m_Weight = value; }
		}

		public string Tip
		{
			get
			{
				Initialize();
				return m_Tip;
			}
			protected set { m_Tip = value; }
		}

		public RedPacketRainConfig()
		{
			// Rain rows set the base bonus flag to true, unlike every other row class in these
			// files.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Type = QueryInt("Type");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Weight = QueryInt("Weight");
			Tip = QueryString("Tip");
			return base.Initialize();
		}
	}
}
