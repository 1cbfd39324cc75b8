/*
 * Gives per-unit power values and stat additions by quality. GetPower reads a named column from
 * the unit's row. GetAddition and GetMaxAddition take entries from the Hp, Atk and Def arrays at
 * the quality's position in m_PartQualities, either for one attribute or summed over a list of
 * parts.
 */
using System;
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitPowerConfigCategory : ACategory<UnitPowerConfig>
    {
        private List<int> m_PartQualities;

        public static UnitPowerConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The order here sets the array index: Blue selects index 0, Purple index 1, and so on
            // up to Red4 at index 8.
            this.m_PartQualities = new List<int>
            {
                (int) Quality.Blue,
                (int) Quality.Purple,
                (int) Quality.Orange,
                (int) Quality.OrangePlus,
                (int) Quality.Orange2,
                (int) Quality.RedPlus,
                (int) Quality.Red2,
                (int) Quality.Red3,
                (int) Quality.Red4,
            };
        }

        public int GetPower(int unitId, int quality)//预留策划可以调整
        {
            // The quality's enum name is used as the column name, and a unit with no row yields 0.
            return Get(unitId)?.QueryInt(((Quality)quality).ToString()) ?? 0;
        }

        public float GetAddition(int unitId, int quality, UnitAttribute type)
        {
            // Qualities outside the part list add nothing.
            if (!m_PartQualities.Contains(quality))
            {
                return 0;
            }
            var config = Get(unitId);
            if (config != null)
            {
                float[] values = null;
                switch (type)
                {
                    case UnitAttribute.Hp: values = config.Hp; break;
                    case UnitAttribute.Atk: values = config.Atk; break;
                    case UnitAttribute.Def: values = config.Def; break;
                    // Res reads the same array as Def.
                    case UnitAttribute.Res: values = config.Def; break;
                }
                int index = m_PartQualities.IndexOf(quality);
                if (values != null)
                {
                    // An index past the end of the array falls back to the last entry; with 3
                    // values, OrangePlus at position 3 reads index 2.
                    if (index >= values.Length)
                    {
                        index = values.Length - 1;
                    }
                    else if (index < 0)
                    {
                        index = 0;
                    }
                    return values[index];
                }
            }
            // An unknown unit or an attribute outside the four cases returns 0.
            return 0;
        }

        public (Fix64, Fix64, Fix64) GetMaxAddition(List<UnitEns> parts)
        {
            // Null or empty input gives three zeros.
            if (parts == null || parts.Count == 0)
                return ((Fix64)0, (Fix64)0, (Fix64)0);
            Fix64 baseHp = (Fix64)0;
            Fix64 baseAtk = (Fix64)0;
            Fix64 baseDef = (Fix64)0;
            foreach (var part in parts)
            {
                var config = Get(part.UnitId);
                if (config != null)
                {
                    // Each part adds the Hp, Atk and Def entries found at its quality's position
                    // in the part list.
                    int index = m_PartQualities.IndexOf(part.Quality);
                    baseHp += config.Hp[index];
                    baseAtk += config.Atk[index];
                    baseDef += config.Def[index];
                }
            }
            // Each sum is rebuilt from its flt_value before it is returned.
            return ((Fix64)baseHp.flt_value, (Fix64)baseAtk.flt_value, (Fix64)baseDef.flt_value);
        }

        public override Type ConfigType { get { return typeof(UnitPowerConfig); } }
        public override string ConfigFile { get { return "Unit/UnitPowerConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
