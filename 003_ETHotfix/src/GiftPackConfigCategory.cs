/*
 * Builds lookup tables over gift pack rows: a group for each stage, and condition indexes for
 * finding a stage. Stages whose first row has no CondArgs are indexed by Cond alone and kept in a
 * sorted condition list for Floor and Ceiling. Stages with CondArgs are listed under their Cond,
 * and GetStage(cond, cond2, comparer2) resolves among them. OnInitialized must run before any
 * lookup method, because it creates these tables.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public abstract partial class GiftPackConfigCategory : ACategory<GiftPackConfig>
	{
		/// <summary>
		/// Stage to group of rows.
		/// </summary>
		protected Dictionary<int, GiftPackGroup> m_Groups;
		/// <summary>
		/// Conditions of stages without CondArgs, sorted after loading.
		/// </summary>
		protected List<int> m_Conds;
		/// <summary>
		/// Condition to stage, for stages without CondArgs. A later stage with the same condition
		/// replaces an earlier one.
		/// </summary>
		protected Dictionary<int, int> m_Cond2Stage;
		/// <summary>
		/// Condition to every stage that has CondArgs.
		/// </summary>
		protected Dictionary<int, List<int>> m_CondArgs2Stage;
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Groups = new Dictionary<int, GiftPackGroup>();
			m_Cond2Stage = new Dictionary<int, int>();
			m_CondArgs2Stage = new Dictionary<int, List<int>>();
			m_Conds = new List<int>();
			foreach (var kv in dict.Values)
			{
				GiftPackGroup group;
				// Only the first row seen for a stage creates the group and decides which
				// condition index the stage goes into.
				if (false == m_Groups.TryGetValue(kv.Stage, out group))
				{
					group = GiftPackGroup.Create(kv);
					m_Groups.Add(group.Id, group);

					if (group.CondArgs != null && group.CondArgs.Length > 0)
					{
						//记录有参数的
						if (false == m_CondArgs2Stage.TryGetValue(group.Cond, out var ll))
						{
							ll = new List<int>();
							m_CondArgs2Stage.Add(group.Cond, ll);
						}

						ll.Add(group.Id);
					}
					else
					{
						//记录无参数的
						m_Conds.Add(group.Cond);
						m_Cond2Stage[group.Cond] = group.Id;
					}
				}

				group.Add(kv);
			}

			// Sorting lets Floor and Ceiling search m_Conds by order.
			m_Conds.Sort();
		}

		/// <summary>
		/// A Custom entry of zero or less is logged as an error for its stage and rank. Validation
		/// continues instead of throwing.
		/// </summary>
		public override void Validate()
		{
			foreach (var config in dict.Values)
			{
				foreach (var custom in config.Custom)
				{
					if (custom <= 0)
					{
						Log.Error($"{ConfigType.Name}配置项{config.Stage}-{config.Rank}自选礼包不可为0");
					}
				}
			}
		}

		public GiftPackConfig GetConfig(int stage, int rank)
		{
			return CollectionHelper.GetValue(m_Groups, stage).GetConfig(rank);
		}

		/// <summary>
		/// The gift id is split into stage and rank with Parse before the lookup.
		/// </summary>
		public GiftPackConfig GetConfig(int giftId)
		{
			var (stage, rank) = GiftPackGroup.Parse(giftId);
			return CollectionHelper.GetValue(m_Groups, stage).GetConfig(rank);
		}
		
		public GiftPackGroup GetGroup(int stage)
		{
			return CollectionHelper.GetValue(m_Groups, stage);
		}

		public GiftPackGroup GetGroupByCond(int cond)
		{
			var stage = CollectionHelper.GetValue(m_Cond2Stage, cond);
			return CollectionHelper.GetValue(m_Groups, stage);
		}

		public int GetStage(int cond)
		{
			return CollectionHelper.GetValue(m_Cond2Stage, cond);
		}

		/// <summary>
		/// Only stages listed under cond are checked. For one-argument stages, comparer2 chooses
		/// the test against CondArgs[0]: 1 means equal, 2 means greater, 3 means greater or equal,
		/// and any other value means no test. Among the stages that pass, the largest stage id is
		/// kept. For two-argument stages, the first stage whose inclusive range contains cond2 is
		/// returned at once. For example, stages 5 with [10] and 7 with [20], with comparer2 3 and
		/// cond2 15, give 5.
		/// </summary>
		public int GetStage(int cond, int cond2, int comparer2 = 0)
		{
			if (m_CondArgs2Stage.TryGetValue(cond, out var stages))
			{
				var id = 0;
				for (var i = 0; i < stages.Count; i++)
				{
					var stage = stages[i];
					var config = CollectionHelper.GetValue(m_Groups, stage);
					if (config.CondArgs.Length == 1)
					{
						switch (comparer2)
						{
							case 1:
							{
								if (cond2 == config.CondArgs[0] && (id < config.Id || id == 0))
								{
									id = config.Id;
								}

								break;
							}
							case 2:
							{
								if (cond2 > config.CondArgs[0] && (id < config.Id || id == 0))
								{
									id = config.Id;
								}

								break;
							}
							case 3:
							{
								if (cond2 >= config.CondArgs[0] && (id < config.Id || id == 0))
								{
									id = config.Id;
								}

								break;
							}
							default:
							{
								if (id < config.Id || id == 0)
								{
									id = config.Id;
								}

								break;
							}
						}
					}
					else if (config.CondArgs.Length == 2 &&
					         cond2 >= config.CondArgs[0] &&
					         cond2 <= config.CondArgs[1])
					{
						return config.Id;
					}
					
				}

				// This returns 0 when no stage under cond passes.
				return id;
			}

			// A condition with no CondArgs stages gives 0.
			return 0;
		}
		
		public int GetCond(int stage)
		{
			return CollectionHelper.GetValue(m_Groups, stage).Cond;
		}

		public int[] GetCondArgs(int stage)
		{
			return CollectionHelper.GetValue(m_Groups, stage).CondArgs;
		}

		public int Floor(int progress)
		{
			// Floor and Ceiling search only the sorted conditions of stages without CondArgs.
			return m_Conds.Floor(progress);
		}

		public int Ceiling(int progress)
		{
			return m_Conds.Ceiling(progress);
		}
	}
}
