/*
 * Wires the REPL component for running C# scripts. Awake creates options that write to the log,
 * and both Awake and reload call ReplSystem.Load. Load registers built-in and provided commands on
 * the default dispatcher, subscribes Resolve to ReplContext.Resolving and unloads the shared
 * context. Resolve fills a context with the script globals, an assembly loader and script options
 * that reference the model and hotfix assemblies. Run passes each input line to the shared
 * context.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ReplComponentAwakeSystem : AwakeSystem<ReplComponent>
    {
        public override void Awake(ReplComponent self)
        {
            self.Options = new ReplOptions(new ReplLogWriter(), false);
            self.Load();
        }
    }

    [ObjectSystem]
    public class ReplComponentLoadSystem : LoadSystem<ReplComponent>
    {
        public override void Load(ReplComponent self)
        {
            self.Load();
        }
    }

    public static class ReplSystem
    {
        public static void Load(this ReplComponent self)
        {
            ReplDispatcher.Default.WithCommands(new IReplCommand[]
            {
                new ReplBuiltinCommands(),
                new ReplCommandProvider()
            });

            ReplContext.Resolving += Resolve;
            ReplContext.Unload();
        }

        public static ETTask Run(this ReplComponent self, string input)
        {
            return ReplContext.Shared.Run(self.Options, input);
        }
        
        private static void Resolve(ReplContext context)
        {
            context.Global = new Repl(context);

            context.AssemblyLoader = new Microsoft.CodeAnalysis.Scripting.Hosting.InteractiveAssemblyLoader();
            // Registers the loaded hotfix assembly with the loader so that script code can resolve
            // it.
            context.AssemblyLoader.RegisterDependency(Game.EventSystem.Get("ETHotfix"));
            
            // Metadata references resolve relative to the current directory, and the listed
            // imports let scripts use System, LINQ, ETModel and ETHotfix types without qualifying
            // them.
            context.ScriptOptions = Microsoft.CodeAnalysis.Scripting.ScriptOptions.Default
                .WithMetadataResolver(Microsoft.CodeAnalysis.Scripting.ScriptMetadataResolver.Default.WithBaseDirectory(Environment.CurrentDirectory))
                .AddReferences((typeof(ReplComponent).Assembly))
                .AddReferences(Microsoft.CodeAnalysis.MetadataReference.CreateFromFile(DllHelper.HotfixFile))
                .AddImports("System", "System.Collections.Generic", "System.IO", "System.Linq", nameof(ETModel), "ETHotfix");
        }
    }
}
