/*
 * Indexes the gift code rows by their Code column, ignoring case, so a typed code can be resolved
 * to its row id and row. EndInit publishes the category through Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(ConfigGroup.SuSuQu)]
	public partial class GiftCodeConfigCategory : ACategory<GiftCodeConfig>
	{
		/// <summary>
		/// Lookups ignore case, so "abc" and "ABC" find the same entry.
		/// </summary>
		private Dictionary<string, int> m_Code2Types = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		public static GiftCodeConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();

			foreach (var kv in this.dict)
			{
				// Rows without a code are not share codes and are left out of the index.
				if (string.IsNullOrEmpty(kv.Value.Code))
				{
					continue;
				}

				// Dictionary.Add throws if two rows have codes that differ only in case or not at
				// all.
				m_Code2Types.Add(kv.Value.Code, kv.Key);
			}
		}

		public bool IsShareCode(string code)
		{
			// A null or empty code returns false before the dictionary is checked.
			return false == string.IsNullOrEmpty(code) && m_Code2Types.ContainsKey(code);
		}

		public GiftCodeConfig GetShareCode(string code)
		{
			// The code must not be null here, because TryGetValue throws on a null key. An unknown
			// code returns null.
			if (m_Code2Types.TryGetValue(code, out var type))
			{
				return this.Get(type);
			}

			return null;
		}

		public override System.Type ConfigType
		{
			get
			{
				return typeof(ETHotfix.GiftCodeConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "GiftCodeConfig";
			}
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
