/*
 * Checks that CommandComponent.Load registers role commands by message id, here 4239 with its
 * name, and that Disable hides a command until Restore brings it back.
 */
using ETModel;
using Xunit;

namespace Tests
{
	public partial class DispatchTests
	{
		[Fact]
		public void RoleCommandsAreFoundByMessageIdUntilSwitchedOff()
		{
			CommandComponent commands = new CommandComponent();
			commands.Load();
			Assert.True(commands.TryGetValue(4239, out RoleCommand command));
			Assert.Equal("ETHotfix.CMD_EMBLEM_LOCK", command.GetType().FullName);
			Assert.Equal("4239/CMD_EMBLEM_LOCK", commands.Names[4239]);

			commands.Disable(4239);
			Assert.False(commands.TryGetValue(4239, out _));
			commands.Restore(4239);
			Assert.True(commands.TryGetValue(4239, out _));
		}
	}
}
