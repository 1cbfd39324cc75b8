/*
 * Builds reverse lookups over the shape table once all rows are loaded: from item, model and skill
 * to shape ID, and from quality to item IDs and to model numbers. Rows with Disable set are left
 * out of every lookup, but Get(id) still returns them. The int lookups return 0 when nothing
 * matches. GetShapesByQuality adds a second filter, checking IsDisable and the time-limited flag
 * on each call.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config]
    public class ShapesConfigCategory: ACategory< ShapesConfig >
    {
        /// <summary>
        /// Maps an item ID to a shape ID. If two enabled rows share an item, the one visited later
        /// wins.
        /// </summary>
        private Dictionary<int, int> m_Item2Shape;
        /// <summary>
        /// Despite its name, each list holds the item IDs of that quality's enabled shapes, not
        /// shape IDs.
        /// </summary>
        private Dictionary<int, List<int>> m_Quality2Shapes;
        private Dictionary<int, List<int>> m_Quality2ShapeModels;
        /// <summary>
        /// Filled with Add, so two enabled rows with the same model number throw ArgumentException
        /// during initialization.
        /// </summary>
        private Dictionary<int, int> m_Model2Shape;
        private Dictionary<int, int> m_Skill2Shape;
        public static ShapesConfigCategory Instance;

        public ICollection<int> Skills => m_Skill2Shape.Keys;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Item2Shape = new Dictionary<int, int>();
            m_Skill2Shape = new Dictionary<int, int>();
            m_Quality2Shapes = new Dictionary<int, List<int>>();
            m_Quality2ShapeModels = new Dictionary<int, List<int>>();
            m_Model2Shape = new Dictionary<int, int>();
            dict.Foreach(key =>
            {
                var cfg = dict[key];
                // A disabled row is skipped before any lookup is touched.
                if (cfg.Disable)
                {
                    return false;
                }
                var item = cfg.Item;
                m_Item2Shape[item] = cfg.Id;

                var quality = cfg.Quality;
                if (!m_Quality2Shapes.ContainsKey(quality))
                {
                    m_Quality2Shapes.Add(quality, new List<int>());
                }
                m_Quality2Shapes[quality].Add(item);
                if (!m_Quality2ShapeModels.ContainsKey(quality))
                {
                    m_Quality2ShapeModels.Add(quality, new List<int>());
                }
                // int.Parse throws FormatException if an enabled row's Model is not an integer
                // string.
                m_Quality2ShapeModels[quality].Add(int.Parse(cfg.Model));
                m_Model2Shape.Add(int.Parse(cfg.Model), cfg.Id);
                // Only positive skill IDs are indexed. If two rows share a skill, the later one
                // wins.
                if (cfg.Skill > 0)
                {
                    m_Skill2Shape[cfg.Skill] = cfg.Id;
                }
                return false;
            });
        }

        /// <summary>
        /// TryGetValue leaves id at 0 for an unknown item, so 0 means not found.
        /// </summary>
        public int GetShape(int item)
        {
       		m_Item2Shape.TryGetValue(item, out var id);
            return id;
        }

        public int GetShapeByModel(int model)
        {
       		m_Model2Shape.TryGetValue(model, out var id);
            return id;
        }

        public int GetShapeBySkill(int skillId)
        {
       		m_Skill2Shape.TryGetValue(skillId, out var id);
            return id;
        }
        /// <summary>
        /// 根据技能获取配置
        /// </summary>
        /// <param name="skillId"></param>
        /// <returns></returns>
        public ShapesConfig GetShapeConfigBySkill(int skillId)
        {
       		// An unknown skill leaves id at 0, so the lookup falls through to Get(0).
       		m_Skill2Shape.TryGetValue(skillId, out var id);
            return Get(id);
        }

        /// <summary>
        /// The maximum level is the maximum star plus one. Example: a group with 4 star rows has
        /// max star 3, so it returns 4.
        /// </summary>
        public int GetShapeSkillMaxLevel(int skillId)
        {
            var shape = GetShapeBySkill(skillId);
            return Get(shape).GetMaxStar() + 1;
        }

        /// <summary>
        /// 通过物品ID获取形象配置
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ShapesConfig GetConfig(int item)
        {
            if (m_Item2Shape.TryGetValue(item, out var cid))
            {
                return Get(cid);
            }
        	return null;
        }
        /// <summary>
        /// 获取形象物品
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public int GetShapeItem(int shape)
        {
            // Reads dict directly, so this also finds disabled shapes.
            if (dict.TryGetValue(shape, out var cfg))
            {
                return cfg.Item;
            }
            return 0;
        }

        /// <summary>
        /// Returns the shared internal list itself, so changes a caller makes to it alter the
        /// lookup.
        /// </summary>
        public List<int> GetShapeModelsByQuality(int quality)
        {
            if (m_Quality2ShapeModels.ContainsKey(quality))
            {
                return m_Quality2ShapeModels[quality];
            }
            return null;
        }

        /// <summary>
        /// Works on a copy of the quality's item list. Each item is resolved back to its row, and
        /// the item is dropped if it has no row, is disabled, or its IsLimit differs from isLimit.
        /// The loop walks backwards so RemoveAt does not skip entries. Returns null for an unknown
        /// quality, and may return an empty list.
        /// </summary>
        public List<int> GetShapesByQuality(int quality, bool isLimit = false)
        {
            if (m_Quality2Shapes.TryGetValue(quality, out var shapes))
            {
                var findList = new List<int>();
                findList.AddRange(shapes);
                for (int i = findList.Count-1; i >= 0; i--)
                {
                    var config = Instance.GetConfig(findList[i]);
                    if(config == null || config.IsDisable() ||
                        isLimit != config.IsLimit)
                    {
                        findList.RemoveAt(i);
                        continue;
                    }
                }
                return findList;
            }
            return null;
        }

        public override Type ConfigType => typeof(ShapesConfig);

        public override string ConfigFile => "Shape/ShapesConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
