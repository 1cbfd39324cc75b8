/*
 * Runs a single-boss battle that always counts as won and ends on the timer, since the boss's HP
 * is capped at BossMaxHp and refilled on every death. The theme id in BattleInfo.Other selects a
 * KuroshioAdditionConfig. Type 0 boosts the damage of listed heroes, both on entry and in
 * RefreshUnitCache. Type 1 boosts damage camp-wide for listed races. LoadLevel spawns and places
 * the boss, hooks OnBossDying, preloads, then marks loading done.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class KuroshioBattleField : BaseBattleField
	{
		/// <summary>
		/// Boss血量上限
		/// </summary>
		private const long BossMaxHp = 31200000L;

		public int ThemeId;

		public override BattleType BattleType => BattleType.Kuroshio;
		public override TeamType TeamType => TeamType.Player;
		public override bool AlwaysWin => true;
		public override bool BeforeBattleResult => true;

		/// <summary>
		/// 预先跳转(开打前跳)
		/// </summary>
		public override bool PreJumpBeforeFight => true;
		

		protected override void OnAwake()
		{ 
			base.OnAwake();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			Boss = null;
		}

		protected override void OnEnterBattle()
		{
			// Theme is read before base.OnEnterBattle so the buffs below are in place when the
			// base entry logic runs.
			ThemeId = BattleInfo.Other.QueryInt("Theme");

			var config = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
			if (config != null)
			{
				switch (config.Type)
				{
					case 0:
						var teams = GetCampTeams(BattleCamp.Player);
						if (teams != null)
						{
							for (int i = 0; i < teams.Count; i++)
							{
								var team = teams[i];
								if (team == null)
								{
									continue;
								}

								var unitDatas = team.GetUnitDatas();
								if (unitDatas == null)
								{
									continue;
								}

								for (int j = 0; j < unitDatas.Count; j++)
								{
									if (unitDatas[j].IsHero && ListHelper.Contains(config.AddArray, unitDatas[j].UnitId))
									{
										SingleComponent<GlobalAttrHelper>.Instance.Invoke(unitDatas[j].BattleData, "Damage", config.BuffValue, 17);
										// The break stops at the first matching hero, so each team
										// buffs at most one listed hero here.
										break;
									}
								}
							}
						}
						break;
					case 1:
						for (int i = 0; i < config.AddArray.Length; i++)
						{
							int unitId = config.AddArray[i];
							// Ids in AddArray are read as UnitRace values here, naming attributes
							// like "<race>Damage".
							RefreshCampAttr(BattleCamp.Player, $"{(UnitRace)unitId}Damage", config.BuffValue, 17);
						}
						break;
					default:
						break;
				}
			}
			
			
			BattleTime = 90;
			FillLogDb.SetInt("theme", ThemeId);
			FillLogDb.SetInt("boss", BattleInfo.Other.QueryInt("BossID"));
			base.OnEnterBattle();
		}

		/// <summary>
		/// 填充数据(重连)
		/// </summary>
		/// <param name="data"></param>
		public override void FillData(DData data)
		{
			// Restores the values under the keys OnEnterBattle reads, from the "boss" and "theme"
			// keys it logs.
			BattleInfo.Other.SetInt("BossID", data.QueryInt("boss"));
			BattleInfo.Other.SetInt("Theme", data.QueryInt("theme"));
		}

		/// <summary>
		/// 关卡加载
		/// </summary>
		protected override void OnLoad()
		{
			LoadLevel().Coroutine();
		}

		/// <summary>
		/// 读取关卡
		/// </summary>
		/// <returns></returns>
		private async ETVoid LoadLevel()
		{
			try
			{
				var themeConfig = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
				SetEnemyMaxHp(BossMaxHp);
				var level = themeConfig.BossLevel;
				var config = UnitConfigCategory.Instance.Get(BattleInfo.Other.QueryInt("BossID"));
				var tempData = BattleUnit.CreateEnemyUnitData(config.Id, level);
				// The boss's HP is forced to the cap just set, whatever its level would give.
				tempData.BattleData.SetSpecialAttr("Hp", GetEnemyMaxHp(), false);
				// The boss spawns on the middle row, using integer division of the maximum row.
				var row = SingleComponent<MapComponent>.Instance.GetMaxRow(tempData.Site) / 2;
				Boss = BattleUnit.LoadEnemy(row, tempData);
				// DamageUnit marks the boss as the unit whose damage is tracked.
				DamageUnit = Boss.Id;
				if (tempData.IsCanMoveUnit)
				{
					var position = Boss.Position;
					// Melee bosses are placed from the map limit plus attack range minus body
					// width; ranged ones stand at the castle's x plus the castle width and the
					// boss's attack range.
					if (Boss.RefData.IsClose)
					{
						var mapLimit = Boss.GetMapLimit(true, true, true);
						position.x = mapLimit + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
					}
					else
					{
						var range = BattleUnit.Castle.FullBodyWidth;
						range += Boss.UnitData.AtkArea;
						position.x = BattleUnit.Castle.Position.x + range;
					}

					Boss.Position = position;
					Boss.RefreshPos();
				}

				Boss.OnDying += OnBossDying;
				MsgManager.Publish("MonsterAppear", config.Id, level);
				var isSuccess = await BattleInfo.PreloadBattle();
				if (!isSuccess)
				{
					return;
				}
				RefreshLoadState();
				// AfterLoadBoss is published only after a successful preload.
				BattleField.MsgManager.Publish("AfterLoadBoss", Boss.Id);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// Resets cost HP to 0 and refills the boss to the cap, so it stays in the fight until the
		/// timer ends.
		/// </summary>
		private void OnBossDying()
		{
			SetEnemyMaxHp(BossMaxHp);
			SetEnemyCostHp(0);
			Boss.UnitData.BattleData.SetSpecialAttr("Hp", (int)GetEnemyMaxHp());
			Boss.LifeComponent.FillHp();
			BattleField.RefreshTeamHp(Boss.TeamData, 0);
		}

		public override void RefreshUnitCache(SubUnit unit)
		{
			base.RefreshUnitCache(unit);
			// Non-heroes and units without data get only the base cache refresh.
			if (unit?.UnitData == null || !unit.UnitData.IsHero)
			{
				return;
			}
			var config = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
			if (config != null)
			{
				if (config.Type == 0)
				{
					for (int i = 0; i < config.AddArray.Length; i++)
					{
						int unitId = config.AddArray[i];
						// Reapplies the type 0 hero damage buff after the base rebuild, at most
						// once per unit.
						if (unit.UnitId == unitId)
						{
							SingleComponent<GlobalAttrHelper>.Instance.Invoke(unit.BattleData, "Damage", config.BuffValue, 17);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// 导出旁逻辑数据
		/// </summary>
		/// <returns></returns>
		public override DData ExportQuickData(bool isFull = true)
		{
			var data = base.ExportQuickData(isFull);
			if (isFull)
			{
				// Theme is exported only in full data, matching the "theme" key FillData reads
				// back.
				data.SetInt("theme", ThemeId);
			}
			return data;
		}
	}
}
