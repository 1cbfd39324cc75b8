using System;

namespace ETModel
{
	/// <summary>
	/// Where a REPL session prints: the telnet client or any other output.
	/// </summary>
	public interface IReplWriter
	{
		void Write(string value);
		void WriteLine(string value);
		void WriteLine(Exception exception);
		void WriteLine(string format, params object[] args);
	}
}
