/*
 * Runs an interactive C# REPL per named context. Each input either goes to a prefix-matched
 * command through a ReplDispatcher or is compiled as a Roslyn script submission that continues the
 * context's previous ScriptState. Contexts are kept by name in a locked static table, with Shared
 * held outside it. A static Resolving handler is raised the first time a context needs its script
 * environment, and Global must be assigned by the time it returns. Script runs within one context
 * are serialized: a run that finds another active parks on a queued ETTask until the active run
 * hands over in its finally block. While a run is active its writer is remembered, so the
 * writer-less Print overloads reach the caller who submitted it, including calls made from the
 * script.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Scripting;
using Microsoft.CodeAnalysis.Scripting.Hosting;
using Microsoft.CodeAnalysis.CSharp.Scripting;

namespace ETModel
{
    public class ReplContext
    {
        /// <summary>
        /// Key in the registry; Create returns the same instance for the same name.
        /// </summary>
        public readonly string Name;

        /// <summary>/// 全局上下文对象/// </summary>
        public object Global;
        /// <summary>/// 静态脚本状态/// </summary>
        public ScriptState ScriptState;
        /// <summary>/// 脚本运行选项/// </summary>
        public ScriptOptions ScriptOptions;
        /// <summary>/// 脚本程序集加载器/// </summary>
        public InteractiveAssemblyLoader AssemblyLoader;

        /// <summary>
        /// Left null until first read through Dispatcher, which then falls back to
        /// ReplDispatcher.Default; Reset nulls it again.
        /// </summary>
        private ReplDispatcher m_Dispatcher;
        /// <summary>
        /// Script runs waiting for the active run to finish, released one at a time in FIFO order
        /// from RunScript's finally block.
        /// </summary>
        private readonly Queue<Worker> m_Workers = new Queue<Worker>(4);
        /// <summary>
        /// Named values kept by the context itself, apart from anything declared inside scripts,
        /// which lives in ScriptState; Reset clears both.
        /// </summary>
        private readonly Dictionary<string, object> m_Variables = new Dictionary<string, object>();
        /// <summary>
        /// Set before Resolving fires, so a context raises the event at most once until the next
        /// Reset.
        /// </summary>
        private bool m_Initialized;

        /// <summary>
        /// Writer of the script run now in progress, or null when none is; it also acts as the busy
        /// flag that makes later runs queue.
        /// </summary>
        private IReplWriter m_ActiveWriter;

        /// <summary>
        /// Roslyn's Script.HasReturnValue is non-public, so it is looked up once by reflection and
        /// invoked per submission in HasReturnValue.
        /// </summary>
        protected static readonly MethodInfo _hasReturnValueMethod = typeof(Script).GetMethod("HasReturnValue",
                    BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>/// 初始化事件/// </summary>
        public static event Action<ReplContext> Resolving
        {
            // Adding a handler replaces whatever was stored, so only the last handler added is
            // invoked; removing clears the field no matter which handler is passed.
            add { s_Resolving = value; }
            remove { s_Resolving = null; }
        }
        private static event Action<ReplContext> s_Resolving;

        /// <summary>
        /// Registry of named contexts; every access locks the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, ReplContext> s_AllContexts = new Dictionary<string, ReplContext>();
        /// <summary>
        /// Built with the private constructor and never added to s_AllContexts, so it does not
        /// appear in All, and Create("Shared") builds a separate instance.
        /// </summary>
        public static readonly ReplContext Shared = new ReplContext("Shared");
        public static ReplContext[] All
        {
            get
            {
                // Copies the values under the lock so callers can iterate while contexts are
                // created or disposed.
                lock (s_AllContexts) return s_AllContexts.Values.ToArray();
            }
        }

        public ReplDispatcher Dispatcher { get => m_Dispatcher ?? (m_Dispatcher = ReplDispatcher.Default); }
        public Dictionary<string, object> Variables => m_Variables;

        private ReplContext(string name)
        {
            Name = name;
        }

        /// <summary>/// 创建repl上下文对象/// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ReplContext Create(string name)
        {
            // Returns the existing context for a name, so repeated calls with the same name share
            // variables, script state and the run queue.
            lock (s_AllContexts)
            {
                var context = default(ReplContext);
                if (!s_AllContexts.TryGetValue(name, out context))
                {
                    context = new ReplContext(name);
                    s_AllContexts.Add(name, context);
                }
                return context;
            }
        }

        /// <summary>
        /// 卸载ReplContext，当重载热更后调用。
        /// </summary>
        public static void Unload()
        {
            // Shared is reset on its own because it is not in the registry; registered contexts
            // are reset but stay registered.
            Shared.Reset();
            foreach (var context in ReplContext.All)
                context.Reset();
        }

        /// <summary>/// 释放上下文对象，并从全部上下文中移除/// </summary>
        public void Dispose()
        {
            // Shared is never reset or unregistered here; any other context is reset and dropped
            // from the registry, and a later Create with the same name builds a fresh one.
            if (this != Shared)
            {
                Reset();
                lock (s_AllContexts)
                    s_AllContexts.Remove(Name);
            }
        }

        /// <summary>
        /// 重置脚本实例:<br/>
        /// 将清理全局对象, 指令调度器, 变量, 静态脚本状态，脚本运行选项，脚本程序集加载器
        /// </summary>
        public void Reset()
        {
            // After this the next RunScript sees m_Initialized false, raises Resolving again and
            // starts a new script state instead of continuing the old one.
            Global = null;
            m_Dispatcher = null;
            m_Initialized = false;

            m_Variables.Clear();
            ScriptState = null;
            ScriptOptions = null;
            AssemblyLoader?.Dispose();
            AssemblyLoader = null;
        }

        /// <summary>
        /// 执行初始化事件
        /// </summary>
        private void Initialize()
        {
            if (!m_Initialized)
            {
                m_Initialized = true;
                // Handlers receive this context and must leave Global assigned, because RunScript
                // and CollectRepl call Global.GetType() right after Initialize.
                s_Resolving?.Invoke(this);
            }
        }

        /// <summary>
        /// A parked script run: only Task is awaited and resolved, and the parked RunScript call
        /// then goes on with its own script and options.
        /// </summary>
        class Worker
        {
            public ETTask Task;
            public string Script;
            public IReplWriter Writer;
        }

        /// <summary>
        /// Thin wrappers over m_Variables; GetVariable returns null both for a missing name and for
        /// a stored null, TryGetVariable tells them apart, and SetVariable overwrites.
        /// </summary>
        public bool TryGetVariable(string name, out object value) { return m_Variables.TryGetValue(name, out value); }
        public object GetVariable(string name) { return m_Variables.TryGetValue(name, out var value) ? value : null; }
        public void SetVariable(string name, object value) { m_Variables[name] = value; }
        public void DelVariable(string name) { m_Variables.Remove(name); }
        public void ClearVariable() { m_Variables.Clear(); }

        /// <summary>
        /// 运行repl的指令
        /// </summary>
        /// <param name="options"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public async ETTask Run(ReplOptions options, string input)
        {
            // Blank input is ignored; the rest is trimmed so command prefixes match from the first
            // non-space character.
            if (string.IsNullOrWhiteSpace(input))
                return;
            input = input.Trim();

            // Input starting with any registered command name goes to the dispatcher, whose
            // exceptions are printed to the caller's writer; everything else runs as C# script.
            if (Dispatcher.Match(input))
            {
                try
                {
                    await Dispatcher.Run(this, options, input);
                }
                catch (Exception e)
                {
                    Print(options.Writer, e);
                }
            }
            else
            {
                await RunScript(options, input);
            }
        }

        /// <summary>
        /// 运行repl的脚本<br/>
        /// 脚本忽略空白字符串
        /// </summary>
        /// <param name="options">运行参数</param>
        /// <param name="script">脚本内容</param>
        /// <returns></returns>
        public async ETTask RunScript(ReplOptions options, string script)
        {
            if (string.IsNullOrWhiteSpace(script))
                return;

            // Disabling affects only the script path; dispatcher commands still run through Run.
            if (options.Disable)
            {
                Print(options.Writer, "Script repl is disable.");
                return;
            }

            try
            {
                // Another run holds m_ActiveWriter, so this call parks on its own ETTask; with A
                // running and B then C arriving, B resumes when A finishes and C when B finishes.
                if (m_ActiveWriter != null)
                {
                    var worker = new Worker
                    {
                        Script = script,
                        Writer = options.Writer,
                        Task = ETTask.Create(),
                    };
                    m_Workers.Enqueue(worker);
                    await worker.Task;
                }

                // Claimed for the rest of this run; every Print without a writer argument,
                // including calls made from the script, writes here.
                m_ActiveWriter = options.Writer;

                // 启动脚本环境
                if (!m_Initialized || ScriptState == null)
                {
                    // A fresh state is needed after a Reset or when the first submission threw
                    // before ScriptState was set; Global is passed as the globals object, so its
                    // public members are in scope for the script.
                    Initialize();
                    var interactiveScript = CSharpScript.Create(script, ScriptOptions, Global.GetType(), AssemblyLoader);
                    ScriptState = await interactiveScript.RunAsync(Global);
                }
                else
                {
                    // Later submissions continue the previous state, so variables and definitions
                    // from earlier inputs stay visible.
                    ScriptState = await ScriptState.ContinueWithAsync(script);
                }

                // Only submissions that yield a value are printed; an ETTask result is awaited
                // first so its result is printed rather than the task.
                if (HasReturnValue)
                {
                    object returnValue = ScriptState.ReturnValue;
                    if (returnValue is ETTask task)
                    {
                        await Print(task);
                    }
                    else
                    {
                        Print(returnValue);
                    }
                }
            }
            catch (Exception e)
            {
                // Compile and runtime errors from the script are printed to the active writer
                // instead of propagating to the caller.
                Print(e);
            }
            finally
            {
                // Frees the slot and releases one queued run, which then claims m_ActiveWriter
                // itself; this runs even when the submission throws, so a failure still hands over
                // to the next run.
                m_ActiveWriter = null;
                if (m_Workers.Count > 0)
                {
                    var worker = m_Workers.Dequeue();
                    worker.Task.SetResult();
                }
            }
        }

        /// <summary>
        /// False before any script has run; otherwise asks the latest submission's Script object
        /// through reflection.
        /// </summary>
        protected bool HasReturnValue => ScriptState != null && (bool)_hasReturnValueMethod.Invoke(ScriptState.Script, null);
        /// <summary>/// 打印任何对象/// </summary>
        /// <param name="value"></param>
        public void Print(object value)
        {
            // These overloads use m_ActiveWriter, which is null outside RunScript, so calls made
            // at that time print nothing.
            Print(m_ActiveWriter, value);
        }
        /// <summary>/// 打印文本/// </summary>
        public void Print(string value)
        {
            Print(m_ActiveWriter, value);
        }
        /// <summary>/// 进行格式化打印文本/// </summary>
        public void Print(string format, params object[] args)
        {
            Print(m_ActiveWriter, format, args);
        }
        /// <summary>/// 打印异常/// </summary>
        public void Print(Exception e)
        {
            Print(m_ActiveWriter, e);
        }
        /// <summary>/// 打印任务/// </summary>
        public ETTask Print(ETTask task)
        {
            return Print(m_ActiveWriter, task);
        }
        /// <summary>
        /// Prefixes each printed line with the current time from DateMgr.Game; nothing is written
        /// when writer is null.
        /// </summary>
        protected static void PrintDate(IReplWriter writer)
        {
            if (writer != null)
                writer.Write("[" + DateMgr.Game.GetFormatTime("yyyy/MM/dd HH:mm:ss") + "]:\t");
        }
        public void Print(IReplWriter writer, object value)
        {
            ReplContext.PrintDate(writer);
            if (writer != null) writer.WriteLine(PrettyPrinter.Format(value));
        }
        public void Print(IReplWriter writer, string value)
        {
            ReplContext.PrintDate(writer);
            // A null string prints as the word null.
            if (writer != null) writer.WriteLine(value ?? "null");
        }
        public void Print(IReplWriter writer, string format, params object[] args)
        {
            ReplContext.PrintDate(writer);
            if (writer != null) writer.WriteLine(format, args);
        }
        public void Print(IReplWriter writer, Exception e)
        {
            ReplContext.PrintDate(writer);
            if (writer != null) writer.WriteLine(e);
        }

        public async ETTask Print(IReplWriter writer, ETTask task)
        {
            // The exact type check means a bare ETTask is awaited with nothing printed. Each
            // listed generic result type is awaited and its result printed: a string result
            // through the string overload, others through the object overload. Since ETTask<T> is
            // a class, ETTask<object> matches only that exact type, and any other result type is
            // awaited without printing.
            if (task.GetType() == typeof(ETTask))
                await task;
            else if (task is ETTask<string> stask)
                Print(writer, await stask);
            else if (task is ETTask<bool> btask)
                Print(writer, await btask);
            else if (task is ETTask<int> ntask)
                Print(writer, await ntask);
            else if (task is ETTask<DData> pbtask)
                Print(writer, await pbtask);
            else if (task is ETTask<long> ltask)
                Print(writer, await ltask);
            else if (task is ETTask<float> ftask)
                Print(writer, await ftask);
            else if (task is ETTask<double> dtask)
                Print(writer, await dtask);
            else if (task is ETTask<object> otask)
                Print(writer, await otask);
            else await task;
        }

        /// <summary>
        /// Help text lists the dispatcher commands first, then the public properties and methods of
        /// Global filtered by pattern.
        /// </summary>
        public string Help(string pattern = "*")
        {
            var builder = new System.Text.StringBuilder();
            Dispatcher.Collect(builder, pattern);
            CollectRepl(builder, pattern);
            return builder.ToString();
        }
        /// <summary>
        /// How the word from a help pattern is compared: All shows everything, Head tests a prefix,
        /// Middle a substring and Tail a suffix.
        /// </summary>
        private enum MatchType
        {
            All, Head, Middle, Tail
        }
        private void CollectRepl(System.Text.StringBuilder builder, string pattern)
        {
            // Raises Resolving if needed so that Global exists before its members are listed.
            Initialize();
            var word = GetMatchWord(pattern);
            var type = GetMatchType(pattern);
            builder.AppendLine();
            builder.AppendLine("REPL脚本支持的全局指令：");
            {
                // Properties and methods are each sorted by name, e.g. Alpha before Beta, and
                // shown as type followed by name.
                var properties = Global.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                Array.Sort(properties, (l, r) => string.Compare(l.Name, r.Name));
                foreach (var property in properties)
                    if (Match(property.Name, type, word))
                    {
                        builder.Append("  ");
                        GetTypeName(builder, property.PropertyType);
                        builder.AppendLine($" {property.Name}");
                    }
            }
            {
                // GetMethods also returns property accessors and inherited object members; Match
                // drops names beginning with get_.
                var methods = Global.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
                Array.Sort(methods, (l, r) => string.Compare(l.Name, r.Name));
                foreach (var method in methods)
                    if (Match(method.Name, type, word))
                    {
                        builder.Append("  ");
                        GetTypeName(builder, method.ReturnType);
                        builder.Append(' ');
                        builder.Append(method.Name);
                        builder.Append('(');
                        var parameters = method.GetParameters();
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            if (i != 0) builder.Append(", ");
                            var parameter = parameters[i];
                            GetTypeName(builder, parameter.ParameterType);
                            builder.Append(' ');
                            builder.Append(parameter.Name);
                            if (parameter.HasDefaultValue)
                            {
                                builder.Append(" = ");
                                // Default values are appended through their ToString, and a null
                                // default is written as null.
                                builder.Append(parameter.DefaultValue ?? "null");
                            }
                        }
                        builder.Append(')');
                        builder.AppendLine();
                    }
            }
        }
        private void GetTypeName(System.Text.StringBuilder builder, Type type)
        {
            if (!type.IsGenericType)
            {
                builder.Append(type.Name);
            }
            else
            {
                // Strips the arity suffix, so a List`1 of Int32 prints as List<Int32>; type
                // arguments use their plain Name, so nested generics keep their backtick form.
                builder.Append(type.Name.Substring(0, type.Name.IndexOf('`')));
                builder.Append('<');
                var args = type.GetGenericArguments();
                for (int i = 0; i < args.Length; i++)
                {
                    if (i != 0) builder.Append(", ");
                    builder.Append(args[i].Name);
                }
                builder.Append('>');
            }
        }

        private bool Match(string name, MatchType type, string word)
        {
            if (name.StartsWith("get_"))
                return false;
            // A null or empty word matches every name that passed the get_ check.
            if (string.IsNullOrEmpty(word))
                return true;
            switch (type)
            {
                case MatchType.Head: return name.StartsWith(word);
                case MatchType.Tail: return name.EndsWith(word);
                case MatchType.Middle: return name.Contains(word);
                default: return true;
            }
        }
        private string GetMatchWord(string pattern)
        {
            if (string.IsNullOrEmpty(pattern) || pattern == "*")
                return null;
            // Takes the first non-empty piece between asterisks: foo* and *foo* give foo, a*b
            // gives a, and ** gives the empty string, which matches everything.
            var arr = pattern.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length >= 1) return arr[0];
            return string.Empty;
        }

        /// <summary>
        /// Chosen by where the asterisks sit: foo or foo* is Head, *foo* is Middle, *foo is Tail;
        /// together with GetMatchWord, a*b acts as prefix a.
        /// </summary>
        private MatchType GetMatchType(string pattern)
        {
            if (string.IsNullOrEmpty(pattern) || pattern == "*")
                return MatchType.All;
            if (!pattern.StartsWith("*"))
                return MatchType.Head;
            if (pattern.EndsWith("*"))
                return MatchType.Middle;
            return MatchType.Tail;
        }
    }
}
