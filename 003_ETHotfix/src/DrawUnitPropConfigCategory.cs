/*
 * Groups draw-unit config rows into weight tables keyed by draw-count threshold, one set for each
 * of normal, race and score draws, and picks a table from a draw total and quality. OnInitialized
 * builds the tables from the loaded rows. EndInit publishes the category through the static
 * Instance, which GetDrawWeights reads for score draws, so that lookup needs EndInit to have run.
 * A separate set of excluded unit ids is kept alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.Server)]
	public class DrawUnitPropConfigCategory : ACategory<DrawUnitPropConfig>
    {
		private const int THEME_GROUP = 200;
		
		private List<int> m_Groups;
		private Dictionary<int, Dictionary<int, int>> m_Props;
		private Dictionary<int, Dictionary<int, int>> m_RaceProps;
		private Dictionary<int, Dictionary<int, int>> m_ScoreProps;
		
		public static DrawUnitPropConfigCategory Instance;

		public int MaxDrawCount { get; private set; }

		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Props = new Dictionary<int, Dictionary<int, int>>();
			m_RaceProps = new Dictionary<int, Dictionary<int, int>>();
			m_ScoreProps = new Dictionary<int, Dictionary<int, int>>();
			MaxDrawCount = 0;
			
			foreach (var value in dict.Values)
			{
				// A row's MaxDraw is its threshold key, and the row joins a table only where its
				// weight for that table is positive, so one unit can appear in several tables.
				var group = value.MaxDraw;
				if (value.Prop > 0)
				{
					CollectionHelper.Add(m_Props, group, value.UnitId, value.Prop);
				}

				if (value.RaceProp > 0)
				{
					CollectionHelper.Add(m_RaceProps, group, value.UnitId, value.RaceProp);
				}

				if (value.ScoreProp > 0)
				{
					CollectionHelper.Add(m_ScoreProps, group, value.UnitId, value.ScoreProp);
				}

				if (MaxDrawCount < group)
				{
					MaxDrawCount = group;
				}
			}
			
			// The thresholds come only from normal-prop groups, sorted ascending. The lookup
			// below assumes that order is ascending.
			m_Groups = m_Props.Keys.OrderBy(g => g).ToList();
		}

		public Dictionary<int, int> GetDrawWeights(int total, int quality, DrawType drawType = DrawType.None)
		{
			// Below-orange quality gets null rather than any weights.
			if (quality.IsQualitySmaller(Quality.Orange))
			{
				return null;
			}

			if (drawType == DrawType.Theme)
			{
				// Theme draws skip the threshold search and read the fixed group 200 from the
				// normal weights.
				return m_Props.GetValue(THEME_GROUP);
			}

			if (drawType == DrawType.Score)
			{
				// Score draws pretend the total is the largest threshold seen in any table.
				total = Instance.MaxDrawCount;
			}
			
			var target = 0;
			// Picks the largest threshold not above total, e.g. groups [10, 50, 100] with total 60
			// gives 50; total 5 leaves target at 0.
			foreach (var group in m_Groups)
			{
				if (total < group)
				{
					break;
				}

				target = group;
			}

			Dictionary<int, Dictionary<int, int>> props;
			switch (drawType)
			{
				case DrawType.Race:
					props = m_RaceProps;
					break;
				case DrawType.Score:
					props = m_ScoreProps;
					break;
				default:
					props = m_Props;
					break;
			}
			return props.GetValue(target);
		}
		
		private HashSet<int> m_Exclude = new HashSet<int>();

		/// <summary>
		/// Returns the live set, so callers' changes affect IsExcluded.
		/// </summary>
		public HashSet<int> GetExclude()
		{
			return m_Exclude;
		}
		
		public void Exclude(int unitId)
		{
			m_Exclude.Add(unitId);
		}

		public void Include(int unitId)
		{
			m_Exclude.Remove(unitId);
		}

		public bool IsExcluded(int unitId)
		{
			return m_Exclude.Contains(unitId);
		}
		
		public override Type ConfigType => typeof (DrawUnitPropConfig);
		public override string ConfigFile => "DrawUnitPropConfig";
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
