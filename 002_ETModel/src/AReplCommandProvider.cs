/*
 * Turns the public methods of a subclass into REPL commands. An input line must start with the
 * provider's Name, followed by a command name and an optional parenthesized argument list. Each
 * argument is deserialized from its text, and an overload is chosen first by exact runtime type
 * and then by implicit conversion. MethodInvoker caches parameter metadata, supplies
 * ExecutionContext and default values, invokes the method and lets RunCore print any result.
 * Initialize must run before the regexes or the lookup are used; Run and Collect both call it
 * first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ETModel
{
    public abstract class AReplCommandProvider: IReplCommand
    {
        /// <summary>
        /// Prefix that every input must begin with; it is placed into the name pattern as raw regex
        /// text.
        /// </summary>
        public abstract string Name { get; }
        
        protected Regex m_NameRegex;
        protected Regex m_ArgsRegex;
        protected ILookup<string, MethodInvoker> m_LazyCommands;

        protected virtual void Initialize()
        {
            // The lookup doubles as the "initialized" marker; CompareExchange keeps the first
            // published lookup if two callers initialize at once.
            if (m_LazyCommands != null) return;
            
            // The command name is the run of word characters after Name; if a "(" follows, the
            // rest up to a closing ")" at the end of input becomes "arguments". With Name "gm",
            // "gmAdd(1, \"x\")" yields name "Add" and arguments `1, "x"`, while "gmList" yields
            // name "List" and empty arguments.
            m_NameRegex = new Regex($"^{Name}(?<name>\\w+)\\s*(?(\\()\\(\\s*(?<arguments>.*)\\)$)");
            // Each argument is a quoted string without inner quotes, a [..] or {..} block with no
            // nested closer, or a run of word characters, dots, plus or minus signs, with an
            // optional trailing comma; `1, "x", [2,3]` gives three matches.
            m_ArgsRegex = new Regex(@"\s*(?<argument>""([^""]*)""|\[[^]]*\]|{[^}]*}|[\w.+-]+)\s*,?");
            
            // Only public instance methods declared on the concrete type itself count, and
            // property or event accessors are skipped because they are special names. Overloads
            // sharing a key end up in one group.
            var commands = GetType()
                    .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where((v) => !v.IsSpecialName)
                    .ToLookup((method) => {
                        var name = method.Name;
                        var attribute = method.GetCustomAttribute<ReplCommandAttribute>();
                        // A non-empty alias replaces the method name as the command key; otherwise
                        // the method name is used.
                        if (attribute != null && !string.IsNullOrEmpty(attribute.Alias)) {
                            name = attribute.Alias;
                        }
                        return name;
                    }, (method) => {
                        return new MethodInvoker(method);
                    });
            Interlocked.CompareExchange(ref m_LazyCommands, commands, null);
        }

        public ETTask Run(ReplContext context, ReplOptions options, string input)
        {
            Initialize();
            return RunCore(context, options, input);
        }

        protected virtual async ETTask RunCore(ReplContext context, ReplOptions options, string input)
        {
            var match = m_NameRegex.Match(input);
            if (!match.Success) throw new FormatException("指令格式不正确");

            var name = match.Groups["name"].Value;
            // The lookup uses the default string comparer, so command names are case-sensitive.
            if (!m_LazyCommands.Contains(name)) throw new NotSupportedException("未支持的指令：" + Name + name);

            var line = match.Groups["arguments"].Value;
            object[] args = null;            
            // Empty or blank argument text leaves args null, which matches only methods whose
            // non-context parameters all have defaults.
            if (!string.IsNullOrWhiteSpace(line)) {
                var matches = m_ArgsRegex.Matches(line);
                if (matches.Count > 0) {
                    args = new object[matches.Count];
                    var index = 0;
                    foreach (Match item in matches) {
                        try {
                            // On failure, the raw argument text is attached to an
                            // ArgumentException, with the original error as the inner exception.
                            var arg = Serializer.JsonText.Deserialize(item.Groups["argument"].Value, 0);
                            args[index++] = arg;
                        }
                        catch (Exception e) {
                            throw new ArgumentException("参数解析异常：" + item.Groups["argument"].Value, e);
                        }
                    }
                }
            }

            // Two passes: the first needs each argument's runtime type to equal the parameter
            // type, the second accepts implicit conversions. Within a pass, the first overload in
            // lookup order wins.
            MethodInvoker command = null;
            foreach (var method in m_LazyCommands[name]) {
                if (method.Match(args)) {
                    command = method;
                    break;
                }
            }
            if (command == null) {
                foreach (var method in m_LazyCommands[name]) {
                    if (method.Match(args, false)) {
                        command = method;
                        break;
                    }
                }
            }
            if (command == null) throw new NotSupportedException("无效的指令参数列表：" + line);
            
            var result = command.Invoke(this, context, options, args);
            // Methods returning void or ETVoid print nothing; an ETTask result is awaited through
            // the context, and any other value, including null, is printed directly.
            if (command.HasReturnValue) {
                if (result is ETTask task) {
                    await context.Print(options.Writer, task);
                }
                else {
                    context.Print(options.Writer, result);
                }
            }
        }

        public void Collect(StringBuilder builder)
        {
            builder.AppendLine();
            builder.AppendLine($"指令集({Name})支持的指令：");
            Initialize();
            foreach (var methods in m_LazyCommands) {
                foreach (var method in methods) {
                    builder.Append("  ");
                    builder.Append(Name);
                    builder.Append(methods.Key);
                    // Parentheses are shown when the key is the method's own name or the method
                    // takes user arguments, so an aliased parameterless method is listed as its
                    // bare alias.
                    if (methods.Key == method.Name || method.ParamsCount > 0) {
                        builder.Append('(');
                        method.Collect(builder);
                        builder.Append(')');
                    }
                    builder.AppendLine();
                }
            }
        }

        /// <summary>
        /// Handed to command methods that declare a parameter of this type; such parameters are
        /// filled automatically and never consume a user argument.
        /// </summary>
        public class ExecutionContext 
        {
            public readonly ReplContext Context;
            public readonly ReplOptions Options;

            protected readonly IReplWriter m_Writer;

            public ExecutionContext(ReplContext context, ReplOptions options)
            {
                this.Context = context;
                this.Options = options;
                // The writer is captured once, so replacing options.Writer later does not affect
                // this instance.
                m_Writer = options.Writer;
            }

            public bool Disable
            {
                // Disable reads and writes straight through to the shared options object.
                get => Options.Disable;
                set => Options.Disable = value;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Print(object value)
            {
                Context.Print(m_Writer, value);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Print(string value)
            {
                Context.Print(m_Writer, value);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Print(string format, params object[] args)
            {
                Context.Print(m_Writer, format, args);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Print(Exception e)
            {
                Context.Print(m_Writer, e);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask Print(ETTask task)
            {
                return Context.Print(m_Writer, task);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Help(string pattern = "*")
            {
                // The default "*" pattern is passed to Context.Help, whose output is then printed.
                Context.Print(m_Writer, Context.Help(pattern));
            }
        }

        /// <summary>
        /// Wraps one command method and caches its parameters; counts and HasReturnValue are filled
        /// lazily on first use.
        /// </summary>
        protected class MethodInvoker
        {
            public readonly MethodInfo Method;

            public string Name => Method.Name;
            
            public int ParamsCount
            {
                get
                {
                    Initialize();
                    return m_ParamsCount;
                }
            }

            public int NonDefaultParamsCount
            {
                get
                {
                    Initialize();
                    return m_NonDefaultParamsCount;
                }
            }

            /// <summary>
            /// Valid only after Initialize has run; RunCore reads it after Invoke, which
            /// initializes first.
            /// </summary>
            public bool HasReturnValue { get; private set; }

            protected int m_ParamsCount;
            protected int m_NonDefaultParamsCount;
            protected ParameterInfo[] m_Parameters;

            public MethodInvoker(MethodInfo method)
            {
                this.Method = method;
            }

            private void Initialize()
            {
                if (m_Parameters != null) return;
                
                // ETVoid is treated like void, so such commands print no result.
                HasReturnValue = Method.ReturnType != typeof(void) && Method.ReturnType != typeof(ETVoid);
                m_Parameters = Method.GetParameters();

                int paramsCount = 0, nonDefaultParamsCount = 0;
                foreach (var param in m_Parameters) {
                    // ExecutionContext parameters are left out of both counts because callers
                    // never supply them.
                    if (param.ParameterType == typeof(ExecutionContext)) {
                        continue;
                    }

                    ++paramsCount;
                    if (!param.HasDefaultValue) ++nonDefaultParamsCount;
                }
                
                m_ParamsCount = paramsCount;
                m_NonDefaultParamsCount = nonDefaultParamsCount;
            }

            public bool Match(object[] args, bool exactly = true)
            {
                Initialize();
                if (args == null) return m_NonDefaultParamsCount == 0;
                // For (ExecutionContext ctx, int a, string b = "") the counts are 2 and 1, so one
                // or two arguments are accepted.
                if (args.Length < m_NonDefaultParamsCount || args.Length > m_ParamsCount) return false;

                var argIndex = 0;
                foreach (var param in m_Parameters) {
                    // Parameters left after the arguments run out need no check, because the count
                    // test guarantees they have defaults.
                    if (argIndex >= args.Length) break;
                    var paramType = param.ParameterType;
                    if (paramType == typeof(ExecutionContext)) {
                        continue;
                    }
                    
                    var v = args[argIndex++];
                    // Null fits reference types and Nullable<T>, but not other value types.
                    if (v == null) {
                        if (paramType.IsValueType && (!paramType.IsGenericType || paramType.GetGenericTypeDefinition() != typeof(Nullable<>)))
                            return false;
                    }
                    else {
                        if (!Compare(paramType, v.GetType(), exactly)) return false;
                    }
                }

                return true;
            }
            
            protected static bool Compare(Type lhs, Type rhs, bool exactly = true)
            {
                if (lhs == rhs) return true;
                if (exactly) return false;
                // Non-exact matching is delegated to Reflection.IsImplictFrom with the parameter
                // type first and the argument type second.
                return Reflection.IsImplictFrom(lhs, rhs);
            }

            public object Invoke(object owner, ReplContext context, ReplOptions options, [MaybeNull] object[] args)
            {
                Initialize();
                
                // A method without parameters is invoked with a null argument array.
                if (m_Parameters.Length == 0) return Method.Invoke(owner, null);
                var parameters = new object[m_Parameters.Length];
                var paramIndex = 0;
                if (args != null) {
                    // Walks the arguments in order; when the parameter at the current slot is
                    // ExecutionContext, a new one is inserted there without consuming an argument.
                    for (int argIndex = 0, argCount = args.Length; argIndex < argCount;) {
                        if (m_Parameters[paramIndex].ParameterType == typeof(ExecutionContext)) {
                            parameters[paramIndex++] = new ExecutionContext(context, options);
                            continue;
                        }

                        var arg = args[argIndex++];
                        if (arg == null) {
                            parameters[paramIndex++] = arg;                        
                        }
                        else {
                            parameters[paramIndex++] = arg;
                        }                    
                    }
                }
                // Trailing slots get a fresh ExecutionContext or their declared default; any other
                // slot stays null. This relies on Match having accepted the argument count.
                for (int i = paramIndex, count = parameters.Length; i < count; ++i) {
                    var param = m_Parameters[i];
                    if (param.ParameterType == typeof(ExecutionContext)) {
                        parameters[i] = new ExecutionContext(context, options);
                    }
                    else if (param.HasDefaultValue) {
                        parameters[i] = param.DefaultValue;
                    }
                }
                
                return Method.Invoke(owner, parameters);
            }

            public void Collect(StringBuilder builder)
            {
                // Removes the arity suffix at the backtick and lists the generic arguments by
                // their plain Name, so List`1 of Int32 prints as "List<Int32>", while a nested
                // generic argument keeps its backtick form.
                static void Collect(StringBuilder builder, Type type)
                {
                    if (!type.IsGenericType) {
                        builder.Append(type.Name);
                        return;
                    }
                    builder.Append(type.Name.Substring(0, type.Name.IndexOf('`')));
                    builder.Append('<');
                    var args = type.GetGenericArguments();
                    for (int i = 0; i < args.Length; ++i) {
                        if (i != 0) builder.Append(", ");
                        builder.Append(args[i].Name);
                    }
                    builder.Append('>');
                }
                
                Initialize();
                var paramsCount = 0;
                foreach (var param in m_Parameters) {
                    if (param.ParameterType == typeof(ExecutionContext)) {
                        continue;
                    }

                    if (paramsCount++ != 0) builder.Append(", ");
                    Collect(builder, param.ParameterType);
                    builder.Append(' ');
                    builder.Append(param.Name);
                    if (param.HasDefaultValue) {
                        builder.Append(" = ");
                        // A null default is written as "null"; other defaults are appended through
                        // StringBuilder.Append(object).
                        builder.Append(param.DefaultValue ?? "null");
                    }
                }
            }
        }
    }
}
