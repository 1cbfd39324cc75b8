/*
 * Loads the quality table from "Unit/UnitQualityConfig" and regroups it by force and then by
 * quality, so a row can be found from a unit's force and quality. Most queries start from a unit
 * id: they fetch its UnitConfig through UnitConfigCategory.Instance and return 1 or a neutral
 * value when the unit is missing. Together the helpers answer level caps per quality, the highest
 * quality a unit may reach, the quality implied by a level, stat multipliers and coin values.
 * Instance is only assigned in EndInit, so callers and UnitQualityConfig.Init need the load to
 * have finished.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{

	[ETModel.Config(-1073741568)]
	public class UnitQualityConfigCategory : ETModel.ACategory<UnitQualityConfig>
	{
		private Dictionary<UnitForce, Dictionary<int, UnitQualityConfig>> m_Sort2Force;

		public static UnitQualityConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Sort2Force = new Dictionary<UnitForce, Dictionary<int, UnitQualityConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Sort2Force.ContainsKey(value.Force))
					m_Sort2Force.Add(value.Force, new Dictionary<int, UnitQualityConfig>());
				// Dictionary.Add throws on a repeated key, so two rows with the same force and
				// quality make loading fail.
				m_Sort2Force[value.Force].Add(value.Quality, value);
			});
		}

		public UnitQualityConfig GetConfig(UnitForce force, int quality)
		{
			return ETModel.CollectionHelper.Get(m_Sort2Force, force, quality);
		}

		public Dictionary<int, UnitQualityConfig> GetConfigs(UnitForce force)
		{
			if (m_Sort2Force.TryGetValue(force, out var value))
				return value;
			return null;
		}

		/// <summary>
		/// Returns the row stored under key 1 when the unit id is unknown.
		/// </summary>
		public UnitQualityConfig GetConfigByUnitId(int unitId)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if (unitConfig == null)
				return Get(1);

			int quality = unitConfig.Quality;
			return GetConfig(unitConfig.GetUnitForce(), quality);
		}

		/// <summary>
		/// The cap comes from the row at the unit's maximum quality, not its current quality.
		/// </summary>
		public int GetMaxLevel(int unitId)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if (unitConfig == null)
				return 1;

			return GetMaxLevelByQuality(unitConfig.GetUnitForce(), GetMaxQuality(unitId));
		}
		
		/// <summary>
		/// Example: if CollectionUtil maps quality to 3 and exQuality is 2, the result is 32.
		/// exQuality is added unchecked, so a value of 10 or more spills into the tens digit.
		/// </summary>
		public int GetQualityNo(int quality,int exQuality = 0)
		{
			int qualityNo = ETModel.SingleComponent<CollectionUtil>.Instance.GetQualityNo(quality, false) * 10;
			return qualityNo + exQuality;
		}

		/// <summary>
		/// Passing an int as the first argument picks this unit-id overload, and a UnitForce picks
		/// the one below. Both return 1 when no row exists for that quality.
		/// </summary>
		public int GetMaxLevelByQuality(int unitId, int quality)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if (unitConfig == null)
				return 1;

			UnitQualityConfig config = GetConfig(unitConfig.GetUnitForce(), quality);
			return config?.LvUpper ?? 1;
		}

		public int GetMaxLevelByQuality(UnitForce force, int quality)
		{
			UnitQualityConfig config = GetConfig(force, quality);
			return config?.LvUpper ?? 1;
		}

		public int GetDefaultQuality(int unitId)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if (unitConfig == null)
				return 1;
			return unitConfig.Quality;
		}

		/// <summary>
		/// The rules are applied in this order. An unknown unit gives 1. Army, Armor and Turret
		/// units give 44 whatever their quality. A base quality of 0 or 1 is returned as is, and
		/// Purple gives 3. Otherwise Common-force units give 44 and all others give 53.
		/// </summary>
		public int GetMaxQuality(int unitId)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if (unitConfig == null)
				return 1;

			if (unitConfig.UnitType == UnitType.Army || unitConfig.UnitType == UnitType.Armor || unitConfig.UnitType == UnitType.Turret)
			{
				return 44;
			}
			int quality = unitConfig.Quality;
			UnitForce force = unitConfig.GetUnitForce();
			if (quality >= 0 && quality <= 1)
				return quality;
			if (quality == (int)Quality.Purple)
				return 3;
			if (force == UnitForce.Common)
				return 44;
			return 53;
		}

		/// <summary>
		/// Both checks use QualityExtension's ordering rather than plain integer comparison, which
		/// keeps them consistent with GetQualityByLv and GetFixQuality.
		/// </summary>
		public bool GetIsMaxQuality(int unitId, int quality)
		{
			int maxQuality = GetMaxQuality(unitId);
			return QualityExtension.IsQualityGreaterOrEqual(quality, maxQuality);
		}

		public bool GetExceedMaxQuality(int unitId,int quality)
		{
			int maxQuality = GetMaxQuality(unitId);
			return QualityExtension.IsQualityGreater(quality, maxQuality);
		}

		/// <summary>
		/// defaultQuality only feeds the log message. unitId must name an existing unit, because
		/// its force is read directly. A missing quality row logs an error and returns one, which
		/// leaves the stat unscaled.
		/// </summary>
		public Fix64 GetValue(int unitId, int quality, string type)
		{
			int defaultQuality = GetDefaultQuality(unitId);
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			UnitQualityConfig cfg = GetConfig(unitConfig.GetUnitForce(), quality);
			if (cfg == null)
			{
				ETModel.Log.Error($"[{unitId}]获取错误的品质配置: {quality} - {defaultQuality}");
				return Fix64.one;
			}
			return cfg.GetValue(type);
		}

		/// <summary>
		/// First clamps level, through the ref parameter, to the cap of the unit's maximum quality.
		/// It then walks CollectionUtil's quality list from the default quality up to the maximum,
		/// recording each quality that has a row, and stops at the first whose LvUpper covers
		/// level. Example: default A with LvUpper 20, next B with 40, level 30: A is passed because
		/// 30 &gt; 20, and B is returned because 30 ≤ 40. If no quality in range has a row, the
		/// default is returned.
		/// </summary>
		public int GetQualityByLv(int unitId, ref int level)
		{
			int defaultQuality = GetDefaultQuality(unitId);
			int maxQuality = GetMaxQuality(unitId);
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			int maxLevel = GetMaxLevelByQuality(unitConfig.GetUnitForce(), maxQuality);
			if (level > maxLevel)
				level = maxLevel;
			int temp = defaultQuality;
			List<int> qualitys = ETModel.SingleComponent<CollectionUtil>.Instance.Qualities;
			for (int i = 0; i < qualitys.Count; i++)
			{
				int curQuality = qualitys[i];
				if (QualityExtension.IsQualitySmaller(curQuality, defaultQuality))
				{
					continue;
				}

				if (QualityExtension.IsQualityGreater(curQuality, maxQuality))
					break;

				UnitQualityConfig cfg = GetConfig(unitConfig.GetUnitForce(), curQuality);
				if (cfg != null)
				{
					temp = curQuality;
					if (level <= cfg.LvUpper)
						break;
				}
			}
			return temp;
		}

		public int GetWorldTreeCoin(UnitConfig unitCfg, int quality)
		{
			UnitQualityConfig cfg = GetConfig(unitCfg.GetUnitForce(), quality);
			if (cfg == null)
			{
				ETModel.Log.Error($"[{unitCfg.Id}]获取错误的品质配置: {quality}");
				return 0;
			}
			return cfg.WorldTreeCoin;
		}


		public int GetWorldTreeCoin(UnitForce force, int quality)
		{
			UnitQualityConfig cfg = GetConfig(force, quality);
			if (cfg == null)
			{
				ETModel.Log.Error($"[{force}]获取错误的品质配置: {quality}");
				return 0;
			}
			return cfg.WorldTreeCoin;
		}


		/// <summary>
		/// A quality above the unit's maximum is lowered to that maximum, and lower qualities pass
		/// through unchanged.
		/// </summary>
		public int GetFixQuality(int unitId, int quality)
		{
			int maxQuality = GetMaxQuality(unitId);
			if (QualityExtension.IsQualitySmaller(maxQuality, quality))
			{
				return maxQuality;
			}
			return quality;
		}

		/// <summary>
		/// Lowers level to the cap of the given quality; that cap is 1 when the unit or its row is
		/// missing.
		/// </summary>
		public int GetFixLevel(int unitId, int quality, int level)
		{
			int maxLevel = GetMaxLevelByQuality(unitId, quality);
			if (maxLevel < level)
			{
				return maxLevel;
			}
			return level;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitQualityConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitQualityConfig"; }
		}

		/// <summary>
		/// Instance stays null until this runs, after base.EndInit.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
