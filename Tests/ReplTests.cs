/*
 * Checks that a line beginning with a command of the REPL's set is run as that command rather than
 * as script. The captured answers are read by index, so each run here must print exactly one line.
 */
using System;
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	public class ReplTests
	{
		private class Lines : IReplWriter
		{
			public readonly List<string> All = new List<string>();

			/// <summary>
			/// Partial writes are dropped, so All counts only WriteLine calls and the indexes below
			/// line up with the runs.
			/// </summary>
			public void Write(string value) { }
			public void WriteLine(string value) { All.Add(value); }
			public void WriteLine(Exception exception) { All.Add(exception.Message); }
			public void WriteLine(string format, params object[] args) { All.Add(string.Format(format, args)); }
		}

		[Fact]
		public void ALineStartingWithACommandSetNameRunsItsCommandAndPrintsTheAnswer()
		{
			ReplContext context = ReplContext.Create(nameof(ReplTests));
			Lines lines = new Lines();
			ReplOptions options = new ReplOptions(lines);
			try
			{
				// The surrounding spaces are accepted, and the command finishes within Run.
				Assert.True(context.Run(options, "  #repld ").IsCompleted);
				Assert.True(options.Disable);
				Assert.Equal("是否开启REPL脚本：关闭", lines.All[0]);

				context.SetVariable("x", 5L);
				context.Run(options, "#get(\"x\")");
				Assert.Equal("5", lines.All[1]);

				// an unknown command of the set, and a known one with too many arguments
				context.Run(options, "#nosuch");
				Assert.Equal("未支持的指令：#nosuch", lines.All[2]);
				context.Run(options, "#repld(1)");
				Assert.Equal("无效的指令参数列表：1", lines.All[3]);
			}
			finally
			{
				context.Dispose();
			}
		}
	}
}
