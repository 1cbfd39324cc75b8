using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	[Collection("Game")]
	public class GameplayTests
	{
		/// <summary>
		/// A changed gameplay domain is on the component's dirty list until it is saved; the save
		/// flushes its changes, takes it off the list and ends the saving mark.
		/// </summary>
		[Fact]
		public async Task SavingADomainFlushesItAndTakesItOffTheDirtyList()
		{
			GameplayComponent gameplay = Game.Scene.AddSingleton<GameplayComponent>();
			try
			{
				BattleLogData domain = GameplayDomain.Create<BattleLogData>("save", new DData());
				domain.Container.New("1");
				Assert.True(gameplay.Dirties.ContainsKey(domain.DomainKey));
				Assert.True(await domain.SaveAsync());
				Assert.False(gameplay.Dirties.ContainsKey(domain.DomainKey));
				Assert.False(domain.IsSaving);
			}
			finally
			{
				Game.Scene.RemoveComponent<GameplayComponent>();
			}
		}
	}
}
