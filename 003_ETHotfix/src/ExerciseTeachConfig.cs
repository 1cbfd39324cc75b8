/*
 * Represents one exercise teaching row whose columns, including the TipText and TipImage string
 * arrays, load lazily through Initialize on first property read. CheckUnlock decides whether a
 * player can open it.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;
namespace ETHotfix
{
	public class ExerciseTeachConfig : IConfig
	{
		protected int m_Type;
		public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		protected int m_Level;
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		protected int m_Theme;
		public int Theme { get { Initialize(); return m_Theme; } protected set { m_Theme = value; } }
		protected int m_ChidlTheme;
		public int ChidlTheme { get { Initialize(); return m_ChidlTheme; } protected set { m_ChidlTheme = value; } }
		protected int m_UnlockValue;
		public int UnlockValue { get { Initialize(); return m_UnlockValue; } protected set { m_UnlockValue = value; } }
		protected string[] m_TipText;
		public string[] TipText { get { Initialize(); return m_TipText; } protected set { m_TipText = value; } }
		protected string[] m_TipImage;
		public string[] TipImage { get { Initialize(); return m_TipImage; } protected set { m_TipImage = value; } }

		/// <summary>
		/// Follows the same rule as ExerciseDataConfig.CheckUnlock, but the first-stage test asks
		/// ExerciseDataConfigCategory, not the teaching table, for the smallest Id. A teaching row
		/// therefore counts as first only when its Id equals that stage Id. Otherwise the player
		/// must have IsExercise(Id - 1) and a total level count of at least UnlockValue.
		/// </summary>
		public bool CheckUnlock(Player player)
		{
			var levelHelper = SingleComponent<LevelHelper>.Instance;
            var levelCount = levelHelper.GetTotalLevelCount(player.Profile.BattleChapter, player.Profile.BattleLevel, true);
            var isChapterEnough = levelCount >= this.UnlockValue;
			return (ExerciseDataConfigCategory.Instance.IsMinId(this.Id, this.Type) || player.IsExercise(this.Id - 1)) && isChapterEnough;
		}

		public ExerciseTeachConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Type = QueryInt("Type");
			Level = QueryInt("Level");
			Theme = QueryInt("Theme");
			ChidlTheme = QueryInt("ChidlTheme");
			UnlockValue = QueryInt("UnlockValue");
			TipText = QueryStringArrayS("TipText");
			TipImage = QueryStringArrayS("TipImage");
			return base.Initialize();
		}
	}
}
