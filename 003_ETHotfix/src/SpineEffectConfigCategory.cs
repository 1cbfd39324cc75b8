/*
 * Builds two lookups over the spine effect rows when the category initializes. The first groups
 * rows by ModelId and then by Type; the second is the set of effect names used by non-common rows.
 * GetEffectConfigs and ExistEffect read the first lookup, and IsSpineEffect reads the second.
 * Instance is assigned in EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 以spine动画播放时间
    /// 帧数=时间*30
    /// 实际与UI播放时间会存在差异
    /// </summary>
	[Config(-1073741824)]
    public class SpineEffectConfigCategory : ACategory<SpineEffectConfig>
    {
		/// <summary>
		/// Maps ModelId to Type to rows, with each list kept in the order Foreach visits the rows.
		/// </summary>
		Dictionary<string, Dictionary<int, List<SpineEffectConfig>>> m_Configs;
		/// <summary>
		/// Holds the Effect and UIEffect names from rows whose IsCommon is false. A name is present
		/// if any such row uses it, even when common rows use it too.
		/// </summary>
		HashSet<string> m_Effects;

		public static SpineEffectConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Configs = new Dictionary<string, Dictionary<int, List<SpineEffectConfig>>>();
			m_Effects = new HashSet<string>();
			dict.Foreach((key, value) =>
			{
				var modelId = value.ModelId;
				var type = value.Type;
				if (!m_Configs.ContainsKey(modelId))
				{
					m_Configs.Add(modelId, new Dictionary<int, List<SpineEffectConfig>>());
				}
				if (!m_Configs[modelId].ContainsKey(type))
				{
					m_Configs[modelId][type] = new List<SpineEffectConfig>();
				}
				m_Configs[modelId][type].Add(value);
				//对于公有特效不加入考虑
				if (!value.IsCommon)
				{
					if (!string.IsNullOrEmpty(value.Effect))
					{
						m_Effects.Add(value.Effect);
					}
					if (!string.IsNullOrEmpty(value.UIEffect))
					{
						m_Effects.Add(value.UIEffect);
					}
				}
			});
		}
		public List<SpineEffectConfig> GetEffectConfigs(string key, int type)
		{
			if (m_Configs.ContainsKey(key))
			{
				if (m_Configs[key].ContainsKey(type))
				{
					return m_Configs[key][type];
				}
			}
			// Returns null, not an empty list, when either the ModelId or the Type is missing.
			return null;
		}
		public bool ExistEffect(string key)
        {
			// Checks only the ModelId level, so a true result does not promise that any particular
			// Type exists.
			return m_Configs.ContainsKey(key);
        }
		public bool IsSpineEffect(string name)
		{
			return m_Effects.Contains(name);
		}
		public override System.Type ConfigType
		{
			get { return typeof(SpineEffectConfig); }
		}
		public override string ConfigFile
		{
			get { return "SpineEffectConfig"; }
		}
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
