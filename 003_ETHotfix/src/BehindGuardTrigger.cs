/*
 * Handles a back-row guard skill whose buff depends on whether a living ally stands in front on
 * the same floor. Check looks for a living unit on the owner's floor with a lower slot. Polling
 * passes only while such a unit exists. When another unit on that floor dies and no living unit
 * remains in front, the area buff is applied to the owner.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 后方守卫触发器
    /// </summary>
    public class BehindGuardTrigger: ATrigger
    {
        public override void Init(SkillData data)
        {
            // Skills without AreaBuff subscribe to nothing.
            if (!data.Config.AreaBuff)
            {
                return;
            }
            data.Subscribe<long>("UnitDie", id =>
            {
                if (!BaseTrigger(data)) return;
                var unit = data.BattleField.GetUnit(id);
                // Only the deaths of other units on the owner's battlefield and floor count.
                if (unit != null && unit.BattleField == data.BattleField && unit != data.Unit && unit.UnitData.Floor == data.Unit.UnitData.Floor)
                {
                    if (!Check(data))
                    {
                        SingleComponent<SkillHelper>.Instance.AddBuff(data, data.Unit, true);
                    }
                }
            });
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            if (!Check(data)) return false;
            return true;
        }

        //是否有可触发的单位(存活的单位超过1，概率机制支持)
        private bool Check(SkillData data)
        {
            if (!data.UnitAvailable) return false;
            var teamData = data.Unit.TeamData;//队伍
            var floorIndex = data.Unit.UnitData.Floor;//当前单位楼层
            var slot = data.Unit.UnitData.Slot;//当前单位所在位置
            var units = teamData.GetFloorUnits(floorIndex);//获取楼层单位
            // The list includes the owner, so a floor with a single unit never passes.
            if (units != null && units.Count > 1)//本身就是一个，检查不过。防止自毁
            {
                for (int i = 0; i < units.Count; i++)
                {
                    var unit = data.BattleField.GetUnit(units[i]);
                    // ReSharper disable once MergeIntoPattern
                    if (unit != null && !unit.IsDie)//前方还有存活单位
                    {
                        // ReSharper disable once MergeIntoPattern
                        if(unit.UnitData.Slot < slot) //前方还有存活单位
                        {
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }
    }
}
