using System.Threading;

namespace ETModel
{
    /// <summary>
    /// Reads commands from the console and runs them in the shared REPL context.
    /// </summary>
    public class ConsoleComponent : SingleComponent<ConsoleComponent>
    {
        public ReplContext Context;
        public ReplOptions Options;
        public string Prompt;
        public CancellationTokenSource CancellationTokenSource;
    }
}
