/*
 * Builds 64-bit ranking keys that order candidate battle units for AI target selection, and builds
 * display ordering keys for troop configs. Almost every unit scorer starts from NearSort, which
 * sets bit 63 for any found unit, bit 62 for a priority camp, and bits 0 to 19 for distance. Each
 * scorer then writes its own fields into higher bit ranges. Because higher bits outrank lower ones
 * when two keys are compared as numbers, a criterion placed higher decides first and distance
 * mostly breaks ties. Most scorers return 0 for an id the battlefield cannot resolve.
 */
using ETModel;
using ETModel.Load;

namespace ETHotfix
{
	public class BattleCompareUtil
	{
		
		
		/// <summary>
		/// For a missing unit only bit 63 is cleared, so the key stays 0. Otherwise the distance is
		/// scaled by 1000 before truncation, so a value of 2.5 is stored as 2500 in bits 0 to 19.
		/// fromUnit must be non-null because its UnitData is read.
		/// </summary>
		public static ulong NearSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 pos, bool isNear = true)
		{
			ulong comparison = 0;
			SubUnit unit = battleField.GetUnit(id);
			
			if (unit == null)
			{
				SortHelper.SetSortValueBits(ref comparison, 63, false);
			}
			else
			{
				int length = ((unit.GetComparePos() - pos).magnitude2 * 1000).int_value;
				SortHelper.SetSortValueBits(ref comparison, 0, 20, length, isNear);
				// Bit 62 marks a target whose camp number equals the attacker's priority team
				// number. It is left clear when either side lacks its data.
				if (fromUnit.UnitData != null && unit.TeamData != null)
				{
					int priorityTeamNum = fromUnit.UnitData.PriorityTeamNo;
					int campId = unit.TeamData.CampNo;
					SortHelper.SetSortValueBits(ref comparison, 62, priorityTeamNum == campId);
				}
				SortHelper.SetSortValueBits(ref comparison, 63, true);
			}
			return comparison;
		}

