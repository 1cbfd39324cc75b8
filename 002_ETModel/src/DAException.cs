/*
 * Exception thrown by the batch consumer for serialization, sending and server-reported failures.
 */
using System;

namespace ETModel
{
	public class DAException:Exception
	{
		public DAException(string message):base(message)
		{
		}

		public DAException(string message, Exception innerException):base(message, innerException)
		{
		}
    }
}
