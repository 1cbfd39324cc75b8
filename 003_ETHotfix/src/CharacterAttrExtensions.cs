/*
 * Builds one text block that lists a unit's main combat attributes under Chinese labels, headed by
 * the unit's name, and writes it as a single error-level log entry. PrintValue wraps each entry in
 * parentheses and leaves out values equal to the default, so zero stats do not appear.
 */
using System.Linq;
using System.Text;
using ETModel;

namespace ETHotfix
{
    public static class CharacterAttrExtensions
    {
        public static void Print(this CharacterAttr unit, int unitId, long unitIID)
        {
            StringBuilder sb = new StringBuilder();
            // The header takes the unit's name from unitId, not from the attribute object.
            sb.AppendLine($"===={SingleComponent<UnitHelper>.Instance.GetName(unitId)}====");
            PrintValue(sb, "生命", unit.Get("Hp"));
            PrintValue(sb, "物理攻击", unit.Get("Atn"));
            PrintValue(sb, "魔法攻击", unit.Get("Int"));
            PrintValue(sb, "物理防御", unit.Get("Def"));
            PrintValue(sb, "魔法防御", unit.Get("Res"));
            PrintValue(sb, "命中值", unit.Get("HitValue"));
            PrintValue(sb, "命中率", unit.Get("Hit"));
            PrintValue(sb, "闪避值", unit.Get("DodgeValue"));
            PrintValue(sb, "闪避率", unit.Get("Dodge"));
            PrintValue(sb, "攻速", unit.Get("AtkSpeed"));
            PrintValue(sb, "物理伤害减免", unit.Get("AtnReduce"));
            PrintValue(sb, "魔法伤害减免", unit.Get("IntReduce"));
            PrintValue(sb, "暴击", unit.Get("Crit"));
            PrintValue(sb, "免爆", unit.Get("CritResist"));
            PrintValue(sb, "暴击伤害", unit.Get("CritDamage"));
            PrintValue(sb, "伤害加成", unit.Get("Damage"));
            PrintValue(sb, "对空中找时伤害加成", unit.Get("ToAirDamage"));
            PrintValue(sb, "对地面单位伤害加成", unit.Get("ToLandDamage"));
            PrintValue(sb, "对BOSS单位伤害加成", unit.Get("BossDamage"));
            PrintValue(sb, "竞技场伤害加成", unit.Get("LadderDamage"));
            PrintValue(sb, "治疗效果", unit.Get("Cure"));
            PrintValue(sb, "护盾效果", unit.Get("ShieldPercent"));
            PrintValue(sb, "穿物防\u0378", unit.Get("DefThrough"));
            PrintValue(sb, "穿魔防\u0378", unit.Get("ResThrough"));

            Log.Error(sb.ToString());
            sb.Clear();
        }

        static void PrintValue(StringBuilder sb, string tip, Fix64 value, bool isPercent = false, Fix64 defaultValue = default)
        {
            // Values equal to defaultValue, which is zero unless given, are left out. For example,
            // Crit 0 is omitted, while Crit 15 appends (暴击:15).
            if (value == defaultValue)
            {
                return;
            }

            // Fix64.maximum prints the label alone, without a number.
            if (value == Fix64.maximum)
            {
                sb.Append($"({tip})");
            }
            else
            {
                sb.Append($"({tip}:{value})");
            }

            // When isPercent is set, the percent sign is appended after the closing parenthesis.
            if (isPercent)
            {
                sb.Append("%");
            }
        }
    }
}
