/*
 * Revives a dead target for a skill release. Execute skips living units and units that cannot be
 * revived, then computes the revive HP and position and marks the unit as reviving. It can wait
 * the skill's LastTime, then re-initializes the unit, restores HP and records it, and after 200
 * more timer units rebuilds it through UnitFactory. Each wait is followed by an InBattle check, so
 * a battle that ends mid-revive stops the rest.
 */
using ETModel;

namespace ETHotfix
{
	public class ReliveImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			if (target == null || !target.IsDie || target.UnitData == null) return true;
			if (target.UnitData.CantRelive || target.BuffComponent?.UnableRelive == true) return true;
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64 magicTime = skillData.LastTime;
			// A zero or negative revive HP counts as a configuration error and fails the impact.
			int liveHp = GetLiveHp(skillData);
			if (liveHp <= 0)
			{
				Log.Error("复活的血量为0，请检查");
				return false;
			}
			Fix3 position = GetLivePos(releaseData, target);
			target.BattleData.SetOther("RelivePos", position);
			target.InRelive = true;
			//延迟复活
			if (magicTime > 0)
			{
				await skillData.BattleField.FrameTimer.WaitAsync(magicTime.MicroSec());
				if (!skillData.BattleField.InBattle) return false;
			}

			battleField.MsgManager.Publish("UnitAliveState", target.Id, true);
			target.Init(target.UnitData, position, true); //重置参数，清楚以前的Modifier由于,ClearForDead会移除加载到default层的模型，造成无显示的bug.
			target.BattleField.BattleUnit?.RefreshDieUnits();
			target.LifeComponent?.FixHp(liveHp, true, false, false);
			target.DamageCount(skillData.Unit, liveHp, 2, skillData.GetSkillKind());

			await target.BattleField.FrameTimer.WaitAsync(200);
			if (!skillData.BattleField.InBattle) return false;

			UnitFactory.Create<SubUnit>(target, target.UnitType); //重新生成Modifiers

			await ETTask.CompletedTask;
			return true;
		}

		private int GetLiveHp(SkillData skillData)
		{
			int maxHp = skillData.Unit.MaxHp;
			// OtherValue is a percentage of the caster's MaxHp, not the target's: OtherValue 50
			// with MaxHp 2000 gives 1000, and zero or less keeps the full MaxHp.
			if (skillData.OtherValue > Fix64.zero) maxHp = (skillData.OtherValue / Fix64.hundred * maxHp).int_value;
			return maxHp;
		}

		private Fix3 GetLivePos(DData releaseData, SubUnit target)
		{
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 pos = releaseData.Query<Fix3>("Position");
			bool use_my_pos = true;
			// A non-zero HitBackDist offsets the release position along the skill's facing and
			// turns off the fallback to the target's own position.
			if (skillData.Config.HitBackDist != Fix64.zero)
			{
				pos += skillData.Forward * skillData.Config.HitBackDist * Fix3.right;
				use_my_pos = false;
			}
			if (skillData.Config.SummonRows.Length > 0)
			{
				// Units whose Site is 2 use the air counter and all others use the land counter.
				// Each revive advances its counter, so successive revives read successive
				// SummonRows entries, and an index past the end leaves row 0.
				bool isLand = target.UnitData.Site != 2;
				int row = 0;
				if (isLand)
				{
					int index = releaseData.QueryInt("LandUnitIndex", 0);
					if (skillData.Config.SummonRows.Length > index)
					{
						row = skillData.Config.SummonRows[index];
					}
					releaseData.AddInt("LandUnitIndex", 1);
				}
				else
				{
					// Air indices start after SkillCount entries: with SkillCount 2 the first air
					// revive reads SummonRows[2].
					int index = skillData.SkillCount + releaseData.QueryInt("AirUnitIndex", 0);
					if (skillData.Config.SummonRows.Length > index)
					{
						row = skillData.Config.SummonRows[index];
					}
					releaseData.AddInt("AirUnitIndex", 1);
				}
				pos.y = SingleComponent<MapComponent>.Instance.GetLoadY(row, isLand, skillData.BattleField);
				use_my_pos = false;
			}

			if (use_my_pos) pos = target.Position; //如果指定了召唤的格子，那么会在召唤的格子复活
			return pos;
		}
	}
}
