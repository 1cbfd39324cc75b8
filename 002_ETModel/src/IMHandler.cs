using System;

namespace ETModel
{
	/// <summary>
	/// A handler of one message type, found by its [MessageHandler] attribute.
	/// </summary>
	public interface IMHandler
	{
		ETVoid Handle(Session session, object message);

		Type GetMessageType();
	}
}
