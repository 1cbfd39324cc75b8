/*
 * Runs a boss relay battle against a fixed HP pool. FillData stores the boss id, level, theme and
 * step in BattleInfo.Other, OnEnterBattle reads them back and logs them, and ExportQuickData
 * writes them out again. OnLoad starts LoadLevel, which spawns and places the boss with the pool
 * as its HP and hooks OnBossDying to refill that pool. For the enemy camp, the team data returned
 * is a boss-scene team type instead of the base data.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class BossRelayBattleField :BaseBattleField
	{
		public int BossId;
		public int BossLevel;
		public int ThemeId;
		public int ThemeStep;
		public override BattleType BattleType
		{
			get { return BattleType.BossRelay; }
		}

		public override bool AlwaysWin
		{
			get { return true; }
		}

		public override bool BeforeBattleResult
		{
			get { return true; }
		}

		public override bool PreJumpBeforeFight
		{
			get { return true; }
		}

		public override bool IsBossDamage
		{
			get { return true; }
		}

		public override bool AutoPlayerTeam
		{
			get
			{
				return false;
			}
		}

		public override bool EnableCustomContinue
		{
			get
			{
				return true;
			}
		}

		public override bool IsIndependentContinue
		{
			get
			{
				return true;
			}
		}

		public override bool IsMultiTeamDamage
		{
			get
			{
				return true;
			}
		}

		public override bool CloseTacticsSet
		{
			get
			{
				return true;
			}
		}

		public override bool IsMoveEnter
		{
			get
			{
				return true;
			}
		}

		public override bool IsCastleMove
		{
			get
			{
				return true;
			}
		}
		
		protected override void OnDisposed()
		{
			base.OnDisposed();
			Boss = null;
		}

		/// <summary>
		/// Expects an int array of at least four entries, in the order theme, step, boss id, boss
		/// level; null args leave the fields unchanged. OnEnterBattle assigns the same four fields
		/// from BattleInfo.Other.
		/// </summary>
		protected override void OnConfig(object args)
		{
			if (args != null)
			{
				int[] values = args as int[];
				ThemeId = values[0];
				ThemeStep = values[1];
				BossId = values[2];
				BossLevel = values[3];
			}
		}

		protected override void OnEnterBattle()
		{
			// These keys are the ones FillData writes.
			BossId = BattleInfo.Other.QueryInt("BossID");
			BossLevel = BattleInfo.Other.QueryInt("BossLevel");
			ThemeId = BattleInfo.Other.QueryInt("Theme");
			ThemeStep = BattleInfo.Other.QueryInt("Step");
			BattleTime = 50;

			FillLogDb.SetInt("level", BossLevel);
			FillLogDb.SetInt("boss", BossId);
			FillLogDb.SetInt("theme",ThemeId);
			FillLogDb.SetInt("step",ThemeStep);
			base.OnEnterBattle();
		}
		
		protected override void BeforeReadyBattle()
		{
			base.BeforeReadyBattle();
		}

		/// <summary>
		/// Copies the lowercase keys of the incoming data into BattleInfo.Other under the names
		/// OnEnterBattle reads. ExportQuickData writes them back under the lowercase keys, so the
		/// values survive an export and refill.
		/// </summary>
		public override void FillData(DData data)
		{
			BattleInfo.Other.SetInt("BossID", data.QueryInt("boss"));
			BattleInfo.Other.SetInt("BossLevel", data.QueryInt("level"));
			BattleInfo.Other.SetInt("Theme", data.QueryInt("theme"));
			BattleInfo.Other.SetInt("Step", data.QueryInt("step"));
		}

		protected override void OnLoad()
		{
			LoadLevel().Coroutine();
		}

		/// <summary>
		/// OnLoad starts this without awaiting it, so an exception is only logged here.
		/// </summary>
		private async ETVoid LoadLevel()
		{
			try
			{
				// The boss's HP is the fixed enemy pool of 31200000, which fits in an int for the
				// cast in OnBossDying.
				SetEnemyMaxHp(31200000L);
				int level = BossLevel;
				UnitConfig config = UnitConfigCategory.Instance.Get(BossId);
				UnitData data = BattleUnit.CreateEnemyUnitData(config.Id, level);
				data.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, GetEnemyMaxHp(), false);
				// Integer halving picks the centre row; for example, 5 rows gives row 2.
				int middle = SingleComponent<MapComponent>.Instance.GetMaxRow(data.Site) / 2;
				Boss = BattleUnit.LoadEnemy(middle, data, birthDirect: LevelBirthDirect.None);
				DamageUnit = Boss.Id;
				if (data.IsCanMoveUnit)
				{
					var pos = Boss.Position;
					// A close-range boss is placed at the map limit plus its attack area, minus
					// its body width, plus 2. Any other boss sits at the castle's x plus the
					// castle's full body width plus the boss's attack area; for example, castle x
					// 10, width 3 and attack area 5 give x 18.
					if (Boss.RefData.IsClose)
					{
						var limit = Boss.GetMapLimit(true, true, true);
						pos.x = limit + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
					}
					else
					{
						Fix64 halfBodyWidth = BattleUnit.Castle.FullBodyWidth;
						halfBodyWidth += Boss.UnitData.AtkArea;
						pos.x = BattleUnit.Castle.Position.x + halfBodyWidth;
					}
					Boss.Position = pos;
					Boss.RefreshPos();
				}

				Boss.OnDying += OnBossDying;
				MsgManager.Publish(BattleMsg.MonsterAppear, config.Id, level);
				// MonsterAppear is published once before preloading and again after it succeeds.
				// If preloading reports false, the method returns without RefreshLoadState.
				var tmp= await BattleInfo.PreloadBattle();
				if (!tmp)
				{
					return;
				}
				RefreshLoadState();
				MsgManager.Publish(BattleMsg.MonsterAppear, config.Id, level);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// Sets the pool back to its full 31200000 with nothing spent and refills the boss, so the
		/// boss's HP starts over at the full pool each time this handler runs.
		/// </summary>
		private void OnBossDying()
		{
			SetEnemyMaxHp(31200000L);
			SetEnemyCostHp(0);
			Boss.UnitData.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, (int)GetEnemyMaxHp(), false);
			Boss.LifeComponent.FillHp();
			BattleField.RefreshTeamHp(Boss.TeamData, 0);
		}

		public override DData ExportQuickData(bool isFull = true)
		{
			DData data = base.ExportQuickData(isFull);
			if (isFull)
			{
				data.SetInt("level", BossLevel);
				data.SetInt("boss", BossId);
				data.SetInt("theme", ThemeId);
				data.SetInt("step",ThemeStep);
			}
			return data;
		}

		/// <summary>
		/// For the enemy camp, returns a team of type BossSceneBattle; GetFullTeamDb nests that
		/// same team under one more team key.
		/// </summary>
		public override DData GetTeamDb(BattleCamp battleCamp, int wave = 1)
		{
			if (battleCamp == BattleCamp.Enemy)
			{
				return new DData("team", new DData("TeamType", ETModel.TeamType.BossSceneBattle));
			}
			return base.GetTeamDb(battleCamp, wave);
		}

		public override DData GetFullTeamDb(BattleCamp battleCamp, int wave = 1)
		{
			if (battleCamp == BattleCamp.Enemy)
			{
				var td=new DData("team", new DData("TeamType", ETModel.TeamType.BossSceneBattle));
				return new DData("team", td);
			}
			return base.GetFullTeamDb(battleCamp, wave);
		}
	}
}
