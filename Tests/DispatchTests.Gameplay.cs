using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	public partial class DispatchTests
	{
		/// <summary>
		/// A server asks for a gameplay domain by inner command 1901: a registered domain answers
		/// its data, an unknown key Data_Failed.
		/// </summary>
		[Fact]
		public async Task GameplayDataRequestAnswersTheRegisteredDomainOrDataFailed()
		{
			InnerCommandComponent commands = new InnerCommandComponent();
			commands.Load();
			Assert.True(commands.TryGetValue(1901, out AInnerCommand command));
			Game.Scene.AddSingleton<GameplayComponent>();
			try
			{
				Assert.Equal("Data_Failed", (await command.Handle(new DData("key", "NoSuchDomain"))).QueryString("_msg"));

				BattleLogData domain = GameplayDomain.Create<BattleLogData>("dispatch", new DData());
				Assert.True((await command.Handle(new DData("key", domain.DomainKey))).ContainsKey(BattleLogData.SaveKey.Container));
			}
			finally
			{
				Game.Scene.RemoveComponent<GameplayComponent>();
			}
		}
	}
}
