/*
 * Polled condition that passes when the opposing side's count from GetAllNum reaches TriggerValue.
 * A TriggerValue of 0 is treated as 1.
 */
namespace ETHotfix
{
    /// <summary>
    /// 存在一定数量的地方单位
    /// </summary>
    public class ExistEnemyTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            // Manual casts of handle-type skills pass without counting.
            if (data.Config.IsHandle && !isAuto) return true;
            int limitNum = data.Config.TriggerValue.int_value;
            if (limitNum == 0) limitNum = 1;
            return data.BattleField.BattleInfo.GetAllNum(!data.Unit.IsEnemy) >= limitNum;
        }
    }

}
