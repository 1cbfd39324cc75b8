/*
 * Defines a domain that saves one part, a container of battle log entries under key p1; Import
 * creates that container from the loaded data and keeps it in Container.
 */
namespace ETModel
{
	public class BattleLogData : DistGameplayDomain
	{
		protected override string[] DataKeys => BattleLogData.SaveKey.All;
	
		public class SaveKey
		{
			public const string Container = "p1";
			public static readonly string[] All = new string[]{Container};
		}

		public BattleLogDataContainer Container;

		public BattleLogData() : base(nameof(BattleLogData))
		{
		}

		protected override void Import(DData data)
		{
			Container = AddDContainer(new BattleLogDataContainer(this, data));
		}
	}
}
