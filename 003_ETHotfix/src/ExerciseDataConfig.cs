/*
 * Describes one exercise stage row and decides whether a player may enter it. Every getter loads
 * the whole row through Initialize on first access. CheckUnlock combines the player's campaign
 * progress from LevelHelper with the Id ordering kept by ExerciseDataConfigCategory, and
 * CheckHeroUnlock tests a unit against the row's UnitUnlock list. Unlike the equipment rows, the
 * constructor sets m_HasBonus to true, and the two Bonus type, id and count triples are read with
 * the other columns.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;
namespace ETHotfix
{
	public class ExerciseDataConfig : IConfig
	{
		protected int m_Type;
		public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		protected int m_Level;
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		protected int m_Theme;
		public int Theme { get { Initialize(); return m_Theme; } protected set { m_Theme = value; } }
		protected int m_ChidlTheme;
		public int ChidlTheme { get { Initialize(); return m_ChidlTheme; } protected set { m_ChidlTheme = value; } }
		protected int m_Castle;
		public int Castle { get { Initialize(); return m_Castle; } protected set { m_Castle = value; } }
		protected int[] m_Solt;
		public int[] Solt { get { Initialize(); return m_Solt; } protected set { m_Solt = value; } }
		protected int[] m_UnitUnlock;
		public int[] UnitUnlock { get { Initialize(); return m_UnitUnlock; } protected set { m_UnitUnlock = value; } }
		protected int[] m_AlternateUnit;
		public int[] AlternateUnit { get { Initialize(); return m_AlternateUnit; } protected set { m_AlternateUnit = value; } }
		protected int m_MaxUnitNum;
		public int MaxUnitNum { get { Initialize(); return m_MaxUnitNum; } protected set { m_MaxUnitNum = value; } }
		protected int m_MinUnitNum;
		public int MinUnitNum { get { Initialize(); return m_MinUnitNum; } protected set { m_MinUnitNum = value; } }
		protected int m_HeroLevel;
		public int HeroLevel { get { Initialize(); return m_HeroLevel; } protected set { m_HeroLevel = value; } }
		protected int m_HeroLQuality;
		public int HeroLQuality { get { Initialize(); return m_HeroLQuality; } protected set { m_HeroLQuality = value; } }
		protected int m_UnlockValue;
		public int UnlockValue { get { Initialize(); return m_UnlockValue; } protected set { m_UnlockValue = value; } }
		protected ItemType m_BonusType1;
		public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
		protected int m_BonusId1;
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		protected int m_BonusNum1;
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		protected ItemType m_BonusType2;
		public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
		protected int m_BonusId2;
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		protected int m_BonusNum2;
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

		/// <summary>
		/// Needs ExerciseDataConfigCategory.Instance to be published already, and both conditions
		/// must hold. First, the total from GetTotalLevelCount for the player's BattleChapter and
		/// BattleLevel must reach UnlockValue. Second, the row must either be the lowest Id of its
		/// Type or have its predecessor Id completed. For example, Id 1005 with UnlockValue 12
		/// needs IsExercise(1004) and a count of at least 12. Stage Ids within a type must be
		/// consecutive for this predecessor check to find the previous stage.
		/// </summary>
		public bool CheckUnlock(Player player)
		{
			var levelHelper = SingleComponent<LevelHelper>.Instance;
            var levelCount = levelHelper.GetTotalLevelCount(player.Profile.BattleChapter, player.Profile.BattleLevel, true);
            var isChapterEnough = levelCount >= this.UnlockValue;
			// IsMinId only knows the Pve and Pvp types and returns false for any other Type, so
			// such rows unlock only through Id - 1.
			return (ExerciseDataConfigCategory.Instance.IsMinId(this.Id, this.Type)  || player.IsExercise(this.Id - 1)) && isChapterEnough;
		}

		/// <summary>
		/// Scans UnitUnlock linearly; a null or empty array makes every unit return false.
		/// </summary>
		public bool CheckHeroUnlock(int unitId)
		{
			if (UnitUnlock != null && UnitUnlock.Length > 0)
			{
				foreach (var unitUnlockId in UnitUnlock)
				{
					if (unitId == unitUnlockId) return true;
				}
			}
			return false;

		}

		public ExerciseDataConfig()
		{
			m_HasBonus = true;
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
			Castle = QueryInt("Castle");
			Solt = QueryIntArrayS("Solt");
			UnitUnlock = QueryIntArrayS("UnitUnlock");
			AlternateUnit = QueryIntArrayS("AlternateUnit");
			MaxUnitNum = QueryInt("MaxUnitNum");
			MinUnitNum = QueryInt("MinUnitNum");
			HeroLevel = QueryInt("HeroLevel");
			HeroLQuality = QueryInt("HeroLQuality");
			UnlockValue = QueryInt("UnlockValue");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			return base.Initialize();
		}
	}
}
