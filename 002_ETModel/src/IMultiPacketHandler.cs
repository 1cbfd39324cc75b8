using System;
using System.IO;

namespace ETModel
{
	/// <summary>
	/// Splits a message too large for one packet and joins the parts on the other side.
	/// </summary>
	public interface IMultiPacketHandler
	{
		void Send(Session session, MemoryStream memoryStream, int perPacketLength);

		void Receive(Session session, int length, int times, in ArraySegment<byte> segment);

		void Append(Session session, in ArraySegment<byte> segment);

		void Receive(Session session, int length, int times, byte[] bytes);

		void Append(Session session, byte[] bytes);
	}
}
