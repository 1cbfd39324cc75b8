/*
 * After the base load, builds a cumulative attribute list for each level. Each level clones the
 * list of level id - 1, folds in its own AdventureConfig attributes, and tags each entry Normal,
 * Grow or New for display. A second per-level map holds only battle attributes, keyed by attribute
 * name. A level finds its predecessor only if that level was visited earlier in dict's iteration;
 * otherwise it starts from empty.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(ConfigFlag.AllService)]
	public class AdventureConfigCategory: ACategory<AdventureConfig>
	{
		protected Dictionary<int, List<VipAttrInfo>> m_LevelAttrs; 
		/// <summary>
		/// Entries here are the same objects as in m_LevelAttrs, so a Grow update shows in both.
		/// </summary>
		protected Dictionary<int, Dictionary<string, VipAttrInfo>> m_BattleAttrs; 
		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			// Shared across all levels, so Index values never repeat and grow level after level.
			int sortIndex = 1;
			m_LevelAttrs = new Dictionary<int, List<VipAttrInfo>>();
			m_BattleAttrs = new Dictionary<int, Dictionary<string, VipAttrInfo>>();
			
			foreach (var item in this.dict)
            {
            	//每级等级属性
            	var attrs = new List<VipAttrInfo>();
            	// Registered before filling, so the next level can find it by key.
            	m_LevelAttrs.Add(item.Key, attrs);
            	
            	var battleAttrs = new Dictionary<string, VipAttrInfo>();
            	m_BattleAttrs.Add(item.Key, battleAttrs);
            	
            	// Only the first prevCount (inherited) entries are searched for a match. A key
            	// repeated within the same level therefore becomes a second New entry.
            	int prevCount = 0;
            	//获取前面等级属性
            	var prevAttrs = m_LevelAttrs.GetValue(item.Key - 1);
            	if (prevAttrs != null)
            	{
            		prevCount = prevAttrs.Count;
            		foreach (var attr in prevAttrs)
            		{
            			// Clone resets State to Normal, so an attribute not raised at this level
            			// shows plainly.
            			var clone = attr.Clone();
            			attrs.Add(clone);
            			if (attr.Data.IsBattle)
            			{
            				battleAttrs[attr.Data.Attr] = clone;
            			}
            		}
            	}
            	//获取当前等级属性
            	//按顺序排列
            	//相比前一级属性未提升的，显示原样式；属性提升的，颜色变激活色并显示“↑”提示；新开启的属性，在末尾显示，同上
            	var curAttrs = item.Value.GetAttrs();
            	// GetAttrs resolves ids through AdventureAttrConfigCategory.Instance, which needs
            	// to be set by the time this runs.
            	foreach (var attr in curAttrs)
				{
					string key = attr.Attr;
					// ExtUnlock and ExtBonus are always appended as New. They are never merged and
					// never enter the battle map.
					if (key == "ExtUnlock" || key == "ExtBonus")
					{
						attrs.Add(VipAttrInfo.Create(attr, sortIndex++, VipAttrInfo.New));
						continue;
					}
					// With nothing inherited (the first level, or a gap in ids), every attribute
					// is New.
					if (prevCount == 0)
					{
						var attrInfo = VipAttrInfo.Create(attr, sortIndex++, VipAttrInfo.New);
						attrs.Add(attrInfo);
						if (attr.IsBattle)
						{
							battleAttrs[attr.Attr] = attrInfo;
						}
						continue;
					}
					bool has = false;
					for (int i = 0; i < prevCount; i++)
					{
						var data = attrs[i];
						if (data.Data.Attr == attr.Attr)
						{
							has = true;
							// Merging adds to the cloned entry. For example, inherited Atk 10 plus
							// Atk 5 here gives 15, marked Grow.
							data.Data.Value += attr.Value;
							data.State = VipAttrInfo.Grow; 
							break;
						}
					}
					if (!has)
					{
						var attrInfo = VipAttrInfo.Create(attr, sortIndex++, VipAttrInfo.New);
						attrs.Add(attrInfo);
						if (attr.IsBattle)
						{
							battleAttrs[attr.Attr] = attrInfo;
						}
					}
				}
				SortHelper.SortQ(attrs, VipAttrInfo.GetSortScore, true);
            }
		}

		#region api
		public List<VipAttrInfo> GetLevelAttrs(int level)
		{
			// Null for a level not in the table.
			return m_LevelAttrs.GetValue(level);
		}

		public Dictionary<string, VipAttrInfo> GetBattleAttrs(int level)
		{
			return m_BattleAttrs.GetValue(level);
		}

		public List<VipAttrInfo> GetFinalAttrs()
		{
			return m_LevelAttrs.GetValue(this.MaxId);
		}

		public int GetFinalAttr(string attrKey)
		{
			var attrs = GetFinalAttrs();
			int value = 0;
			if (attrs != null)
			{
				foreach (var item in attrs)
				{
					if (item.Data.Attr == attrKey)
					{
						// Returns 0 when the key or the final list is missing.
						value = item.Data.Value.int_value;
						break;
					}
				}
			}
			return value;
		}
		
		#endregion

		public int GetAttrUnlockLevel(string attr)
		{
			// The first row in Values order whose Attrs reference this attribute wins; 0 means
			// none was found.
			int id = 0;
			foreach (var item in Values)
			{
				foreach (var attrId in item.Attrs)
				{
					var dataConfig = AdventureAttrConfigCategory.Instance.Get(attrId);
					if (dataConfig != null && dataConfig.Attr == attr)
					{
						id = item.Id;
						break;
					}
				}
				if (id > 0)
					break;
			}
			return id;
		}

		#region base

		public override Type ConfigType => typeof(AdventureConfig);

		public override string ConfigFile => "AdventureConfig";

		public static AdventureConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
		#endregion
	}
}
