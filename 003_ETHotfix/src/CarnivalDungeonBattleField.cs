/*
 * Sets up a theme dungeon stage by building its level data itself. FillData fixes the chapter and
 * stores the level, theme and dungeon number, and OnConfig can also set the theme and dungeon
 * number from an int array. OnEnterBattle resolves the level and its details through the theme's
 * config categories, groups the details by wave and then calls BaseEnterBattle.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CarnivalDungeonBattleField : NormalBattleField
	{
		protected ThemeChapterConfig m_Config;
		public int ThemeId;
		public int DungeonNo;
		public override BattleType BattleType => BattleType.CarnivalDungeon;
		public override TeamType TeamType => TeamType.SceneBattle;
		/// <summary>
		/// False when BattleInfo or its Player is null.
		/// </summary>
		public override bool BeforeBattleResult => BattleInfo?.Player?.IsUnlock(123) ?? false;

		public ThemeChapterConfig Config
		{
			get { return m_Config; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnEnterBattle()
		{
			FillLogDb.SetInt("cpt", (int)BattleInfo.Chapter);
			FillLogDb.SetInt("lv", (int)BattleInfo.Level);
			FillLogDb.SetInt("tId", ThemeId);
			FillLogDb.SetInt("dNo", DungeonNo);
			ThemesConfig themes = ThemesConfigCategory.Instance.Get(ThemeId);
			var carnivalDungeonTheme = themes.GetCategory2<ThemeChapterConfigCategory>();
			// The last digit of the level picks the chapter config; for example, level 1234 gives
			// 4.
			ThemeChapterConfig config = carnivalDungeonTheme.GetConfig(BattleInfo.Level % 10);
			LevelConfig = SingleComponent<LevelHelper>.Instance.GetLevel(BattleInfo.Chapter, config.Level);
			Progress = 0;
			CurWave = 1;
			LevelBuffConfig buffConfig = LevelBuffConfigCategory.Instance.Get(LevelConfig.Id);
			RefreshBattleBuff(buffConfig);
			LevelDict.Clear();
			var carnivalDungeonLevel = themes.GetCategory3<CarnivalDungeonLevelConfigCategory>();
			// When the theme has a level group for this level, its Level replaces each detail's
			// own level; otherwise each detail keeps its level.
			var themeLevel = carnivalDungeonLevel.GetGroup(BattleInfo.Level);
			for (int i = 0; i < LevelConfig.Detail.Length; i++)
			{
				LevelDetailConfig detailConfig = SingleComponent<LevelHelper>.Instance.GetDetail(BattleInfo.Chapter, LevelConfig.Detail[i]);
				if (detailConfig != null)
				{
					// BattleKind follows the castle of the last team detail in the list, since
					// each team detail overwrites it.
					if (detailConfig.IsTeam)
					{
						TeamConfig teamConfig = TeamConfigCategory.Instance.Get(detailConfig.UnitID);
						UnitConfig castleConfig = UnitConfigCategory.Instance.Get(teamConfig.Castle);
						BattleKind = GetBattleKind(castleConfig);
					}
					var level = themeLevel != null ? themeLevel.Level : detailConfig.Level;
					detailConfig.SetLevel(level,level);
					int wave = detailConfig.Wave;
					// LevelDict maps each wave number to its details in list order; null details
					// are skipped.
					if (!LevelDict.ContainsKey(wave))
					{
						LevelDict[wave] = new List<LevelDetailConfig>();
					}
					LevelDict[wave].Add(detailConfig);
				}
			}
			BattleTime = 180;
			m_Config = CarnivalDungeonChapterConfigCategory.Instance.GetConfig(BattleInfo.Level % 10);
			// Calls BaseEnterBattle rather than base.OnEnterBattle, once LevelConfig, the buffs
			// and LevelDict have been built above.
			BaseEnterBattle();
		}

		public override void FillData(DData data)
		{
			base.FillData(data);
			// The chapter is always 91000 here; only the level comes from the data.
			BattleInfo.Chapter = 91000;
			BattleInfo.Level =data.QueryInt("lv");
			ThemeId = data.QueryInt("tId");
			DungeonNo = data.QueryInt("dNo");
		}

		protected override void OnConfig(object args)
		{
			if (args != null)
			{
				int[] values = (int[])args;
				ThemeId = values[0];
				DungeonNo = values[1];
			}
		}
	}
}
