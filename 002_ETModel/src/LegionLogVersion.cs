/*
 * Synced object stored under the "log" key that keeps the legion's log cursor values.
 */
namespace ETModel
{
	public class LegionLogVersion : ILegionObject
	{
		public override string DataKey => "log";


		public LegionLogVersion(DDomain domain, DData db) : base(domain, db)
		{
		}
	}
}
