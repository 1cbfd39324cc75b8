/*
 * Sends each REPL write straight to the console with no buffering, so text from Write shows at
 * once.
 */
using System;

namespace ETModel
{
    /// <summary>
    /// Prints a REPL session to the process's console.
    /// </summary>
    public class ReplConsoleWriter : IReplWriter
    {
        public void Write(string value)
        {
            Console.Write(value);
        }

        public void WriteLine(string value)
        {
            Console.WriteLine(value);
        }

        public void WriteLine(Exception exception)
        {
            Console.WriteLine(exception);
        }

        /// <summary>
        /// Format holds composite placeholders such as {0}, filled from args.
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }
}
