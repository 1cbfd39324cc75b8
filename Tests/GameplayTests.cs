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

		/// <summary>
		/// Clearing a domain (a theme run from an earlier start) empties every part and leaves the
		/// emptied parts dirty, so the cleared state is what gets saved.
		/// </summary>
		[Fact]
		public void ClearingADomainEmptiesItsPartsAndMarksThemDirty()
		{
			AreaLuckyCode domain = GameplayDomain.Create<AreaLuckyCode>("clear", new DData("p1", new DData("p1", 5L)));
			Assert.Equal(5L, domain.Profile.Version);
			Assert.False(domain.IsDirty);
			domain.Clear();
			Assert.Equal(0L, domain.Profile.Version);
			Assert.True(domain.IsDirty);
		}
	}
}
