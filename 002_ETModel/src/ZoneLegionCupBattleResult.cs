/*
 * Container of battle reports under the BattleResult key, each report holding result data and
 * per-member cache data and addressed by group and index.
 */
namespace ETModel
{
	/// <summary>
	/// 综合战报
	/// </summary>
	public class ZoneLegionCupBattleResult : AGameplayEntity
	{
		/// <summary>
		/// 每个战斗结果
		/// </summary>
		public DData ResultData
		{
			get => GetData("p1");
			set => SetData("p1", value);
		}

		/// <summary>
		/// 每个成员战报缓存数据
		/// </summary>
		public DData CacheData
		{
			get => GetData("p2");
			set => SetData("p2", value);
		}

		public ZoneLegionCupBattleResult(DContainer container, string index, DData db, bool isDirty) 
			: base(container, index, db, isDirty)
		{
		}
	}



	public class ZoneLegionCupBattleResultContainer : AGameplayContainer
	{
		public override string DataKey => ZoneLegionCup.SaveKey.BattleResult;



		public ZoneLegionCupBattleResultContainer(DDomain domain, DData db = null) : base(domain, db)
		{
		}


		protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
		{
			return new ZoneLegionCupBattleResult(this, index, entityDB, isDirty);
		}


		public ZoneLegionCupBattleResult GetResult(int gorup, int index)
		{
			// Key is group * 1000 + index, e.g. group 2 and index 15 give 2015; index must stay
			// below 1000 for keys of different groups to stay distinct.
			var key = gorup * 1000 + index;
			return Query(key) as ZoneLegionCupBattleResult;
		}


		public ZoneLegionCupBattleResult AddResult(int gorup, int index, DData data)
		{
			var key = gorup * 1000 + index;
			// Uses the same key as GetResult, as a string.
			return New(key.ToString(), data) as ZoneLegionCupBattleResult;
		}
	}
}
