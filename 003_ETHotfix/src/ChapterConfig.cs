/*
 * Registers the chapter table, loaded from a path under Chapters, and defines its rows. Each row
 * has two integers, two image strings and two float arrays read from the DragArea and DragOffset
 * columns. The category sets the static Instance after base.EndInit, and rows load every column on
 * the first getter call through Initialize.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChapterConfigCategory : ACategory<ChapterConfig>
	{
		public static ChapterConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChapterConfig);} }

		public override string ConfigFile { get { return "Chapters/ChapterConfig";} }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ChapterConfig : IConfig
	{
		protected int m_LevelNum;
		protected int m_PreLevelNum;
		protected string m_BattleImage;
		protected string m_InfoImage;
		protected float[] m_DragArea;
		protected float[] m_DragOffset;

		public int LevelNum { get { Initialize(); return m_LevelNum; } protected set { m_LevelNum = value; } }
		public int PreLevelNum { get { Initialize(); return m_PreLevelNum; } protected set { m_PreLevelNum = value; } }
		public string BattleImage { get { Initialize(); return m_BattleImage; } protected set { m_BattleImage = value; } }
		public string InfoImage { get { Initialize(); return m_InfoImage; } protected set { m_InfoImage = value; } }
		public float[] DragArea { get { Initialize(); return m_DragArea; } protected set { m_DragArea = value; } }
		public float[] DragOffset { get { Initialize(); return m_DragOffset; } protected set { m_DragOffset = value; } }

		public ChapterConfig()
		{
			// False since chapter rows carry no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			LevelNum = QueryInt("LevelNum");
			PreLevelNum = QueryInt("PreLevelNum");
			BattleImage = QueryString("BattleImage");
			InfoImage = QueryString("InfoImage");
			// Both arrays come from QueryFloatArrayS. This method does not check their lengths, so
			// consumers get whatever count the column holds.
			DragArea = QueryFloatArrayS("DragArea");
			DragOffset = QueryFloatArrayS("DragOffset");
			
			return base.Initialize();
		}
	}
}
