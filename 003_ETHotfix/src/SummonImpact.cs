/*
 * Spawns a skill's summons and makes them the release's new targets. ExecuteArray returns early
 * when SummonNum is zero and caps the count by SummonUpper. For each summon it picks a row, loads
 * the unit, records it in SummonUnit and a fresh list, fires summon-triggered skills and adds its
 * MaxHp to "UpdateHp" when that key exists. It then waits one timer unit, and at the end the list
 * replaces "SkillTargets".
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	public class SummonImpact : AImpactEffect
	{
		public override bool ResetTargets => true;

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 endPos = releaseData.Query<Fix3>("Position");
			bool inSelf = releaseData.QueryBoolean("InSelf");

			if (skillData.SummonNum == 0)
			{
				skillData.AfterRelease(releaseID);
				return true;
			}
			if (skillData.Config.HitBackDist != Fix64.zero)
			{
				endPos += skillData.Forward * skillData.Config.HitBackDist * Fix3.right;
				inSelf = false;
			}
			if (skillData.SummonUnit == null) skillData.SummonUnit = LongArray.Create(skillData.SummonNum);
			if (skillData.InSummonUnit == null) skillData.InSummonUnit = LongArray.Create(skillData.SummonNum);
			skillData.RefreshSummon();
			int realSummon = skillData.SummonNum;
			// Example: SummonNum 3, SummonUpper 4 and 2 existing summons allow min(3, 2) = 2. A
			// result of zero or less spawns nothing.
			if (skillData.Config.SummonUpper > 0) realSummon = Mathf.Min(realSummon, skillData.Config.SummonUpper - skillData.SummonUnit.Length);//不能超过上限

			//召唤召唤师技能
			bool exsitSkill = skillData.SkillComponent.ExistTriggerSkill(RefTriggerType.SummonSkill, releaseID);

			LongArray list = LongArray.Create(realSummon);
			for (int i = 0; i < realSummon; i++)
			{
				if (battleField.UnAvailableSkill(releaseID)) break;

				int unitid = skillData.SummonId;
				UnitConfig posUnitConfig = UnitConfigCategory.Instance.Get(unitid);
				if (posUnitConfig != null)
				{
					int loc = -1;
					if (skillData.Config.SummonRows.Length > i)
						loc = skillData.Config.SummonRows[i];
					else
					{
						// Without a configured row, self or relative summons spread over the map's
						// rows: maxRow 6 and 3 summons give span 2 and rows 1, 3, 5. A single
						// summon takes a random row.
						if (inSelf || skillData.IsRelative)
						{
							int maxRow = SingleComponent<MapComponent>.Instance.GetMaxRow(posUnitConfig.UnitSite);
							if (skillData.SummonNum == 1)
								loc = skillData.Unit.Random.Next(maxRow);
							else
							{
								int span = maxRow / realSummon;
								loc = (i + 1) * span - 1;
							}
						}
					}
					SubUnit summon = null;
					if (skillData.IsRelative)
					{
						if (inSelf)
						{
							SkillData parentSkill = skillData.GetParent<SkillData>();
							if (parentSkill != null && parentSkill.Config.SkillType != SkillType.Summon)
								summon = SingleComponent<SkillHelper>.Instance.LoadSummonEx(skillData, unitid, endPos + skillData.MagicPos, releaseID);
						}
					}
					else if (!inSelf)
					{
						// Positioned summons without a row use a fixed count of 8 rows for site 2
						// and 10 otherwise: 10 rows and 2 summons give span 5 and rows 4 and 9.
						if (loc < 0 && skillData.SummonNum > 1)
						{
							int span = (posUnitConfig.UnitSite == 2 ? 8 : 10) / realSummon;
							loc = (i + 1) * span - 1;
						}
						if (loc >= 0) endPos.y = SingleComponent<MapComponent>.Instance.GetLoadY(loc, posUnitConfig.UnitSite != 2, skillData.BattleField);
						summon = SingleComponent<SkillHelper>.Instance.LoadSummonEx(skillData, unitid, endPos, releaseID);
					}
					// Any path that yields no unit falls back to loading by row. This includes a
					// relative summon whose parent is missing or is itself a Summon skill.
					if (summon == null) summon = SingleComponent<SkillHelper>.Instance.LoadSummon(skillData, unitid, loc, releaseID);
					skillData.SummonUnit.Add(summon.Id);
					list.Add(summon.Id);

					//召唤物召唤召唤师技能
					if (exsitSkill) skillData.SkillComponent.OnTriggerSkill(RefTriggerType.SummonSkill, releaseID, summon);
					if (releaseData.ContainsKey("UpdateHp")) releaseData.AddLong("UpdateHp", summon.MaxHp);

					await skillData.BattleField.FrameTimer.WaitAsync(1);
					if (battleField.UnAvailableSkill(releaseID)) break;
				}
			}
			LongArray oldTarget = releaseData.Query<LongArray>("SkillTargets");
			oldTarget?.Dispose();
			releaseData.Set("SkillTargets", list);
			return true;
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
