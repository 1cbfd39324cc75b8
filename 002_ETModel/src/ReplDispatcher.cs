/*
 * Routes REPL input to commands keyed by a name prefix. Match tells whether any key starts the
 * input. Run picks the command with the longest matching key and calls it with the context and
 * options. The command table is a plain dictionary that can be replaced, extended or cleared.
 * Default is the instance ReplContext falls back to when it has no dispatcher of its own.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Repl 指令调度器<br/>
    /// 按输入的指令前缀分发到具体的指令处理
    /// </summary>
    public class ReplDispatcher
    {
        /// <summary>
        /// Built once with the built-in command set and shared by every context that reads
        /// Dispatcher without having its own.
        /// </summary>
        public static readonly ReplDispatcher Default = new ReplDispatcher(new ReplBuiltinCommands());

        private readonly Dictionary<string, IReplCommand> m_Commands = new Dictionary<string, IReplCommand>();

        public ICollection<string> Keys => m_Commands.Keys;
        public ICollection<IReplCommand> Values => m_Commands.Values;

        public ReplDispatcher() { }

        public ReplDispatcher(params IReplCommand[] providers) { AddCommands(providers); }

        public IReplCommand GetCommand(string name)
        {
            return m_Commands.TryGetValue(name, out IReplCommand command) ? command : null;
        }
        public void WithCommands(params IReplCommand[] commands)
        {
            // Replaces the whole table; as in AddCommands, a duplicate Name throws from
            // Dictionary.Add and leaves the commands added before it in place.
            m_Commands.Clear();
            foreach (var command in commands)
                m_Commands.Add(command.Name, command);
        }
        public void WithCommands(IEnumerable<IReplCommand> commands)
        {
            m_Commands.Clear();
            foreach (var command in commands)
                m_Commands.Add(command.Name, command);
        }
        public void AddCommands(params IReplCommand[] commands)
        {
            foreach (var command in commands)
                m_Commands.Add(command.Name, command);
        }
        public void AddCommands(IEnumerable<IReplCommand> commands)
        {
            foreach (var command in commands)
                m_Commands.Add(command.Name, command);
        }
        public void Remove(string name)
        {
            m_Commands.Remove(name);
        }
        public void Clear()
        {
            m_Commands.Clear();
        }
        /// <summary>
        /// 当前输入能否匹配已知指令
        /// </summary>
        /// <param name="input"></param>
        /// <returns>返回是否匹配</returns>
        public bool Match(string input)
        {
            if (string.IsNullOrEmpty(input))
                return false;
            foreach (var kv in m_Commands)
            {
                // Prefix test only, so a key such as h also matches help and hello.
                if (input.StartsWith(kv.Key))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 运行repl的指令
        /// </summary>
        /// <param name="context">脚本运行对象</param>
        /// <param name="options">运行参数</param>
        /// <param name="input">输入内容</param>
        /// <returns></returns>
        public ETTask Run(ReplContext context, ReplOptions options, string input)
        {
            var len = 0;
            IReplCommand command = null;
            foreach (var kv in m_Commands)
            {
                // Longest matching key wins: with keys h and help, input help foo runs the help
                // command. Requires Match(input) to be true, which ReplContext.Run checks before
                // calling.
                if (input.StartsWith(kv.Key) && kv.Key.Length > len)
                {
                    command = kv.Value;
                    len = kv.Key.Length;
                }
            }
            return command.Run(context, options, input);
        }

        public void Collect(System.Text.StringBuilder builder, string pattern = "*")
        {
            // Each command appends its own help text to builder.
            foreach (var kv in m_Commands) kv.Value.Collect(builder);
        }
    }
}
