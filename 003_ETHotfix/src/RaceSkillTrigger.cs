/*
 * Releases the skill when another unit of the same battle camp announces a race skill of the
 * owner's race. Init stores the SkillData in a field and subscribes OnRaceSkill to that race's
 * message. Races not listed in the switch subscribe to nothing. GetObj returns a new instance on
 * each call, and each instance holds the state of one skill.
 */
namespace ETHotfix
{
    /// <summary>
    /// 种族技能触发
    /// </summary>
    public class RaceSkillTrigger : ATrigger
    {
        public override bool IsInstant => false;
        /// <summary>
        /// Set by Init and read by OnRaceSkill.
        /// </summary>
        private SkillData m_SkillData;
        public override ATrigger GetObj()
        {
            return new RaceSkillTrigger();
        }

        public override void Init(SkillData data)
        {
            m_SkillData = data;
            switch (data.Unit.RefData.UnitRace)
            {
                case UnitRace.Demigod:
                    data.Subscribe<long>(MsgEvent.ReleaseDemigodSkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.Human:
                    data.Subscribe<long>(MsgEvent.ReleaseHumanSkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.Demon:
                    data.Subscribe<long>(MsgEvent.ReleaseDemonSkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.Elf:
                    data.Subscribe<long>(MsgEvent.ReleaseElfSkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.Darkin:
                    data.Subscribe<long>(MsgEvent.ReleaseDarkinSkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.Machinery:
                    data.Subscribe<long>(MsgEvent.ReleaseMachinerySkill.EventName(), OnRaceSkill);
                    break;
                case UnitRace.OtherWorld:
                    data.Subscribe<long>(MsgEvent.ReleaseOtherWorldSkill.EventName(), OnRaceSkill);
                    break;
            }
        }
        /// <summary>
        /// Filters in order: an unknown id, another battle camp, the owner or its master, a summon
        /// of the owner, and a unit sharing the owner's nonzero MasterID. Anything that passes all
        /// of these releases the skill.
        /// </summary>
        private void OnRaceSkill(long unitId)
        {
            SubUnit unit = m_SkillData.BattleField.GetUnit(unitId);
            if (unit == null)
            {
                return;
            }
            if (unit.BattleCamp != m_SkillData.BattleCamp)
            {
                return; //阵营不一致，走倒计时
            }
            if (unitId == m_SkillData.UnitIID || unitId == m_SkillData.Unit.MasterID)
            {
                return;
            }
            if (unit.MasterID == m_SkillData.UnitIID //单位是发送者的召唤物
            || (unit.MasterID > 0 && unit.MasterID == m_SkillData.Unit.MasterID)) //单位是发送者召唤物的召唤物
            {
                return;
            }
            m_SkillData.ReleaseSkill();
        }

        /// <summary>
        /// Always false: release only comes from the race-skill message.
        /// </summary>
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
