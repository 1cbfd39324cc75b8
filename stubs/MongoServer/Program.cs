// Stands in for a MongoDB server: listens on 127.0.0.1 (port from the first argument, default 27017) and speaks the wire protocol of MongoDB.Driver 2.30.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;

namespace MongoServer
{
	public static class Program
	{
		private const int OP_REPLY = 1;
		private const int OP_QUERY = 2004;
		private const int OP_MSG = 2013;
		// OP_MSG flag bits
		private const uint ChecksumPresent = 1;
		private const uint MoreToCome = 2;

		private static int lastConnectionId;
		private static int lastRequestId;

		public static async Task Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 27017;
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine($"MongoServer listening on 127.0.0.1:{port}");
			var store = new Store();
			while (true)
			{
				TcpClient client = await listener.AcceptTcpClientAsync();
				_ = Serve(client, store, Interlocked.Increment(ref lastConnectionId));
			}
		}

		private static async Task Serve(TcpClient client, Store store, int connectionId)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				var header = new byte[16];
				try
				{
					while (await stream.ReadAtLeastAsync(header, 16, false) == 16)
					{
						int length = BitConverter.ToInt32(header, 0);
						int requestId = BitConverter.ToInt32(header, 4);
						int opCode = BitConverter.ToInt32(header, 12);
						var body = new byte[length - 16];
						await stream.ReadExactlyAsync(body);
						byte[] reply = Handle(store, connectionId, requestId, opCode, body);
						if (reply != null)
							await stream.WriteAsync(reply);
					}
				}
				catch (IOException)
				{
					// the client went away
				}
			}
		}

		private static byte[] Handle(Store store, int connectionId, int requestId, int opCode, byte[] body)
		{
			var reader = new BinaryReader(new MemoryStream(body));
			if (opCode == OP_QUERY)
			{
				// Only the legacy handshake comes this way: a command on "<db>.$cmd".
				reader.ReadInt32(); // flags
				string fullName = ReadCString(reader);
				reader.ReadInt32(); // numberToSkip
				reader.ReadInt32(); // numberToReturn
				BsonDocument query = ReadDocument(reader);
				if (query.Contains("$query"))
					query = query["$query"].AsBsonDocument;
				query["$db"] = fullName.Substring(0, fullName.IndexOf('.'));
				BsonDocument result = store.Run(query, connectionId);
				return Message(requestId, OP_REPLY, w =>
				{
					w.Write(0); // responseFlags
					w.Write(0L); // cursorID
					w.Write(0); // startingFrom
					w.Write(1); // numberReturned
					w.Write(result.ToBson());
				});
			}
			if (opCode == OP_MSG)
			{
				uint flags = reader.ReadUInt32();
				// When the checksum flag is set, the last four bytes are only skipped and never
				// checked. This is unlike a MongoDB server, which verifies the CRC-32C checksum.
				long end = body.Length - ((flags & ChecksumPresent) != 0 ? 4 : 0);
				BsonDocument command = null;
				var sequences = new BsonDocument();
				while (reader.BaseStream.Position < end)
				{
					byte kind = reader.ReadByte();
					if (kind == 0)
					{
						command = ReadDocument(reader);
						continue;
					}
					// kind 1: a document sequence, e.g. the "documents" of an insert
					long start = reader.BaseStream.Position;
					int size = reader.ReadInt32();
					string identifier = ReadCString(reader);
					var documents = new BsonArray();
					while (reader.BaseStream.Position < start + size)
						documents.Add(ReadDocument(reader));
					sequences[identifier] = documents;
				}
				command.AddRange(sequences);
				BsonDocument result = store.Run(command, connectionId);
				if ((flags & MoreToCome) != 0)
					return null;
				return Message(requestId, OP_MSG, w =>
				{
					// A reply never sets any flag bits and never carries a checksum, whatever the
					// request's flags were.
					w.Write(0u); // flagBits
					w.Write((byte)0);
					w.Write(result.ToBson());
				});
			}
			throw new IOException($"unsupported opCode {opCode}");
		}

		private static byte[] Message(int responseTo, int opCode, Action<BinaryWriter> writeBody)
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(0); // messageLength, set below
			w.Write(Interlocked.Increment(ref lastRequestId));
			w.Write(responseTo);
			w.Write(opCode);
			writeBody(w);
			w.Seek(0, SeekOrigin.Begin);
			w.Write((int)stream.Length);
			return stream.ToArray();
		}

		private static string ReadCString(BinaryReader reader)
		{
			var bytes = new MemoryStream();
			byte b;
			while ((b = reader.ReadByte()) != 0)
				bytes.WriteByte(b);
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		private static BsonDocument ReadDocument(BinaryReader reader)
		{
			int size = reader.ReadInt32();
			reader.BaseStream.Position -= 4;
			return BsonSerializer.Deserialize<BsonDocument>(reader.ReadBytes(size));
		}
	}
}
