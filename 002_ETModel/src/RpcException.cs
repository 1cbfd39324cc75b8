using System;

namespace ETModel
{
	/// <summary>
	/// Thrown to the caller of Session.Call when the session goes away before the reply comes.
	/// Error is the session's error: a socket error (100000 or below) when the connection failed,
	/// a larger code when the session was closed for another reason.
	/// </summary>
	public class RpcException: Exception
	{
		public int Error { get; }

		public RpcException(int error, string message): base($"Error: {error} Message: {message}")
		{
			this.Error = error;
		}
	}
}
