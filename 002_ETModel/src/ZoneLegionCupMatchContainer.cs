/*
 * Holds vote matches under the VoteMatchs key, one entity per round.
 */
namespace ETModel
{
	public class ZoneLegionCupMatchContainer : AGameplayContainer
	{
		public override string DataKey => ZoneLegionCup.SaveKey.VoteMatchs;


		public ZoneLegionCupMatchContainer(DDomain domain, DData db = null) : base(domain, db)
		{
		}


		protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
		{
			return new ZoneLegionCupMatch(this, index, entityDB, isDirty);
		}


		public ZoneLegionCupMatch GetMatch(int round)
		{
			// Null when no match exists for the round; AddMatch uses the same KEY(round).
			return Query(KEY(round)) as ZoneLegionCupMatch;
		}


		public ZoneLegionCupMatch AddMatch(int round, DData data)
		{
			return New(KEY(round), data) as ZoneLegionCupMatch;
		}
	}
}
