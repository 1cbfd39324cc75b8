/*
 * Registers the second numbered theme present table for all server types, using
 * Theme/ThemePresentConfig_02 and the row class ThemePresentConfig_02. Each row exposes Loops, No,
 * Group, Weight and MinDraw as integers. Every getter runs Initialize first, so all five are
 * loaded together on the first access, and the category stores itself in Instance when EndInit
 * completes.
 */
using System;
using System.Collections.Concurrent;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using Object = System.Object;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class ThemePresentConfig_02Category : ThemeConfigCategory
	{
		public static ThemePresentConfig_02Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemePresentConfig_02);
			}
		}

		public override String ConfigFile
		{
			get
			{
				return "Theme/ThemePresentConfig_02";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}


	
	public class ThemePresentConfig_02: ThemeConfig, IThemePresentConfig
	{
		protected int m_Loops;

		protected int m_No;

		protected int m_Group;

		protected int m_Weight;

		protected int m_MinDraw;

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

		public override int Group 
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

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

		public int MinDraw 
		{
			get
			{
				Initialize();
				return m_MinDraw;
			}
			protected set
			{
				m_MinDraw = value;
			}
		}

		public ThemePresentConfig_02()
			: base()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// This runs once per row in practice. When m_Initialized is already set, it returns false
		/// immediately; otherwise it reads the five integer columns and hands the final result to
		/// base.Initialize, which runs after them.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Weight = QueryInt("Weight");
			MinDraw = QueryInt("MinDraw");
			return base.Initialize();
		}
	}
}
