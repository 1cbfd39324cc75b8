// Stands in for a MongoDB server's query engine, for the filters and updates the model sends: equality, $eq, $in, $and, and $set, $push ($each, $sort, $slice) and $pull.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoServer
{
	public static class Query
	{
		public static bool Matches(BsonDocument document, BsonDocument filter)
		{
			foreach (BsonElement e in filter)
			{
				if (e.Name == "$and")
				{
					if (!e.Value.AsBsonArray.All(f => Matches(document, f.AsBsonDocument)))
						return false;
				}
				else if (e.Name.StartsWith("$"))
					throw new NotSupportedException($"query operator {e.Name} is not supported");
				else if (!MatchesValue(GetPath(document, e.Name), e.Value))
					return false;
			}
			return true;
		}

		private static bool MatchesValue(BsonValue actual, BsonValue condition)
		{
			if (!IsOperators(condition))
				return Equal(actual, condition);
			foreach (BsonElement op in condition.AsBsonDocument)
			{
				bool hit = op.Name switch
				{
					"$eq" => Equal(actual, op.Value),
					"$in" => op.Value.AsBsonArray.Any(v => Equal(actual, v)),
					_ => throw new NotSupportedException($"query operator {op.Name} is not supported"),
				};
				if (!hit)
					return false;
			}
			return true;
		}

		private static bool IsOperators(BsonValue value) => value is BsonDocument d && d.ElementCount > 0 && d.GetElement(0).Name.StartsWith("$");

		/// <summary>
		/// Equality as the server compares: numbers by value whatever their BSON type, a missing
		/// field equal to null, and an array field equal to each of its elements.
		/// </summary>
		public static bool Equal(BsonValue actual, BsonValue expected)
		{
			if (actual == null)
				return expected.IsBsonNull;
			if (actual is BsonArray array && !(expected is BsonArray) && array.Any(v => Equal(v, expected)))
				return true;
			if (actual.IsNumeric && expected.IsNumeric)
			{
				if ((actual.IsInt32 || actual.IsInt64) && (expected.IsInt32 || expected.IsInt64))
					return actual.ToInt64() == expected.ToInt64();
				return actual.ToDouble() == expected.ToDouble();
			}
			return actual.Equals(expected);
		}

		/// <summary>The value at a dotted path, or null where the path leads nowhere.</summary>
		private static BsonValue GetPath(BsonDocument document, string path)
		{
			BsonValue value = document;
			foreach (string name in path.Split('.'))
			{
				if (!(value is BsonDocument d) || !d.TryGetValue(name, out value))
					return null;
			}
			return value;
		}

		private static void SetPath(BsonDocument document, string path, BsonValue value)
		{
			string[] names = path.Split('.');
			for (int i = 0; i < names.Length - 1; i++)
			{
				if (!(document.GetValue(names[i], null) is BsonDocument inner))
					document[names[i]] = inner = new BsonDocument();
				document = inner;
			}
			document[names[^1]] = value;
		}

		/// <summary>A copy of document with the update applied: operators ($set), or a whole replacement that keeps the _id.</summary>
		public static BsonDocument Apply(BsonDocument document, BsonValue update)
		{
			if (!(update is BsonDocument u))
				throw new NotSupportedException("update pipelines are not supported");
			if (!IsOperators(u))
			{
				BsonDocument replacement = u.DeepClone().AsBsonDocument;
				return document.Contains("_id") ? WithId(replacement, document["_id"], true) : replacement;
			}
			BsonDocument result = document.DeepClone().AsBsonDocument;
			foreach (BsonElement op in u)
			{
				foreach (BsonElement field in op.Value.AsBsonDocument)
				{
					var array = GetPath(result, field.Name) as BsonArray;
					switch (op.Name)
					{
						case "$set":
							SetPath(result, field.Name, field.Value);
							break;
						case "$push":
							SetPath(result, field.Name, Push(array ?? new BsonArray(), field.Value));
							break;
						case "$pull" when array != null:
							SetPath(result, field.Name, new BsonArray(array.Where(v => !(field.Value is BsonDocument c && !IsOperators(c) ? v is BsonDocument e && Matches(e, c) : Equal(v, field.Value)))));
							break;
						case "$pull":
							break;
						default:
							throw new NotSupportedException($"update operator {op.Name} is not supported");
					}
				}
			}
			return result;
		}

		/// <summary>The array with the pushed values: one value, or $each's, then ordered by $sort's fields and cut to $slice (from the end if negative).</summary>
		private static BsonArray Push(BsonArray array, BsonValue spec)
		{
			if (!(spec is BsonDocument d && d.Contains("$each")))
				return new BsonArray(array.Append(spec));
			var values = array.Concat(d["$each"].AsBsonArray).ToList();
			if (d.TryGetValue("$sort", out BsonValue sort))
			{
				// OrderBy keeps the order of equal values.
				values = values.OrderBy(v => v, Comparer<BsonValue>.Create((a, b) =>
				{
					foreach (BsonElement key in sort.AsBsonDocument)
					{
						int c = (GetPath(a.AsBsonDocument, key.Name) ?? BsonNull.Value).CompareTo(GetPath(b.AsBsonDocument, key.Name) ?? BsonNull.Value) * key.Value.ToInt32();
						if (c != 0)
							return c;
					}
					return 0;
				})).ToList();
			}
			if (d.TryGetValue("$slice", out BsonValue slice))
			{
				int n = slice.ToInt32();
				values = n >= 0 ? values.Take(n).ToList() : values.Skip(Math.Max(0, values.Count + n)).ToList();
			}
			return new BsonArray(values);
		}

		/// <summary>The start of an upserted document: the fields the filter pins by equality.</summary>
		public static BsonDocument Seed(BsonDocument filter)
		{
			var document = new BsonDocument();
			foreach (BsonElement e in filter)
			{
				if (e.Name == "$and")
				{
					foreach (BsonValue f in e.Value.AsBsonArray)
						document.Merge(Seed(f.AsBsonDocument), true);
				}
				else if (!IsOperators(e.Value))
					SetPath(document, e.Name, e.Value);
				else if (e.Value.AsBsonDocument.Contains("$eq"))
					SetPath(document, e.Name, e.Value["$eq"]);
			}
			return document;
		}

		/// <summary>The document with _id as its first field; id is used only where it has none, unless replace.</summary>
		public static BsonDocument WithId(BsonDocument document, BsonValue id, bool replace = false)
		{
			if (document.Contains("_id") && !replace)
				id = document["_id"];
			document.Remove("_id");
			document.InsertAt(0, new BsonElement("_id", id));
			return document;
		}
	}
}
