/*
 * Registers the theme present draw table for all server types, reading
 * Theme/ThemePresentDrawConfig into ThemePresentDrawConfig rows. Each row holds three integers,
 * No, DrawItem and DrawNum, which are loaded together on the first property read. No overrides a
 * ThemeConfig member; DrawItem and DrawNum are added here.
 */
using System;
using System.Collections.Concurrent;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using Object = System.Object;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class ThemePresentDrawConfigCategory : ThemeConfigCategory
	{
		public static ThemePresentDrawConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemePresentDrawConfig);
			}
		}

		public override String ConfigFile
		{
			get
			{
				return "Theme/ThemePresentDrawConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}


	
	public class ThemePresentDrawConfig: ThemeConfig, IThemePresentDrawConfig
	{
		protected int m_No;

		protected int m_DrawItem;

		protected int m_DrawNum;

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

		public int DrawItem 
		{
			get
			{
				Initialize();
				return m_DrawItem;
			}
			protected set
			{
				m_DrawItem = value;
			}
		}

		public int DrawNum 
		{
			get
			{
				Initialize();
				return m_DrawNum;
			}
			protected set
			{
				m_DrawNum = value;
			}
		}

		public ThemePresentDrawConfig()
			: base()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Initialize returns false without reading when m_Initialized is true. Otherwise it stores
		/// the three columns and then returns base.Initialize's result, so the base always runs
		/// after this row's own fields are set.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			No = QueryInt("No");
			DrawItem = QueryInt("DrawItem");
			DrawNum = QueryInt("DrawNum");
			return base.Initialize();
		}
	}
}
