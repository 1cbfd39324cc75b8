/*
 * Registers the chapter reward table and defines its rows. Each row holds Group, Chapter and Level
 * integers, two BonusId/BonusNum pairs and an IsShow flag. The category publishes itself as
 * Instance once base.EndInit returns. Rows read all eight columns lazily through Initialize on the
 * first getter call, and Initialize returns false on later calls.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChapterRewardConfigCategory : ACategory<ChapterRewardConfig>
	{
		public static ChapterRewardConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChapterRewardConfig);} }

		public override string ConfigFile { get { return "ChapterRewardConfig";} }

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so Instance is null until the base work has finished.
			Instance = this;
		}
	}

	public class ChapterRewardConfig : IConfig
	{
		protected int m_Group;
		protected int m_Chapter;
		protected int m_Level;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected bool m_IsShow;

		public int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public bool IsShow { get { Initialize(); return m_IsShow; } protected set { m_IsShow = value; } }

		public ChapterRewardConfig()
		{
			// True because the row has two BonusId/BonusNum pairs.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			// IsShow is the only boolean column among these configs, read through QueryBoolean.
			IsShow = QueryBoolean("IsShow");
			
			return base.Initialize();
		}
	}
}
