using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// One feature of a skill node: a value written to an attribute (FinalKey), an ability
    /// (SelectAbility) or a custom damage rule, either fixed or taken as a percent of a source
    /// (FromType: -1 a custom battle value, -2 the key's own battle value, 1001 per skill, otherwise
    /// a UnitAttribute). Array features hold (subId, value) pairs in Values.
    /// </summary>
    [Serializable]
    public class FeatureData
    {
        public string FinalKey;
        public int SubId;
        public float Value;
        public bool IsArray;
        public List<float> Values = new List<float>();
        public bool GetIsPercent;
        public int FromType;
        public float PercentValue;
        public string CustomFeature;
        public float Upper;
        public float Limit;
        public int SelectAbility;
        public bool GetCustomDamageType;
        public int CustomDamageMainType;
        public int CustomDamageType;
        public int SelectTarget;
        public string CustomComposeKey;
    }
}
