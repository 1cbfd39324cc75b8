/*
 * Loads per-hero addition values, one float per quality tier, and looks up the value for a hero at
 * a given quality. GetConfig falls back to the row whose Id is BaseConfig when a hero has no row
 * of its own. GetAdditionByHero then maps a Quality to the matching column of the chosen row.
 * Instance is assigned only in EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int) ConfigSection.Client)]
	public class LodeHeroAdditionConfigCategory : ACategory<LodeHeroAdditionConfig>
	{
		private LodeHeroAdditionConfig m_BaseConfig;
		public static LodeHeroAdditionConfigCategory Instance;

		/// <summary>
		/// Scans all rows and keeps the one whose Id equals BaseConfig in m_BaseConfig. The field
		/// is left untouched if no such row exists.
		/// </summary>
		protected override void OnInitialized()
		{
			dict.Foreach((key, value) =>
			{
				if (value.Id == LodeHeroAdditionConfig.BaseConfig)
				{
					m_BaseConfig = value;
				}
			});
		}

		/// <summary>
		/// Tries the hero's own row first. When Get(id) gives null it returns Get(BaseConfig), so
		/// every hero without a row shares row 1's values. If that second lookup also gives null,
		/// so does this method.
		/// </summary>
		public LodeHeroAdditionConfig GetConfig(int id)
		{
			var config = Get(id);
			if (config != null)
			{
				return config;
			}
			return Get(LodeHeroAdditionConfig.BaseConfig);
		}

		/// <summary>
		/// Returns the column named like the quality, so a quality outside the sixteen listed
		/// cases, or a null config, yields 0. Example: a hero 1007 with no row of its own at
		/// Quality.Purple returns row 1's Purple value.
		/// </summary>
		public float GetAdditionByHero(int heroId, Quality quality)
		{
			var config = GetConfig(heroId);
			if (config != null)
			{
				switch ((int) quality)
				{
					case (int) Quality.Blue: return config.Blue;
					case (int) Quality.BluePlus: return config.BluePlus;
					case (int) Quality.Purple: return config.Purple;
					case (int) Quality.PurplePlus: return config.PurplePlus;
					case (int) Quality.Orange: return config.Orange;
					case (int) Quality.OrangePlus: return config.OrangePlus;
					case (int) Quality.Red: return config.Red;
					case (int) Quality.RedPlus: return config.RedPlus;
					case (int) Quality.Gold: return config.Gold;
					case (int) Quality.GoldPlus: return config.GoldPlus;
					case (int) Quality.Myth: return config.Myth;
					case (int) Quality.Myth1: return config.Myth1;
					case (int) Quality.Myth2: return config.Myth2;
					case (int) Quality.Myth3: return config.Myth3;
					case (int) Quality.Myth4: return config.Myth4;
					case (int) Quality.Myth5: return config.Myth5;
				}
			}

			return 0;
		}

		public override Type ConfigType => typeof(LodeHeroAdditionConfig);

		public override string ConfigFile => "LodeHeroAdditionConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// One row of per-quality additions. Each float is read lazily from the column named like its
	/// property.
	/// </summary>
	public class LodeHeroAdditionConfig : IConfig
	{
		/// <summary>
		/// Id of the row used as the default when a hero has no row of its own.
		/// </summary>
		public const int BaseConfig = 1;

		protected float m_Blue;

		protected float m_BluePlus;

		protected float m_Purple;

		protected float m_PurplePlus;

		protected float m_Orange;

		protected float m_OrangePlus;

		protected float m_Red;

		protected float m_RedPlus;

		protected float m_Gold;

		protected float m_GoldPlus;

		protected float m_Myth;

		protected float m_Myth1;

		protected float m_Myth2;

		protected float m_Myth3;

		protected float m_Myth4;

		protected float m_Myth5;

		public float Blue
		{
			get
			{
				Initialize();
				return m_Blue;
			}
			protected set
			{
				m_Blue = value;
			}
		}

		public float BluePlus
		{
			get
			{
				Initialize();
				return m_BluePlus;
			}
			protected set
			{
				m_BluePlus = value;
			}
		}

		public float Purple
		{
			get
			{
				Initialize();
				return m_Purple;
			}
			protected set
			{
				m_Purple = value;
			}
		}

		public float PurplePlus
		{
			get
			{
				Initialize();
				return m_PurplePlus;
			}
			protected set
			{
				m_PurplePlus = value;
			}
		}

		public float Orange
		{
			get
			{
				Initialize();
				return m_Orange;
			}
			protected set
			{
				m_Orange = value;
			}
		}

		public float OrangePlus
		{
			get
			{
				Initialize();
				return m_OrangePlus;
			}
			protected set
			{
				m_OrangePlus = value;
			}
		}

		public float Red
		{
			get
			{
				Initialize();
				return m_Red;
			}
			protected set
			{
				m_Red = value;
			}
		}

		public float RedPlus
		{
			get
			{
				Initialize();
				return m_RedPlus;
			}
			protected set
			{
				m_RedPlus = value;
			}
		}

		public float Gold
		{
			get
			{
				Initialize();
				return m_Gold;
			}
			protected set
			{
				m_Gold = value;
			}
		}

		public float GoldPlus
		{
			get
			{
				Initialize();
				return m_GoldPlus;
			}
			protected set
			{
				m_GoldPlus = value;
			}
		}

		public float Myth
		{
			get
			{
				Initialize();
				return m_Myth;
			}
			protected set
			{
				m_Myth = value;
			}
		}

		public float Myth1
		{
			get
			{
				Initialize();
				return m_Myth1;
			}
			protected set
			{
				m_Myth1 = value;
			}
		}

		public float Myth2
		{
			get
			{
				Initialize();
				return m_Myth2;
			}
			protected set
			{
				m_Myth2 = value;
			}
		}

		public float Myth3
		{
			get
			{
				Initialize();
				return m_Myth3;
			}
			protected set
			{
				m_Myth3 = value;
			}
		}

		public float Myth4
		{
			get
			{
				Initialize();
				return m_Myth4;
			}
			protected set
			{
				m_Myth4 = value;
			}
		}

		public float Myth5
		{
			get
			{
				Initialize();
				return m_Myth5;
			}
			protected set
			{
				m_Myth5 = value;
			}
		}

		public LodeHeroAdditionConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Fills all sixteen quality columns in one pass on first access. Once m_Initialized is set
		/// it returns false without reading them again.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Blue = QueryFloat("Blue");
			BluePlus = QueryFloat("BluePlus");
			Purple = QueryFloat("Purple");
			PurplePlus = QueryFloat("PurplePlus");
			Orange = QueryFloat("Orange");
			OrangePlus = QueryFloat("OrangePlus");
			Red = QueryFloat("Red");
			RedPlus = QueryFloat("RedPlus");
			Gold = QueryFloat("Gold");
			GoldPlus = QueryFloat("GoldPlus");
			Myth = QueryFloat("Myth");
			Myth1 = QueryFloat("Myth1");
			Myth2 = QueryFloat("Myth2");
			Myth3 = QueryFloat("Myth3");
			Myth4 = QueryFloat("Myth4");
			Myth5 = QueryFloat("Myth5");
			return base.Initialize();
		}
	}
}
