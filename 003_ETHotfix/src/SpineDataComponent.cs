/*
 * When the component awakes, it loads per-model animation times from the Other/SpineData text
 * config and then answers lookups by model and animation name. Awake fills m_Dict once, and
 * ExistModel and GetAnimTime only read from it.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class SpineDataAwakeSystem : AwakeSystem<SpineDataComponent>
    {
        /// <summary>
        /// Forwards the framework's awake event to the component's own Awake.
        /// </summary>
        public override void Awake(SpineDataComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// 动画数据
    /// </summary>
    [HideInHierarchy]
    public class SpineDataComponent : SingleComponent<SpineDataComponent>
    {
        //可以返回技能动画的类型
        public static List<string> AtkAnimTypes = new List<string>()
        {
            "Attack",
            "Attack2",
            "Attack3",
        };

        //技能动画
        public static List<string> SkillAtkAnimTypes = new List<string>()
        {
            "SkillAtk1",
            "SkillAtk2",
            "SkillAtk3",
        };

        /// <summary>
        /// Maps each model key to a map from animation name to its float value in the config.
        /// </summary>
        private Dictionary<string, Dictionary<string, float>> m_Dict;

        public void Awake()
        {
            string textAsset = ConfigHelper.GetText("Other/SpineData", ".txt");
            DData dData = new DData();
            // Parsed as JSON: each top-level key becomes a model, and that model's child keys are
            // animation names.
            dData.ImportJson(textAsset, 0);

            m_Dict = new Dictionary<string, Dictionary<string, float>>();
            foreach (string key in dData.Keys)
            {
                Dictionary<string, float> animToTime = new Dictionary<string, float>();
                DData animDatas = dData.QueryData(key);
                foreach (string anim in animDatas.Keys)
                {
                    // An entry that QueryFloat cannot read is stored as 0.
                    animToTime[anim] = animDatas.QueryFloat(anim, 0f);
                }

                m_Dict[key] = animToTime;
            }
        }

        public bool ExistModel(string model)
        {
            return m_Dict.ContainsKey(model);
        }

        /// <summary>
        /// Returns 0 for a null or empty anim, an unknown model or an unknown anim, so a missing
        /// entry and a stored zero give the same result.
        /// </summary>
        public float GetAnimTime(string model, string anim)
        {
            if (string.IsNullOrEmpty(anim))
            {
                return 0f;
            }

            if (m_Dict.ContainsKey(model) && m_Dict[model].ContainsKey(anim))
            {
                return m_Dict[model][anim];
            }

            return 0f;
        }
    }
}
