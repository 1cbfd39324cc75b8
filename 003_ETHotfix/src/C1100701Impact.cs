/*
 * Puts a mark buff on the target and counts hits reported for it through RefresThunderousMark
 * messages. It polls once per frame until the skill's duration runs out, the SummonNum hit cap is
 * reached, a break message arrives or the target dies. Afterwards it gives the caster
 * DesignationCatch and adds SummonTime per counted hit to the release damage. On reaching the cap
 * it also moves the skill's cooldown forward.
 */
using ETModel;

namespace ETHotfix
{
	//c1100701 受到[3]技能伤害后，会挂上一个天降正义的标记
	public class C1100701Impact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || target.IsDie)
			{
				return true;
			}
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			var originalPos = releaseData.Query<Fix3>(Attr.Position);
			long targetId = target.Id;
			if(target.BuffComponent.ExistBuff(BuffType.ThunderousMark)) //如果自己已经挂了天降正义，则刷新一下旧的buff
			{
				// This publish happens before this call subscribes, so only an earlier running
				// instance's handler for this target receives it; passing true makes that handler
				// set its break flag and stop waiting.
				battleField.MsgManager.Publish(BattleMsgId.RefresThunderousMark,targetId, true);   
			}
			SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID);//按一定规则绑定到单位身上 只有最新被绑定单位存储真实效果Buff , 旧单位存储相关交互Buff
			int hitCount = 0;
			int maxCount = skillData.Config.SummonNum;
			bool breakFlag = false;
			// The subscription is keyed by releaseID and removed both on cancellation and at the
			// end. The handler ignores other targets and stops counting after a break or once the
			// cap is reached.
			target.SubscribeOnce<long,bool>(BattleMsgId.RefresThunderousMark, (id,isBreak)=>
			{
				if(targetId != id || breakFlag || hitCount >= maxCount)return;
				if (isBreak)
				{
					breakFlag = isBreak;
				}
				else
				{
					hitCount++;
				}
			},releaseID);
			Fix64 passTime = Fix64.zero;
			Fix64 lastTime = skillData.LastTime;
			while (passTime < lastTime)
			{
				// Time advances 0.2 per one-frame wait; with LastTime 3 the loop runs at most 15
				// times.
				passTime += 0.2f;
				await skillData.BattleField.FrameTimer.WaitAsync(1);
				if (battleField.UnAvailableSkill(releaseID))
				{
					target.UnsubscribeOnce(releaseID);
					return false;
				}
				if (hitCount >= maxCount || breakFlag || target.IsDie)
				{
					break;
				}
			}
			skillData.Unit.UnitData.Ability.AddAbility(AbilityTag.DesignationCatch);
			releaseData.SetBoolean(Attr.DisplayFlag, true);
			if (hitCount > 0)
			{
				releaseData.AddFix64(Attr.ReleaseDamage, skillData.Config.SummonTime*hitCount);
				if (hitCount >= maxCount)
				{
					// Example: CoolTime 10 and OtherValue 30 give PassTime + 3.
					var resetTime = skillData.PassTime + skillData.CoolTime / Fix64.hundred * skillData.OtherValue;
					skillData.ResetTime(resetTime);
				}
			}
			target.UnsubscribeOnce(releaseID);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
