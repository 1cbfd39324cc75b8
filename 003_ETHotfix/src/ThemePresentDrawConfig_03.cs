/*
 * Registers the third numbered present draw table for all server types, tied to
 * Theme/ThemePresentDrawConfig_03 and ThemePresentDrawConfig_03 rows. Each row lazily loads No,
 * DrawItem and DrawNum as integers through Initialize. The category is stored in the static
 * Instance when its EndInit finishes.
 */
using System;
using System.Collections.Concurrent;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using Object = System.Object;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class ThemePresentDrawConfig_03Category : ThemeConfigCategory
	{
		public static ThemePresentDrawConfig_03Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemePresentDrawConfig_03);
			}
		}

		public override String ConfigFile
		{
			get
			{
				return "Theme/ThemePresentDrawConfig_03";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}


	
	public class ThemePresentDrawConfig_03: ThemeConfig, IThemePresentDrawConfig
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

		/// <summary>
		/// DrawItem and DrawNum are read from separate columns and are not checked against each
		/// other here; a zero in either cell is stored as it is.
		/// </summary>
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

		public ThemePresentDrawConfig_03()
			: base()
		{
			m_HasBonus = false;
		}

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
