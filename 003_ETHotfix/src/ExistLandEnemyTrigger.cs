/*
 * Polled condition that passes when the owner has a castle from GetCastle(false), or when battle
 * info finds a nearby land unit for its side.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 存在地面敌方目标触发
    /// </summary>
    public class ExistLandEnemyTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            // Manual casts of handle-type skills pass without checking.
            if (data.Config.IsHandle && !isAuto) return true;

            bool isEnemy = data.Unit.IsEnemy;
            var castle = data.Unit.GetCastle(false);//主城不能被阻挡
            if (castle != null)
            {
                return true;
            }
            var unit = data.BattleField.BattleInfo.GetNearLandUnit(isEnemy);
            return unit != null;
        }



    }
}
