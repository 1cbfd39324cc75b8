/*
 * Registers built-in REPL commands under the provider name "#". The commands turn REPL scripting
 * off or on, show help, and read, delete, clear or list variables held in the execution context's
 * variable store.
 */
using System.Collections.Generic;

namespace ETModel
{
	public class ReplBuiltinCommands : AReplCommandProvider
	{
		public override string Name
		{
			get { return "#"; }
		}
		
		[ReplCommand("repld")]
		public void ReplDisable(ExecutionContext context)
		{
			context.Disable = true;
			// The status line is built from the flag just assigned, so it always reports the state
			// this command set.
			context.Print("是否开启REPL脚本："+(context.Disable?"关闭":"开启"));
		}

		[ReplCommand("reple")]
		public void ReplEnable(ExecutionContext context)
		{
			context.Disable = false;
			context.Print("是否开启REPL脚本："+(context.Disable?"关闭":"开启"));
		}

		[ReplCommand("replh")]
		public void ReplHelp(ExecutionContext context)
		{
			context.Help("*");
		}

		[ReplCommand("get")]
		public object GetVariable(ExecutionContext context,string name)
		{
			return context.Context.GetVariable(name);
		}
		
		[ReplCommand("del")]
		public void DelVariable(ExecutionContext context,string name)
		{
			context.Context.DelVariable(name);
		}

		[ReplCommand("clear")]
		public void ClearVariable(AReplCommandProvider.ExecutionContext context)
		{
			context.Context.ClearVariable();
		}

		[ReplCommand("keys")]
		public IEnumerable<string> GetVariableKeys(ExecutionContext context)
		{
			return context.Context.Variables.Keys;
		}
	}
}
