/*
 * Loads the hero favor rows and publishes the category as Instance in EndInit. Each row exposes
 * HeroList, which is read once through Initialize on first access.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeHeroFavorConfigCategory : ACategory<ThemeHeroFavorConfig>
	{
		public static ThemeHeroFavorConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeHeroFavorConfig);
		public override string ConfigFile { get { return "Theme/ThemeHeroFavorConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeHeroFavorConfig : IConfig
	{
		protected int[] m_HeroList;

		public int[] HeroList
		{
			get { Initialize(); return m_HeroList; }
			protected set { m_HeroList = value; }
		}

		public ThemeHeroFavorConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false once initialized. Otherwise it reads HeroList and defers to the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			HeroList = QueryIntArrayS("HeroList");
			return base.Initialize();
		}
	}
}
