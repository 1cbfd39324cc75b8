using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A role command of this assembly (DispatchTests adds it to the event system): the first
	/// commit's commands build only with the rest of the hotfix.
	/// </summary>
	public class DispatchRoleCommandProbe : RoleCommand
	{
		public override ushort GetMsgID() => 65000;
	}

	public partial class DispatchTests
	{
		[Fact]
		public void RoleCommandsAreFoundByMessageIdUntilSwitchedOff()
		{
			CommandComponent commands = new CommandComponent();
			commands.Load();
			Assert.True(commands.TryGetValue(65000, out RoleCommand command));
			Assert.IsType<DispatchRoleCommandProbe>(command);
			Assert.Equal("65000/DispatchRoleCommandProbe", commands.Names[65000]);

			commands.Disable(65000);
			Assert.False(commands.TryGetValue(65000, out _));
			commands.Restore(65000);
			Assert.True(commands.TryGetValue(65000, out _));
		}
	}
}
