using System.Text;

namespace ETModel
{
	/// <summary>
	/// A REPL command set; ReplDispatcher picks it when the input starts with Name.
	/// </summary>
	public interface IReplCommand
	{
		string Name { get; }

		ETTask Run(ReplContext context, ReplOptions options, string input);

		void Collect(StringBuilder builder);
	}
}
