// Stands in for a MongoDB server's command layer: the commands MongoDB.Driver 2.30 sends for the model's calls, on collections held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoServer
{
	public class Store
	{
		private class Collection
		{
			public readonly List<BsonDocument> Documents = new List<BsonDocument>();
			public readonly List<BsonDocument> Indexes = new List<BsonDocument> { IndexSpec(new BsonDocument("_id", 1), "_id_") };
		}

		private class Cursor
		{
			public string Ns;
			public Queue<BsonDocument> Rest;
		}

		private readonly Dictionary<string, Collection> collections = new Dictionary<string, Collection>();
		private readonly Dictionary<long, Cursor> cursors = new Dictionary<long, Cursor>();
		private long lastCursorId;

		/// <summary>Runs one command; connections run theirs one at a time.</summary>
		public BsonDocument Run(BsonDocument command, int connectionId)
		{
			string name = command.GetElement(0).Name;
			string db = command.GetValue("$db", "admin").AsString;
			lock (this)
			{
				try
				{
					switch (name)
					{
						case "hello":
						case "isMaster":
						case "ismaster":
							return Ok(new BsonDocument
							{
								{ "helloOk", true },
								{ "ismaster", true },
								{ "isWritablePrimary", true },
								{ "maxBsonObjectSize", 16 * 1024 * 1024 },
								{ "maxMessageSizeBytes", 48000000 },
								{ "maxWriteBatchSize", 100000 },
								{ "localTime", DateTime.UtcNow },
								{ "connectionId", connectionId },
								{ "minWireVersion", 0 },
								{ "maxWireVersion", 17 },
								{ "readOnly", false },
							});
						case "buildInfo":
						case "buildinfo":
							return Ok(new BsonDocument { { "version", "6.0.0" }, { "versionArray", new BsonArray { 6, 0, 0, 0 } }, { "maxBsonObjectSize", 16 * 1024 * 1024 } });
						case "ping":
						case "endSessions":
							return Ok(new BsonDocument());
						case "insert":
							return this.Insert(this.Get(db, command["insert"].AsString, true), command);
						case "update":
							return this.Update(this.Get(db, command["update"].AsString, true), command);
						case "delete":
							return this.Delete(this.Get(db, command["delete"].AsString, false), command);
						case "find":
							return this.Find(db, command);
						case "getMore":
							return this.GetMore(command);
						case "killCursors":
							return this.KillCursors(command);
						case "count":
							return this.Count(db, command);
						case "aggregate":
							return this.Aggregate(db, command);
						case "createIndexes":
							return this.CreateIndexes(db, command);
						case "listIndexes":
							return this.ListIndexes(db, command);
						case "dropIndexes":
							return this.DropIndexes(db, command);
						case "drop":
							return this.collections.Remove(db + "." + command["drop"].AsString) ? Ok(new BsonDocument()) : Error(26, "NamespaceNotFound", "ns not found");
						default:
							return Error(59, "CommandNotFound", $"no such command: '{name}'");
					}
				}
				catch (NotSupportedException e)
				{
					return Error(2, "BadValue", e.Message);
				}
			}
		}

		private static BsonDocument Ok(BsonDocument reply)
		{
			reply["ok"] = 1.0;
			return reply;
		}

		private static BsonDocument Error(int code, string codeName, string message)
		{
			return new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
		}

		private static BsonDocument IndexSpec(BsonDocument key, string name) => new BsonDocument { { "v", 2 }, { "key", key }, { "name", name } };

		private Collection Get(string db, string name, bool create)
		{
			string ns = db + "." + name;
			if (!this.collections.TryGetValue(ns, out Collection collection) && create)
				this.collections.Add(ns, collection = new Collection());
			return collection;
		}

		private List<BsonDocument> Select(string db, string name, BsonDocument filter)
		{
			return this.Get(db, name, false)?.Documents.Where(d => Query.Matches(d, filter)).ToList() ?? new List<BsonDocument>();
		}

		private BsonDocument Insert(Collection collection, BsonDocument command)
		{
			bool ordered = command.GetValue("ordered", true).ToBoolean();
			var errors = new BsonArray();
			int n = 0;
			BsonArray documents = command["documents"].AsBsonArray;
			for (int i = 0; i < documents.Count; i++)
			{
				BsonDocument document = Query.WithId(documents[i].AsBsonDocument, ObjectId.GenerateNewId());
				if (collection.Documents.Any(d => Query.Equal(d["_id"], document["_id"])))
				{
					errors.Add(new BsonDocument { { "index", i }, { "code", 11000 }, { "errmsg", $"E11000 duplicate key error index: _id_ dup key: {{ _id: {document["_id"]} }}" } });
					if (ordered)
						break;
					continue;
				}
				collection.Documents.Add(document);
				n++;
			}
			var reply = new BsonDocument("n", n);
			if (errors.Count > 0)
				reply["writeErrors"] = errors;
			return Ok(reply);
		}

		private BsonDocument Update(Collection collection, BsonDocument command)
		{
			int n = 0, modified = 0;
			var upserted = new BsonArray();
			BsonArray updates = command["updates"].AsBsonArray;
			for (int i = 0; i < updates.Count; i++)
			{
				BsonDocument statement = updates[i].AsBsonDocument;
				BsonDocument filter = statement.GetValue("q", new BsonDocument()).AsBsonDocument;
				BsonValue update = statement["u"];
				List<int> hits = Enumerable.Range(0, collection.Documents.Count).Where(j => Query.Matches(collection.Documents[j], filter)).ToList();
				if (!statement.GetValue("multi", false).ToBoolean())
					hits = hits.Take(1).ToList();
				foreach (int j in hits)
				{
					BsonDocument before = collection.Documents[j];
					BsonDocument after = Query.Apply(before, update);
					n++;
					if (!after.Equals(before))
					{
						collection.Documents[j] = after;
						modified++;
					}
				}
				if (hits.Count == 0 && statement.GetValue("upsert", false).ToBoolean())
				{
					BsonDocument document = Query.WithId(Query.Apply(Query.Seed(filter), update), ObjectId.GenerateNewId());
					collection.Documents.Add(document);
					upserted.Add(new BsonDocument { { "index", i }, { "_id", document["_id"] } });
					n++;
				}
			}
			var reply = new BsonDocument { { "n", n }, { "nModified", modified } };
			if (upserted.Count > 0)
				reply["upserted"] = upserted;
			return Ok(reply);
		}

		private BsonDocument Delete(Collection collection, BsonDocument command)
		{
			int n = 0;
			foreach (BsonDocument statement in command["deletes"].AsBsonArray)
			{
				if (collection == null)
					break;
				BsonDocument filter = statement["q"].AsBsonDocument;
				// limit 0 removes every match, limit 1 the first
				int limit = statement.GetValue("limit", 0).ToInt32();
				for (int j = 0; j < collection.Documents.Count && (limit == 0 || n < limit); j++)
				{
					if (!Query.Matches(collection.Documents[j], filter))
						continue;
					collection.Documents.RemoveAt(j--);
					n++;
				}
			}
			return Ok(new BsonDocument("n", n));
		}

		private BsonDocument Find(string db, BsonDocument command)
		{
			string name = command["find"].AsString;
			if (command.GetValue("sort", new BsonDocument()).AsBsonDocument.ElementCount > 0 || command.GetValue("projection", new BsonDocument()).AsBsonDocument.ElementCount > 0)
				throw new NotSupportedException("sort and projection are not supported");
			IEnumerable<BsonDocument> documents = this.Select(db, name, command.GetValue("filter", new BsonDocument()).AsBsonDocument);
			documents = documents.Skip(command.GetValue("skip", 0).ToInt32());
			long limit = command.GetValue("limit", 0).ToInt64();
			bool singleBatch = command.GetValue("singleBatch", false).ToBoolean() || limit < 0;
			if (limit != 0)
				documents = documents.Take((int)Math.Abs(limit));
			int batchSize = command.GetValue("batchSize", 101).ToInt32();
			return this.CursorReply(db + "." + name, documents, batchSize, singleBatch);
		}

		private BsonDocument CursorReply(string ns, IEnumerable<BsonDocument> documents, int batchSize, bool singleBatch)
		{
			var all = new Queue<BsonDocument>(documents);
			var first = new BsonArray();
			while (all.Count > 0 && first.Count < batchSize)
				first.Add(all.Dequeue());
			long id = 0;
			if (all.Count > 0 && !singleBatch)
				this.cursors.Add(id = ++this.lastCursorId, new Cursor { Ns = ns, Rest = all });
			return Ok(new BsonDocument("cursor", new BsonDocument { { "firstBatch", first }, { "id", id }, { "ns", ns } }));
		}

		private BsonDocument GetMore(BsonDocument command)
		{
			long id = command["getMore"].ToInt64();
			if (!this.cursors.TryGetValue(id, out Cursor cursor))
				return Error(43, "CursorNotFound", $"cursor id {id} not found");
			int batchSize = command.GetValue("batchSize", int.MaxValue).ToInt32();
			var next = new BsonArray();
			while (cursor.Rest.Count > 0 && next.Count < batchSize)
				next.Add(cursor.Rest.Dequeue());
			if (cursor.Rest.Count == 0)
			{
				this.cursors.Remove(id);
				id = 0;
			}
			return Ok(new BsonDocument("cursor", new BsonDocument { { "nextBatch", next }, { "id", id }, { "ns", cursor.Ns } }));
		}

		private BsonDocument KillCursors(BsonDocument command)
		{
			var killed = new BsonArray();
			var notFound = new BsonArray();
			foreach (BsonValue id in command["cursors"].AsBsonArray)
				(this.cursors.Remove(id.ToInt64()) ? killed : notFound).Add(id);
			return Ok(new BsonDocument { { "cursorsKilled", killed }, { "cursorsNotFound", notFound }, { "cursorsAlive", new BsonArray() }, { "cursorsUnknown", new BsonArray() } });
		}

		private BsonDocument Count(string db, BsonDocument command)
		{
			IEnumerable<BsonDocument> documents = this.Select(db, command["count"].AsString, command.GetValue("query", new BsonDocument()).AsBsonDocument);
			documents = documents.Skip(command.GetValue("skip", 0).ToInt32());
			long limit = command.GetValue("limit", 0).ToInt64();
			if (limit != 0)
				documents = documents.Take((int)Math.Abs(limit));
			return Ok(new BsonDocument("n", documents.Count()));
		}

		/// <summary>
		/// The pipeline CountDocumentsAsync sends: $match, optional $skip and $limit, then
		/// $group { _id: constant, n: { $sum: 1 } }.
		/// </summary>
		private BsonDocument Aggregate(string db, BsonDocument command)
		{
			string name = command["aggregate"].AsString;
			IEnumerable<BsonDocument> documents = this.Select(db, name, new BsonDocument());
			foreach (BsonDocument stage in command["pipeline"].AsBsonArray)
			{
				BsonElement op = stage.GetElement(0);
				switch (op.Name)
				{
					case "$match":
						documents = documents.Where(d => Query.Matches(d, op.Value.AsBsonDocument)).ToList();
						break;
					case "$skip":
						documents = documents.Skip(op.Value.ToInt32());
						break;
					case "$limit":
						documents = documents.Take(op.Value.ToInt32());
						break;
					case "$group" when op.Value.AsBsonDocument.ElementCount == 2 && op.Value[1] == new BsonDocument("$sum", 1):
						int count = documents.Count();
						BsonElement total = op.Value.AsBsonDocument.GetElement(1);
						documents = count == 0 ? new List<BsonDocument>() : new List<BsonDocument> { new BsonDocument { { "_id", op.Value["_id"] }, { total.Name, count } } };
						break;
					default:
						throw new NotSupportedException($"aggregation stage {stage} is not supported");
				}
			}
			return this.CursorReply(db + "." + name, documents, int.MaxValue, true);
		}

		private BsonDocument CreateIndexes(string db, BsonDocument command)
		{
			bool created = this.Get(db, command["createIndexes"].AsString, false) == null;
			Collection collection = this.Get(db, command["createIndexes"].AsString, true);
			int before = collection.Indexes.Count;
			foreach (BsonDocument index in command["indexes"].AsBsonArray)
			{
				if (collection.Indexes.All(i => i["name"] != index["name"]))
					collection.Indexes.Add(IndexSpec(index["key"].AsBsonDocument, index["name"].AsString));
			}
			return Ok(new BsonDocument { { "createdCollectionAutomatically", created }, { "numIndexesBefore", before }, { "numIndexesAfter", collection.Indexes.Count } });
		}

		private BsonDocument ListIndexes(string db, BsonDocument command)
		{
			string name = command["listIndexes"].AsString;
			Collection collection = this.Get(db, name, false);
			if (collection == null)
				return Error(26, "NamespaceNotFound", $"ns does not exist: {db}.{name}");
			return this.CursorReply(db + "." + name, collection.Indexes, int.MaxValue, true);
		}

		private BsonDocument DropIndexes(string db, BsonDocument command)
		{
			Collection collection = this.Get(db, command["dropIndexes"].AsString, false);
			if (collection == null)
				return Error(26, "NamespaceNotFound", "ns not found");
			int before = collection.Indexes.Count;
			string index = command["index"].AsString;
			if (index == "*")
				collection.Indexes.RemoveRange(1, before - 1);
			else if (index == "_id_" || collection.Indexes.RemoveAll(i => i["name"] == index) == 0)
				return Error(27, "IndexNotFound", $"index not found with name [{index}]");
			return Ok(new BsonDocument("nIndexesWas", before));
		}
	}
}
