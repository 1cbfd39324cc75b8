/*
 * Sweeps a damage segment along the x axis from a start point, moving it one step per frame over
 * LastTime. Each frame it writes the previous and current points as LastMovePos and MovePos in the
 * release data. A battle update callback hands every unit to SkillHelper.MoveUpdateAction, which
 * uses those points, the MoveDamage value and a pooled per-unit dictionary. The callback is
 * unregistered and the dictionary returned to the pool when the sweep ends or the release becomes
 * unavailable.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class LineDamageImpact : AImpactEffect
    {
        public override bool OnlyArray => true;

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);

            var pos = releaseData.Query<Fix3>("Position");
            var attackOffsets = skillData.Other.QueryFix64Array("HitStartOffset", false);
            // HitStartOffset is mirrored on x by the facing (Forward) and added to the release
            // position.
            var hitStartPos = FixHelper.Array2Vector(attackOffsets);
            hitStartPos.x *= skillData.Forward;
            hitStartPos += pos;
            // The sweep covers Area units along x in the facing direction.
            var chgDir = Fix3.right * (skillData.Area * skillData.Forward);
            var skillDamage = releaseData.QueryFix64("SkillDamage");
            var releaseDamage = releaseData.QueryFix64("ReleaseDamage");
            // Damage values are percentages. Example: SkillDamage 120 and ReleaseDamage 50 give
            // MoveDamage 60.
            var newReleaseDamage = skillDamage * releaseDamage / 100;
            releaseData.SetFix64("MoveDamage", newReleaseDamage);
            // Shared with MoveUpdateAction across frames, and returned to the pool after the loop.
            Dictionary<long, Fix64> updateDict = Pools.GetDict<long, Fix64>();

            System.Action<SubUnit> updateAction = (SubUnit target) =>
            {
                SingleComponent<SkillHelper>.Instance.MoveUpdateAction(battleField, releaseID, target, updateDict, Fix64.inverse_1_2);
            };

            var actionId = battleField.IDGenerater.Get();
            battleField.MsgManager.Publish("AddBattleUpdateAction", actionId, updateAction);
            BattleFrameTimerComponent timer = skillData.BattleField.FrameTimer;
            Fix64 passTime = Fix64.zero;
            var lastTime = skillData.Config.LastTime;
            var lastPos = hitStartPos;
            var isStart = true;
            // The first pass keeps passTime 0, so both points equal the start. Later passes add
            // 0.2. With LastTime 1, percent goes 0, 0.2, … up to about 1, or six frames.
            while (passTime < lastTime)
            {
                if (isStart)
                {
                    isStart = false;
                }else{
                    passTime += (Fix64) 0.2f;
                }

                var percent =  Fix64.Clamp01(passTime / lastTime);
                var currentPos = hitStartPos + (chgDir * percent);
                releaseData.Set("LastMovePos", lastPos);
                releaseData.Set("MovePos", currentPos);
                lastPos = currentPos;
                // A failed frame wait or an unavailable release ends the sweep early. Cleanup
                // below still runs, and the method still reports success.
                if (!await timer.WaitAsync(1) || battleField.UnAvailableSkill(releaseID))
                {
                    break;
                }
                    
            }
            battleField.MsgManager.Publish("RemoveBattleUpdateAction", actionId);
            Pools.Release(updateDict);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
