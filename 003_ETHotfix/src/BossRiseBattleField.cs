/*
 * Runs a boss battle whose difficulty is shaped by burden flags. FillData stores the boss id,
 * level and a bit set of burdens in BattleInfo.Other, OnEnterBattle reads and logs them, and
 * BeforeReadyBattle applies each burden whose bit is set. LoadLevel, started from OnLoad, spawns
 * and places the boss with a fixed HP pool and hooks OnBossDying, which refills that pool.
 * ExportQuickData writes the same three values back under the keys FillData reads.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class BossRiseBattleField :BaseBattleField
	{
		public int BossId;
		public int BossLevel;
		public int BurdensBit;
		public override BattleType BattleType
		{
			get { return BattleType.BossRise; }
		}

		public override TeamType TeamType
		{
			get
			{
				return ETModel.TeamType.BossRiseBattle;
			}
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
			BossId = BattleInfo.Other.QueryInt("BossID");
			BossLevel = BattleInfo.Other.QueryInt("BossLevel");
			BurdensBit = BattleInfo.Other.QueryInt("BurdensBit");
			BattleTime = 90;

			FillLogDb.SetInt("level", BossLevel);
			FillLogDb.SetInt("boss", BossId);
			FillLogDb.SetInt("burdensBit",BurdensBit);
			base.OnEnterBattle();
		}
		
		protected override void BeforeReadyBattle()
		{
			base.BeforeReadyBattle();

			// Config ids are fetched as 1 through Count, so the table is expected to hold every id
			// in that range. A burden whose bit is clear in BurdensBit is skipped.
			for (int i = 0; i < BossRiseBattleBurdenConfigCategory.Instance.Values.Count; i++)
			{
				BossRiseBattleBurdenConfig config = BossRiseBattleBurdenConfigCategory.Instance.Get(i + 1);
				if (!BitsHelper.CheckBit(BurdensBit, config.Id))
				{
					continue;
				}
				// Type 1 changes player camp attributes. Type 2 clears the player teams' groups
				// and sets NoRaceBonus. Type 3 changes enemy camp attributes. Any other type does
				// nothing.
				switch (config.Type)
				{
					case 1:
						RefreshCampAttr(BattleCamp.Player, config.Key, config.Value, 37L);
						break;
					case 2:
						// A null team list and null team entries are skipped.
						List<TeamData> teams = GetCampTeams(BattleCamp.Player);
						if (teams != null)
						{
							for (int j = 0; j < teams.Count; j++)
							{
								TeamData td = teams[j];
								if (td != null)
								{
									td.BattleData.Groups.Clear(23L);
								}
							}
						}
						BattleInfo.Other.Set(BattleDataField.NoRaceBonus, true);
						break;
					case 3:
						RefreshCampAttr(BattleCamp.Enemy, config.Key, config.Value, 37L);
						break;
				}
			}
		}

		public override void FillData(DData data)
		{
			BattleInfo.Other.SetInt("BossID", data.QueryInt("boss"));
			BattleInfo.Other.SetInt("BossLevel", data.QueryInt("level"));
			BattleInfo.Other.SetInt("BurdensBit", data.QueryInt("burdensBit"));
		}

		protected override void OnLoad()
		{
			LoadLevel().Coroutine();
		}

		/// <summary>
		/// Spawns and places the boss in the same steps as the boss relay battle, but requests
		/// preloading with false. OnLoad does not await this, so exceptions are only logged.
		/// </summary>
		private async ETVoid LoadLevel()
		{
			try
			{
				SetEnemyMaxHp(31200000L);
				int level = BossLevel;
				UnitConfig config = UnitConfigCategory.Instance.Get(BossId);
				UnitData data = BattleUnit.CreateEnemyUnitData(config.Id, level);
				data.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, GetEnemyMaxHp(), false);
				// Centre row by integer halving; for example, 7 rows gives row 3.
				int middle = SingleComponent<MapComponent>.Instance.GetMaxRow(data.Site) / 2;
				Boss = BattleUnit.LoadEnemy(middle, data, birthDirect: LevelBirthDirect.None);
				DamageUnit = Boss.Id;
				if (data.IsCanMoveUnit)
				{
					var pos = Boss.Position;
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
				// If preloading reports false, RefreshLoadState and the second MonsterAppear are
				// skipped.
				var tmp= await BattleInfo.PreloadBattle(false);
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
		/// Resets the enemy pool to 31200000 with none spent and refills the boss, so its HP starts
		/// over each time this handler runs.
		/// </summary>
		private void OnBossDying()
		{
			SetEnemyMaxHp(31200000L);
			SetEnemyCostHp(0);
			Boss.UnitData.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, (int)GetEnemyMaxHp(), false);
			Boss.LifeComponent.FillHp();
			BattleField.RefreshTeamHp(Boss.TeamData, 0);
		}

		/// <summary>
		/// Only a full export adds the boss, level and burden bits.
		/// </summary>
		public override DData ExportQuickData(bool isFull = true)
		{
			DData data = base.ExportQuickData(isFull);
			if (isFull)
			{
				data.SetInt("level", BossLevel);
				data.SetInt("boss", BossId);
				data.SetInt("burdensBit", BurdensBit);
			}
			return data;
		}
	}
}
