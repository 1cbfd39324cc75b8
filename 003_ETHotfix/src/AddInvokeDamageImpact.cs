/*
 * Adjusts the release damage by invoke count: both entry points call ExecuteEx, which on the first
 * invoke records ReleaseDamage as AccumulateDamage, and on later invokes adds the configured
 * CheckDamge to ReleaseDamage and adds the old damage plus that increment to AccumulateDamage.
 */
namespace ETHotfix
{
    public class AddInvokeDamageImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            // The result of ExecuteEx is not used, so this path reports true even when the skill
            // is unavailable.
            ExecuteEx(battleField, releaseID, null);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            ExecuteEx(battleField, releaseID, target);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
        public bool ExecuteEx(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            var releaseData = battleField.SkillRelease.Get(releaseID);
            Fix64 damage = releaseData.QueryFix64("ReleaseDamage");
            int invokeCount = releaseData.QueryInt("InvokeIndex", 0);
            // InvokeIndex is the counter raised by AddInvokCountImpact; at 0 or 2 and above, the
            // else branch runs. Example: with ReleaseDamage 100 and CheckDamge 20 on invoke 2,
            // ReleaseDamage becomes 120 and AccumulateDamage grows by 120.
            if (invokeCount == 1)
            {
                releaseData.SetFix64("AccumulateDamage", damage); //把初始伤害保存
            }
            else
            {
                SkillData skillData = releaseData.Query<SkillData>("SkillData");
                Fix64 checkDamage = skillData.Config.CheckDamge;
                if (checkDamage > Fix64.zero) //追加伤害
                {
                    releaseData.AddFix64("ReleaseDamage", checkDamage);
                    releaseData.AddFix64("AccumulateDamage", damage + checkDamage);
                }
            }
            return true;
        }
    }
}
