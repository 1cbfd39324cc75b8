/*
 * Passes the common trigger checks only when the skill's own unit has Site 2.
 */
namespace ETHotfix
{
    /// <summary>
    /// 单位位置为2时触发
    /// </summary>
    public class AirSiteTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            return data.Unit.UnitData.Site == 2;
        }
    }
}
