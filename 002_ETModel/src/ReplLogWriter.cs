using System;
using System.Text;

namespace ETModel
{
    /// <summary>
    /// Prints a REPL session to the log, one entry per line; text written without a line end
    /// waits for the next WriteLine. Exceptions go to the error log.
    /// </summary>
    public class ReplLogWriter : IReplWriter
    {
        private readonly StringBuilder m_Line = new StringBuilder();

        public void Write(string value)
        {
            m_Line.Append(value);
        }

        public void WriteLine(string value)
        {
            m_Line.Append(value);
            Log.Info(m_Line.ToString());
            m_Line.Clear();
        }

        public void WriteLine(Exception exception)
        {
            Log.Error(exception);
        }

        public void WriteLine(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }
    }
}