		//UnitAISort_fly
		public static ulong UnitAIFlyScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null)
				return 0;
			
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// Bit 20 is set only when the target's Site equals 2, so that test outranks distance.
			SortHelper.SetSortValueBits(ref comparison, 20, unit.UnitData.Site == 2);
			return comparison;
		}

		//UnitAISort_mostLowHp
		public static ulong UnitAILowHpScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var hasLife = unit != null && unit.LifeComponent != null;
			if (hasLife)
			{
				var curHp = unit.LifeComponent.CurHp;
				// This field spans bits 20 to 39, just below the life flag at bit 40 that is set
				// below.
				SortHelper.SetSortValueBits(ref comparison, 20, 20, curHp.ShortInt(), true);
			}

			// The bit is written even when there is no life data. A unit without a LifeComponent
			// keeps only the NearSort bits.
			SortHelper.SetSortValueBits(ref comparison, 40, hasLife);
			return comparison;
		}

		//UnitAISort_mostHighHp
		public static ulong UnitAIHighHpScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// A unit without a LifeComponent is scored as having 0 HP instead of being skipped.
			int curHp = unit.LifeComponent?.CurHp ?? 0;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, curHp.ShortInt(), false);
			return comparison;
		}

		//UnitAISort_mostHighMaxHp
		public static ulong UnitAIHighMaxHpScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			int curMaxHp = unit.MaxHp;
			// This field is 40 bits wide, spanning bits 20 to 59 and leaving only bits 62 and 63
			// above it.
			SortHelper.SetSortValueBits(ref comparison, 20, 40, curMaxHp.ShortInt(), false);
			return comparison;
		}

		//UnitAISort_mostHighAtk
		public static ulong UnitAIHighAtkScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var attack = unit.UnitData.Attack;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, attack.ShortInt(), false);
			return comparison;
		}

		//UnitAISort_mostHighPchAtk
		public static ulong UnitAIHighPhysicsAtkScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			int phy = unit.UnitData.Atn;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, phy.ShortInt(), false);
			return comparison;
		}

		//UnitAISort_mostHighMgcAtk
		public static ulong UnitAIHighMagicAtkScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var magic = unit.UnitData.Int;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, magic.ShortInt(), false);
			return comparison;
		}

		//UnitAISort_passivitySort
		public static ulong UnitAIMageSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// A single flag at bit 20 makes every Mage outrank every other job before distance is
			// considered.
			SortHelper.SetSortValueBits(ref comparison, 20, unit.RefData.UnitJob == UnitJob.Mage);
			return comparison;
		}

		//UnitAISort_nearCompViktiyaCd
		//AI_MagicCompare
		public static ulong UnitNearCompleteCooldownSort(BaseBattleField battleField, long id, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit?.SkillComponent?.MainSkill == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// CDPercent is scaled by 10000, so 0.25 becomes 2500.
			int comp = (unit.SkillComponent.MainSkill.CDPercent * 10000).int_value;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, comp, false);
			// Bit 40 lifts any skill with a positive base cooldown above skills without one,
			// whatever their percentage.
			SortHelper.SetSortValueBits(ref comparison, 40, unit.SkillComponent.MainSkill.BaseSkillCD > 0);
			return comparison;
		}

		//UnitAISort_farCompViktiyaCd
		public static ulong UnitFarCompleteCooldownSort(BaseBattleField battleField, long id, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit?.SkillComponent?.MainSkill == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// The value is inverted before scaling. With CDPercent at 0.25 the field holds 7500
			// instead of 2500, so this reverses the ordering of UnitNearCompleteCooldownSort.
			int comp = ((1 - unit.SkillComponent.MainSkill.CDPercent) * 10000).int_value;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, comp, false);
			SortHelper.SetSortValueBits(ref comparison, 40, unit.SkillComponent.MainSkill.BaseSkillCD > 0);
			return comparison;
		}

		//UnitAISort_更换技能顺序比较资源
		public static ulong UnitLowResSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			// A main skill is required even though only the Res value is scored, so units without
			// one get 0.
			if (unit?.SkillComponent?.MainSkill == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			int res = unit.UnitData.Res;
			SortHelper.SetSortValueBits(ref comparison, 20, 20, res.ShortInt(), true);
			return comparison;
		}

		//AI_berserk
		public static ulong UnitContainBuffSort(BaseBattleField battleField, long id, long buffId, SubUnit fromUnit,
			Fix3 fromPos, bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if( unit == null || unit.BuffComponent == null ) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// Bit 20 is set when the target carries the buff with buffId. Units without a
			// BuffComponent return 0 above.
			SortHelper.SetSortValueBits(ref comparison, 20, unit.BuffComponent.ExistBuff(buffId));
			return comparison;
		}
		
		//AI_bossAttack
		public static ulong UnitBossScoreSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// A 5-bit field at bits 20 to 24 holds the monster type's numeric value.
			SortHelper.SetSortValueBits(ref comparison, 20, 5, (int) unit.RefData.MonsterType, false);
			return comparison;
		}
		
		//AI_castle
		public static ulong Unit_AI_Castle(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null) return 0;
			// Starts from the boss key, then adds a 2-bit field at bits 25 and 26, just above the
			// monster type. Castles and castle targets get 2 and everything else gets 1, so a
			// castle outranks any monster type.
			ulong comparison = UnitBossScoreSort(battleField, id, fromUnit, fromPos, isNear);
			if (unit.IsCastle || unit.IsCastleTarget)
				SortHelper.SetSortValueBits(ref comparison, 25, 2, 2, false);
			else {
				SortHelper.SetSortValueBits(ref comparison, 25, 2, 1, false);
			}

			return comparison;
		}
		
		//AI_leaderLowHp
		public static ulong Unit_AI_LeaderLowHp(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var hasLife = unit != null && unit.LifeComponent != null;
			if (hasLife)
			{
				// The layout is current HP in bits 20 to 39, HP percent scaled by 1000 in bits 40
				// to 59 (0.35 becomes 350), a Charger flag at bit 60, and a has-life flag at bit
				// 61. The type flag therefore outranks both HP values.
				SortHelper.SetSortValueBits(ref comparison, 20, 20, unit.LifeComponent.CurHp.ShortInt(), true);
				int hpPercent = (unit.HpPercent * 1000).int_value;
				SortHelper.SetSortValueBits(ref comparison, 40, 20,hpPercent, true);
				SortHelper.SetSortValueBits(ref comparison, 60, unit.RefData.UnitType == UnitType.Charger);
			}
			SortHelper.SetSortValueBits(ref comparison, 61, hasLife);
			return comparison;
		}
		
		//AI_dieTime
		//人已经死了
		public static ulong Unit_AI_DieTime(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = 0;
			var hasUnit = unit != null;
			if (hasUnit)
			{
				// Distance is not used, so the die time alone orders units. A die time of 12345 is
				// divided by 1000 into 12 and stored in bits 0 to 39.
				SortHelper.SetSortValueBits(ref comparison, 0, 40, MathUtil.Long2Int(unit.DieTime / 1000), false);
			}
			// The presence flag sits at bit 41, leaving bit 40 unwritten.
			SortHelper.SetSortValueBits(ref comparison, 41, hasUnit);
			return comparison;
		}

		//AI_maxFloor
		//优先攻击楼层高的敌对城堡值
		public static ulong Unit_AI_HighFloor(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			if(unit!=null)
				SortHelper.SetSortValueBits(ref comparison, 20, 20,unit.UnitData.Floor,false);
			return comparison;
		}
		
		//AI_minFloor
		//优先攻击楼层低的敌对城堡值
		public static ulong Unit_AI_LowFloor(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			if(unit!=null)
				SortHelper.SetSortValueBits(ref comparison, 0, 20,unit.UnitData.Floor,true);
			return comparison;
		}
		
		//AI_lowHpPercent
		//优先攻击低血量百分比的城堡值
		public static ulong Unit_AI_LowHpPercent(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var hasLife = unit != null && unit.LifeComponent != null;
			if (hasLife)
			{
				// Same HP and percent layout as Unit_AI_LeaderLowHp, but without the Charger flag.
				// The has-life flag moves down to bit 60.
				SortHelper.SetSortValueBits(ref comparison, 20, 20, unit.LifeComponent.CurHp.ShortInt(), true);
				int hpPercent = (unit.HpPercent * 1000).int_value;
				SortHelper.SetSortValueBits(ref comparison, 40, 20,hpPercent, true);
			}
			SortHelper.SetSortValueBits(ref comparison, 60, hasLife);
			return comparison;
		}

		//AI_lowMaxHp
		//优先攻击低总血量怪物
		public static ulong Unit_AI_LowMaxHp(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			var hasLife = unit != null && unit.LifeComponent != null;
			if (hasLife)
			{
				// Max HP fills bits 20 to 39, with the has-life flag at bit 40 above it.
				SortHelper.SetSortValueBits(ref comparison, 20, 20, unit.MaxHp.ShortInt(), true);
			}
			SortHelper.SetSortValueBits(ref comparison, 40, hasLife);
			return comparison;
		}

		//BattleTestCompare_NearLowHp
		//新增距离城堡最近，且城堡低血量比较器
		public static ulong NearLowHpSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear = true)
		{
			ulong comparison = 0;
			SubUnit unit = battleField.GetUnit(id);
			
			if (unit == null)
			{
				SortHelper.SetSortValueBits(ref comparison, 63, false);
			}
			else
			{
				if (unit.LifeComponent != null)
					SortHelper.SetSortValueBits(ref comparison, 0, 20, unit.LifeComponent.CurHp.ShortInt(), true);
				SortHelper.SetSortValueBits(ref comparison, 20, 20, (Fix64.Abs(unit.GetComparePos().x - fromPos.x) * 10000).int_value, isNear);
				if (fromUnit.UnitData != null && unit.TeamData != null)
				{
					int priorityTeamNum = fromUnit.UnitData.PriorityTeamNo;
					int campId = unit.TeamData.CampNo;
					SortHelper.SetSortValueBits(ref comparison, 62, priorityTeamNum == campId);
				}
				SortHelper.SetSortValueBits(ref comparison, 63, true);
			}
			
			return comparison;
		}
		
		//SmalllSkillCD 优先小返能最高攻击力 然后按技能CD最小的怪
		//UnitAISort_noTargerCannonSort
		public static ulong SmallSkillCDSort(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos,
			bool isNear)
		{
			var unit = battleField.GetUnit(id);
			if (unit == null || unit.UnitData == null || unit.SkillComponent?.MainSkill == null) return 0;
			ulong comparison = NearSort(battleField, id, fromUnit, fromPos, isNear);
			// Base cooldown is scaled by 100, so 1.5 becomes 150 and is stored in a 14-bit field
			// at bits 40 to 53. This puts cooldown above attack, so cooldown decides first and
			// attack breaks ties. Bit 54 marks units that have a cooldown, and units without one
			// keep only the NearSort bits.
			int baseSkillCD = (unit.SkillComponent.MainSkill.BaseSkillCD * Fix64.hundred).int_value;
			if (baseSkillCD > 0)
			{
				SortHelper.SetSortValueBits(ref comparison, 20, 20, unit.UnitData.Attack.ShortInt(), false);
				SortHelper.SetSortValueBits(ref comparison, 40, 14, baseSkillCD, false);
				SortHelper.SetSortValueBits(ref comparison, 54, true);
			}
			return comparison;
		}

		/// <summary>
		/// Packs a troop config into a key. Config id goes in bits 0 to 9, unit id in bits 10 to
		/// 29, and a rank in bits 30 to 39.
		/// </summary>
		public static ulong SortMonster(TroopsConfig config)
		{
			ulong temp = 0;
			SortHelper.SetSortValueBits(ref temp,0,10,config.Id);
			// Team entries skip the unit id field and take rank 6 when a team config is found, or
			// 5 when it is not.
			if (config.IsTeam)
			{
				var teamConfig = TeamConfigCategory.Instance.Get(config.UnitID);
				if (teamConfig != null)
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, 6,false);
					return temp;
				}
				else
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, 5,false);
					return temp;
				}
			}
			else
			{
				int unitId = config.UnitID;
				// A unit config must exist for this id, because its fields are read without a null
				// check.
				var unitConfig = UnitConfigCategory.Instance.Get(unitId);
				SortHelper.SetSortValueBits(ref temp,10,20,unitId,false);
				// A hero in wave 0 is ranked by its troop count. Otherwise the rank is 5 for a
				// boss, 3 for an elite and 2 for any other unit.
				if (unitConfig.IsHero && config.Wave == 0)
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, config.Num);
				}
				else if(unitConfig.MonsterType== MonsterType.Boss)
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, 5,false);
				}
				else if(unitConfig.MonsterType== MonsterType.Elite)
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, 3,false);
				}
				else
				{
					SortHelper.SetSortValueBits(ref temp, 30, 10, 2,false);
				}
				return temp;
			}
		}
	}
}
