/*
 * Editor-facing data for one buff entry, serialized inside a SingleBuffDataList and able to hold
 * nested entries through Child. Most fields carry Conditional, Popup or ChangeTrigger attributes
 * whose strings name members of this class, so those members must keep their names. The Exist
 * members decide which fields show, mostly from BuffId, and the change handlers keep BuffId, Value
 * and CustomTypeValue in step with the selections made. GetAllModels and GetSkins walk the entry
 * and its children to list effect, bullet and skin resource names, reading extra settings parsed
 * from the CustomOther text with DData.
 */
using System;
using System.Collections.Generic;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    //单个Buff的信息
    [Serializable]
    public class SingleBuffData
    {
        /// <summary>
        /// OnInit always returns true, so Id is shown whenever this condition is evaluated;
        /// evaluating it also calls OnIdChange, whose body is empty.
        /// </summary>
        [Conditional("OnInit", BoolTest.ShowIfTrue)]
        [CustomLabel("唯一ID")]
        public long        Id;
        [ChangeTrigger("OnIdChange")]
        public int        BuffId;                        //Buff的ID
        /// <summary>
        /// Picking a different type copies its value into BuffId through OnTypeSelected, and BuffId
        /// is what most conditions below test.
        /// </summary>
        [Popup("GetBuffSelectTypes", true)]
        [ChangeTrigger("OnTypeSelected")]
        [CustomLabel("可选类型")]
        public int        SelectType;                    //可选类型
        [Popup("GetMethodTriggerTypes", true)]
        [CustomLabel("触发类型")]
        public int        TriggerType;                    //触发类型
        /// <summary>
        /// A new attribute choice is written into Value by OnUnitAttrTypeSelected, overwriting any
        /// number typed there.
        /// </summary>
        [Popup("GetUnitAttrTypes", true)]
        [ChangeTrigger("OnUnitAttrTypeSelected")]
        [CustomLabel("单位属性值")]
        public int        UnitAttrType;                    //作用属性值类型
        [EnumButtons]
        [CustomLabel("选项")]
        public MultiBuffFlags Flags;                    //附加数据信息(根据具体增益而定)
        [Conditional("ExistInteval", BoolTest.ShowIfTrue)]
        [CustomLabel("触发间隔")]
        public float        Inteval;                    //触发间隔(秒)
        public bool ExistInteval { get; set; } = true;
        [Conditional("ExistValue", BoolTest.ShowIfTrue)]
        [CustomLabel("数值")]
        public float        Value;                        //数值(如伤害、治疗、持续时间等)
        /// <summary>
        /// This and the other private Exist flags default to true and nothing in this class changes
        /// them, so their fields are always shown.
        /// </summary>
        private bool ExistValue { get; set; } = true;
        /// <summary>
        /// ValuePercent appears only when Value is 99000 or more and BuffId is not 96. For example,
        /// Value 99500 with BuffId 10 shows it, and the same Value with BuffId 96 hides it.
        /// </summary>
        [Conditional("ExistValueAttr", BoolTest.ShowIfTrue)]
        [CustomLabel("值比例")]
        public float        ValuePercent;                 //根据目标属性比例变化
        [Conditional("ExistProp", BoolTest.ShowIfTrue)]
        [CustomLabel("概率")]
        public float        Prop;                        //概率
        private bool ExistProp { get; set; } = true;
        [Conditional("ExistArea", BoolTest.ShowIfTrue)]
        [CustomLabel("范围")]
        public float        Area;                        //范围(如半径、距离)
        private bool ExistArea { get; set; } = true;
        [Conditional("ExistDamagePercent", BoolTest.ShowIfTrue)]
        [CustomLabel("伤害比例")]
        public float        DamagePercent;                //根据伤害比例变化
        private bool ExistDamagePercent { get; set; } = true;
        [Conditional("ExistLastTime", BoolTest.ShowIfTrue)]
        [CustomLabel("持续时间")]
        public float        LastTime;                    //持续时间
        private bool ExistLastTime { get; set; } = true;
        [Conditional("ExistOnceCount", BoolTest.ShowIfTrue)]
        [CustomLabel("单次层数")]
        public int            OnceCount;                    //单次层数
        private bool ExistOnceCount { get; set; } = true;
        [Conditional("ExistMaxCount", BoolTest.ShowIfTrue)]
        [CustomLabel("最大层数")]
        public int            MaxCount;                    //最大层数
        private bool ExistMaxCount { get; set; } = true;
        [Conditional("ExistEffect", BoolTest.ShowIfTrue)]
        [CustomLabel("特效")]
        public string        Effect;                        //效果
        private bool ExistEffect { get; set; } = true;
        /// <summary>
        /// Placement and offset are offered only once an effect name is entered (ExistExtEffect).
        /// </summary>
        [Conditional("ExistExtEffect", BoolTest.ShowIfTrue)]
        [Popup("GetEffectPlaces", true)]
        [CustomLabel("特效位置")]
        public int            EffectPlace;
        [Conditional("ExistExtEffect", BoolTest.ShowIfTrue)]
        [SerializeReference]
        [SharedValueReference("特效位置偏移")]
        public SharedFix3 EffectOffset = new SharedFix3();
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "子增益 (最多一个)")]
        public SingleBuffDataList Child;                              //子增益
        [Conditional("ExistCheckLine", BoolTest.ShowIfTrue)]
        [CustomLabel("界限值")]
        public float CheckLine;                //面对伤害(如背刺直线)
        public bool ExistCheckLine { get; set; } = true;
        /// <summary>
        /// The two damage-deepening fields show only for BuffId 120 through 123 (ExistDamage).
        /// </summary>
        [Conditional("ExistDamage", BoolTest.ShowIfTrue)]
        [CustomLabel("伤害加深血量")]
        public float        DeepDamage;                    //伤害加深血量(如背刺血量)
        [Conditional("ExistDamage", BoolTest.ShowIfTrue)]
        [CustomLabel("伤害加深值")]
        public float        DeepDamageValue;            //伤害加深值(如背刺阶段)
        [Conditional("ExistDamageLimit", BoolTest.ShowIfTrue)]
        [CustomLabel("伤害上限")]
        public float        DamageLimit;
        public bool ExistDamageLimit { get; set; } = true;
        /// <summary>
        /// Shown only for BuffId -99; changing it re-derives CustomTypeValue.
        /// </summary>
        [Conditional("ExistCustomType", BoolTest.ShowIfTrue)]
        [ChangeTrigger("OnCustomTypeSelected")]
        [CustomLabel("自定义Buff类型")]
        public string        CustomType;                    //自定义Buff类型
        /// <summary>
        /// ExistCustomTypeValue is constant false, so this value is never shown and is assigned
        /// only by OnCustomTypeSelected.
        /// </summary>
        [Conditional("ExistCustomTypeValue", BoolTest.ShowIfTrue)]
        public int            CustomTypeValue;            //自定义Buff类型数值(也就是对应的枚举)
        /// <summary>
        /// Both method fields show only for BuffId 420 or 421.
        /// </summary>
        [Conditional("ExistCustomMethod", BoolTest.ShowIfTrue)]
        [CustomLabel("自定义Buff检查类型")]
        public string        CustomCheckMethod;            //自定义Buff类型检查函数
        [Conditional("ExistCustomMethod", BoolTest.ShowIfTrue)]
        [CustomLabel("自定义Buff类型")]
        public string        CustomMethod;                //自定义Buff类型执行函数
        /// <summary>
        /// ExisCustomOther and ExistCustomTarget are settable properties that start false, so these
        /// fields stay hidden unless something sets them.
        /// </summary>
        [Conditional("ExisCustomOther", BoolTest.ShowIfTrue)]
        [CustomLabel("其它参数")]
        public string        CustomOther;                    //自定义参数
        [Conditional("ExistCustomTarget", BoolTest.ShowIfTrue)]
        [Popup(new int[] { 0, 1, 2, 3, 4, 6, 7, 8 },
        new string[] { "默认", "自己", "目标", "来源单位", "召唤者", "召唤物（伤害比例为技能ID，不填为主技能）", "触发单位", "来源的召唤者" })]
        [CustomLabel("针对目标")]
        public int CustomTarget;    //针对目标

        /// <summary>
        /// Skill position and lock target show only for BuffId 96, the same id that hides
        /// ValuePercent.
        /// </summary>
        [Conditional("ExistCustomSkillTarget", BoolTest.ShowIfTrue)]
        [Popup(new int[] { 0, 1, 4, 5, 2, 3 },
        new string[] { "技能位置", "自己位置", "自己头顶位置", "自己中心位置", "当前目标位置", "锁定目标位置" })]
        [CustomLabel("技能释放位置")]
        public int CustomSkillPos;    //技能释放位置

        [Conditional("ExistCustomSkillTarget", BoolTest.ShowIfTrue)]
        [Popup(new int[] { 0, 1, 2, 3, 4 },
        new string[] { "无", "自己", "目标", "来源单位", "召唤者" })]
        [CustomLabel("技能锁定目标")]
        public int CustomSkillTarget;    //技能锁定目标

        [Conditional("ExistNeedBuff", BoolTest.ShowIfTrue)]
        [CustomLabel("目标BuffId")]
        public int        TargetNeedBuff;                // 目标需求的 BuffId 没有这个BuffId的时候, 这个BUFF没有效果
        public bool ExistNeedBuff { get; set; } = true;
        [Conditional("ExistCheckTime", BoolTest.ShowIfTrue)]
        [CustomLabel("检测时间")]
        public int CheckTime;    //检测时间
        public bool ExistCheckTime { get; set; } = true;

        [CustomLabel("永久Buff")]
        public bool ForeverBuff;    //永久类型, 不受偏移时间影响
        [CustomLabel("随机ID")]
        public bool IsRandomId; //是否随机生成buff的唯一id

        public PopupValues<int> GetBuffSelectTypes => BehaviourHelper.BuffSelectTypes;
        public PopupValues<int> GetMethodTriggerTypes => BehaviourHelper.GetMethodTriggerTypes();
        public PopupValues<int> GetUnitAttrTypes => BehaviourHelper.GetUnitAttrTypes;
        public bool ExistValueAttr => Value >= 99000 && BuffId != 96;
        public PopupValues<int> GetEffectPlaces => BehaviourHelper.EffectPlaces;
        public bool ExistExtEffect => this.ExistEffect && !string.IsNullOrEmpty(this.Effect);
        public bool ExistOther => this.ExistCheckLine || this.ExistDamage || this.ExistCustomTarget || ExistCustomSkillTarget;
        public bool ExistDamage => BuffId >= 120 && BuffId <= 123;
        public bool ExistCustomType => BuffId == -99;
        public bool ExistCustomTypeValue => false;
        public bool ExistCustomMethod => BuffId == 420 || BuffId == 421;
        public bool ExisCustomOther { get; set; }
        public bool ExistCustomTarget { get; set; }
        public bool ExistCustomSkillTarget => BuffId == 96;
        public void OnIdChange(int from, int to)
        {

        }
        /// <summary>
        /// Ignores a change to the same value. Otherwise BuffId takes the selected type, and
        /// OnIdChange is then called with BuffId already equal to SelectType.
        /// </summary>
        void OnTypeSelected(int from, int to)
        {
            if (from == to)
            {
                return;
            }
            BuffId = SelectType;
            OnIdChange(BuffId, SelectType);
        }
        /// <summary>
        /// Reads the CustomType field rather than the handler arguments and parses it as a BuffType
        /// value; text that does not parse, including empty, gives 0.
        /// </summary>
        void OnCustomTypeSelected(string from, string to)
        {
            if (Enum.TryParse(CustomType, out BuffType result))
            {
                CustomTypeValue = (int)result;
            }
            else
            {
                CustomTypeValue = 0;
            }
        }
        /// <summary>
        /// Ignores an unchanged selection; otherwise it stores the attribute type number itself in
        /// Value.
        /// </summary>
        void OnUnitAttrTypeSelected(int from, int to)
        {
            if (from == to)
            {
                return;
            }
            Value = UnitAttrType;
        }
        public bool OnInit()
        {
            OnIdChange(0, 0); 
            return true;
        }
        /// <summary>
        /// Recurses through Child first, so nested entries' names come before this entry's; the
        /// method uses only its argument, not the instance fields.
        /// </summary>
        public List<string> GetAllModels(SingleBuffData buffData)
        {
            List<string> models = new List<string>();
            if (buffData.Child != null)
            {
                foreach (var item in buffData.Child)
                {
                    models.AddRange(GetAllModels(item));
                }
            }
            var isEffect = !string.IsNullOrEmpty(buffData.Effect);
            // CustomOther is tested with plain substring checks before any parsing, and DData is
            // built at most once, on the first branch that needs it.
            if (!string.IsNullOrEmpty(buffData.CustomOther))
            {
                DData custom = null;
                // With an effect and RefCountEffect N, the numbered names Effect1 to EffectN
                // replace the plain name, each followed by its skin-prefixed forms. Example:
                // Effect E, N 2 and SkinEffects [s] give E1, sE1, E2, sE2.
                if (isEffect && buffData.CustomOther.Contains("RefCountEffect"))
                {
                    if (custom == null)
                    {
                        custom = new DData(buffData.CustomOther);
                    }
                    var addRefCountEffect = custom.QueryInt("RefCountEffect");
                    for (int i = 1; i <= addRefCountEffect; i++)
                    {
                        models.Add(buffData.Effect + i);
                        if (buffData.CustomOther.Contains("SkinEffects"))
                        {
                            var skins = custom.QueryStringList("SkinEffects");
                            for (int j = 0; j < skins.Count; j++)
                            {
                                models.Add(skins[j] + buffData.Effect + i);
                            }
                        }
                    }
                    // Clearing isEffect stops both the unnumbered skin block and the plain Effect
                    // name below; with N 0 or less, no effect name is added at all.
                    isEffect = false;
                }
                // A custom bullet name is added even when Effect is empty.
                if (buffData.CustomOther.Contains("CustomBullet"))
                {
                    if (custom == null)
                    {
                        custom = new DData(buffData.CustomOther);
                    }
                    models.Add(custom.QueryString("CustomBullet"));
                }
                // Without RefCountEffect, each skin prefix is joined to the plain effect name, so
                // s and E give sE.
                if (isEffect && buffData.CustomOther.Contains("SkinEffects"))
                {
                    if (custom == null)
                    {
                        custom = new DData(buffData.CustomOther);
                    }
                    var skins = custom.QueryStringList("SkinEffects");
                    for (int i = 0; i < skins.Count; i++)
                    {
                        models.Add(skins[i] + buffData.Effect);
                    }
                }
            }
            if (isEffect)
            {
                models.Add(buffData.Effect);
            }
            return models;
        }
        /// <summary>
        /// Collects the raw SkinEffects prefixes from this entry and its children, children first;
        /// an entry adds its own only when both Effect and CustomOther are set.
        /// </summary>
        public List<string> GetSkins(SingleBuffData buffData)
        {
            List<string> skins = new List<string>();
            if (buffData.Child != null)
            {
                foreach (var item in buffData.Child)
                {
                    skins.AddRange(GetSkins(item));
                }
            }
            if (!string.IsNullOrEmpty(buffData.Effect) && !string.IsNullOrEmpty(buffData.CustomOther))
            {
                // DData is parsed whenever both strings are set, even if the text holds no
                // SkinEffects key; a null or empty list adds nothing.
                DData custom = new DData(buffData.CustomOther);
                if (buffData.CustomOther.Contains("SkinEffects"))
                {
                    var list = custom.QueryStringList("SkinEffects");
                    if (list != null && list.Count > 0)
                    {
                        skins.AddRange(list);
                    }
                }
            }
            return skins;
        }
    }
}
