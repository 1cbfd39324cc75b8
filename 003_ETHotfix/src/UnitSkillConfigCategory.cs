/*
 * Looks up unit skill configuration by id, with or without a level, and sorts skills into numeric
 * kinds. GetSkill first asks the loaded table. When the table has no row and a BehaviourComponent
 * exists, it builds a string key with GetSkillKey and asks that component to export the config.
 * GetSkillKey caches each key it computes in m_Id2String, under a lock. GetSkillKind builds on
 * GetSkill to map a config to a kind number, falling back to 50.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int)OptionType.DATA_NOTE | (int)OptionType.CAN_BONUS)]
    public class UnitSkillConfigCategory : ETModel.ACategory<UnitSkillConfig>
    {
        private Dictionary<int, string> m_Id2String;

        public static UnitSkillConfigCategory Instance;
        public override int Initialize()
        {
            // The key cache is created before base initialization runs.
            m_Id2String = new Dictionary<int, string>();
            return base.Initialize();
        }

        public UnitSkillConfig Create(DData data)
        {
            var d = new UnitSkillConfig();
            d.Import(data);
            return d;
        }

        public string GetSkillKey(int skillId)
        {
            // The lock makes the check and the add on the shared cache one step, so concurrent
            // callers get a single key per id.
            lock (m_Id2String)
            {
                if (!m_Id2String.ContainsKey(skillId))
                {
                    string key;
                    // Ids in this range are keyed by their last two digits: 1100203 gives
                    // "3_1100203". When the last two digits are 90 or more, as in 1100295, the key
                    // is "HolyItem_1100295".
                    if (skillId >= 1100000 && skillId < 1900100)    // 英雄战术技能，或战术学习道具
                    {
                        if (skillId % 100 >= 90)
                        {
                            key = $"HolyItem_{skillId}";    //覆盖其他道具
                        }
                        else
                        {
                            key = $"{skillId % 100}_{skillId}";    //年:第几年_当年技能id    
                        }
                    }
                    else if (skillId >= 11000000 && skillId < 19001000) // 英雄建造技能
                    {
                        // Takes the tens and hundreds digits: 11000230 / 10 = 1100023, and 1100023
                        // % 100 = 23, giving "23_11000230".
                        key = $"{(skillId / 10) % 100}_{skillId}"; // 年万:11第几年_当年技能id ; 年千:90第几年_结果技能id 
                    }
                    
                    else  // 攻防技能
                    {
                        // Every other id uses the plain number as its key.
                        key = skillId.ToString();
                    }                    
                    m_Id2String[skillId] = key;
                }
                return m_Id2String[skillId];
            }
        }

        public UnitSkillConfig GetSkill(int skillId, int level)
        {
            // SkillHelper.GetSkillId combines the id and the level into the id used for the
            // lookup.
            skillId = SkillHelper.GetSkillId(skillId, level);
            return GetSkill(skillId);
        }

        public UnitSkillConfig GetAwakenSkill(int skillId)
        {
            // Same as GetSkill with the level fixed at 4.
            skillId = SkillHelper.GetSkillId(skillId, 4);
            return GetSkill(skillId);
        }

        public UnitSkillConfig GetSkill(int skillId)
        {
            UnitSkillConfig config = (UnitSkillConfig)Get(skillId);
            // Exports from BehaviourComponent only when the table has no row. Without that
            // component, the result stays null.
            if (config == null && BehaviourComponent.Instance != null)
            {
                string key = GetSkillKey(skillId);
                config = BehaviourComponent.Instance.ExportSkillConfig(key, false);
            }
            return config;
        }

        public int GetSkillKind(int skillId)
        {
            // A missing config and any MainID below 100101 both end at the fallback kind 50.
            var config = GetSkill(skillId);
            if (config != null)//必须设计师亲自管理该技能静态表内容
            {
                // A normal attack, marked by its release type or by the NormalAtk flag in Other,
                // takes priority over every MainID rule.
                if (config.SkillReleaseType == SkillReleaseType.NormalAtk || config.Other.QueryBoolean("NormalAtk", false))  // 警卫、机甲平A
                    return 52;
                else if (config.SkillReleaseType == SkillReleaseType.ShapeSkill) // 奔袭技能
                    return 1;
                else
                {
                    int mainId = config.MainID;
                    // The MainID checks are lower bounds tested from the highest down, so their
                    // order decides the result. For example, 102500 fails the 103001 test and
                    // returns 2.
                    if (mainId >= 1100000)//新的机甲技能-战术
                    {
                        // 1100201 has last two digits 1 and gives 8, 1100203 gives 9, and a last
                        // two of 5 or more, as in 1100205, gives 0.
                        int lastTwo = mainId % 100;
                        if (lastTwo == 1)   //炮台线上技，有属性变化
                        {
                            return 8;
                        }
                        else if (lastTwo < 5)   // 机甲单兵技能
                        {
                            return 9;
                        }
                        return 0;//装甲    
                    }

                    else if (mainId >= 103001)              //机甲被动(在前)
                        return 4;
                    else if (mainId >= 102001)              //炮台被动
                        return 2;
                    else if (mainId >= 101101)              //军团主动
                        return 5;
                    else if (mainId >= 100501)              //机甲被动(在后)
                        return 7;
                    else if (mainId >= 100301)              //英雄主动
                        return 6;
                    else if (mainId >= 100101)              //英雄被动
                        return 3;
                }
            }
            return 50;
        }

        public override System.Type ConfigType { get { return typeof(UnitSkillConfig); } }
        public override string ConfigFile { get { return "Unit/UnitSkillConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
