/*
 * Releases the skill when the message named by MsgEvent in the skill data is raised with the id of
 * a unit in the owner's battle camp. When no MsgEvent name is set, nothing is subscribed.
 */
namespace ETHotfix
{
    /// <summary>
    /// 监听消息事件(目前支持队伍成功开始工作)
    /// 队伍被指派，延时cd内发生异常（如队伍死亡）不会进入计时
    /// </summary>
    public class MsgListenerLongTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            string msgEvent = data.Other.QueryString("MsgEvent");
            if (string.IsNullOrEmpty(msgEvent)) return;
            // ExceptSelf ignores the owner, the owner's master, the owner's summons, and units
            // that share the owner's nonzero MasterID.
            bool exceptSelf = data.Other.QueryBoolean("ExceptSelf");
            // For a skill with negative CoolTime, count allows only one release per Init. With
            // CoolTime 0 or more, every matching message releases.
            int count = 1;
            data.Subscribe<long>(msgEvent, (long id) =>
            {
                SubUnit unit = data.BattleField.GetUnit(id);
                if (unit == null)
                {
                    return;
                }
                if (unit.BattleCamp != data.BattleCamp)
                {
                    return; //阵营不一致-1是指技能不生效，走倒计时
                }
                // The null and camp checks run before BaseTrigger.
                if (!BaseTrigger(data)) return;
                if (exceptSelf)
                {
                    if (id == data.UnitIID || id == data.Unit.MasterID)
                    {
                        return;
                    }
                    if (unit.MasterID == data.UnitIID //单位是发送者的召唤物
                    || (unit.MasterID > 0 && unit.MasterID == data.Unit.MasterID)) //单位是发送者召唤物的召唤物
                    {
                        return;
                    }
                }
                if (data.CoolTime < 0 && count <= 0)
                {
                    //循环
                    return;
                }
                if (data.CoolTime < 0)
                {
                    count--;
                }
                data.ReleaseSkill();
            });
        }
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
