// Stands in for the data platform that DA.cs posts to (the da_url setting): listens on 127.0.0.1 (port from the first argument, default 20199), keeps the events pushed to it in memory and answers the paths DA.cs calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace DataPlatform
{
	public static class Program
	{
		/// <summary>One pushed event: its id, time text and properties, and the order it came in.</summary>
		private class Event
		{
			public string Id;
			public string Time;
			public long Seq;
			public JsonObject Properties;
		}

		/// <summary>
		/// The events that count as related to an event of a type: a heroComment's are the commentLike
		/// events whose commentId is the comment's roleId and heroUnitId joined by '_', as
		/// DA.SendHeroCommentGood writes it.
		/// </summary>
		private static readonly Dictionary<string, (string Type, string Field, Func<JsonObject, string> Key)> related = new Dictionary<string, (string, string, Func<JsonObject, string>)>
		{
			["heroComment"] = ("commentLike", "commentId", p => $"{Text(p["roleId"])}_{Text(p["heroUnitId"])}"),
		};

		private static readonly Dictionary<string, Dictionary<string, Event>> events = new Dictionary<string, Dictionary<string, Event>>();
		private static long lastSeq;

		public static async Task Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 20199;
			var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			Console.WriteLine($"DataPlatform listening on 127.0.0.1:{port}");
			while (true)
			{
				// One request at a time, so the store needs no lock.
				HttpListenerContext context = await listener.GetContextAsync();
				try
				{
					string body;
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					{
						body = await reader.ReadToEndAsync();
					}
					JsonObject answer = Handle(context.Request.Url.AbsolutePath.Trim('/'), body);
					context.Response.StatusCode = answer == null ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(answer?.ToJsonString() ?? "");
					context.Response.ContentType = "application/json";
					await context.Response.OutputStream.WriteAsync(bytes);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		/// <summary>Answers one path; null for a path it does not serve.</summary>
		private static JsonObject Handle(string path, string body)
		{
			JsonObject args;
			try
			{
				args = JsonNode.Parse(body) as JsonObject;
			}
			catch (Exception)
			{
				args = null;
			}
			if (path.StartsWith("api/push/data/"))
			{
				return args == null ? Error("Bad_Json") : Push(path.Substring("api/push/data/".Length), args);
			}
			switch (path)
			{
				case "api/pull-event-data/delete-by-id":
					return args == null ? Error("Bad_Json") : Delete(args);
				case "api/pull-event-data/ranked-by-related":
					return args == null ? Error("Bad_Json") : Ranked(args);
				case "api/pull-event-data/aggregation":
					return args == null ? Error("Bad_Json") : Aggregate(args);
			}
			Console.WriteLine($"not served: {path}");
			return null;
		}

		/// <summary>
		/// Keeps an event under its id. A push to an id already kept replaces its time and lays the new
		/// properties over the kept ones, so a rating and a comment sent alone under one id both stay.
		/// </summary>
		private static JsonObject Push(string type, JsonObject args)
		{
			string id = Text(args["event_id"]);
			if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id) || args["properties"] is not JsonObject properties)
			{
				return Error("Bad_Event");
			}
			Dictionary<string, Event> kept = Type(type);
			if (!kept.TryGetValue(id, out Event e))
			{
				kept[id] = e = new Event { Id = id, Properties = new JsonObject() };
			}
			e.Time = Text(args["event_time"]);
			e.Seq = ++lastSeq;
			foreach (KeyValuePair<string, JsonNode> property in properties.ToList())
			{
				e.Properties[property.Key] = property.Value?.DeepClone();
			}
			return Ok(new JsonObject { ["eventId"] = id });
		}

		/// <summary>Drops the event of a type and id (cascadeDelete, which DA.cs sends false, is not acted on).</summary>
		private static JsonObject Delete(JsonObject args)
		{
			string type = Text(args["eventType"]), id = Text(args["eventId"]);
			if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id))
			{
				return Error("Bad_Event");
			}
			return Ok(new JsonObject { ["deleted"] = Type(type).Remove(id) ? 1 : 0 });
		}

		/// <summary>
		/// One page (from 1) of the events of a type that match the filters, newest first (sortBy time)
		/// or most related first and then newest (sortBy relatedCount); each item carries its related count.
		/// </summary>
		private static JsonObject Ranked(JsonObject args)
		{
			string type = Text(args["eventType"]), sortBy = Text(args["sortBy"]);
			int page = Int(args["page"]), pageSize = Int(args["pageSize"]);
			if (string.IsNullOrEmpty(type) || page < 1 || pageSize < 1 || (sortBy != "time" && sortBy != "relatedCount"))
			{
				return Error("Bad_Query");
			}
			List<Event> found = Match(type, args["filters"] as JsonObject, out string error);
			if (error != null)
			{
				return Error(error);
			}
			var ranked = found.Select(e => (Event: e, Related: Related(type, e))).OrderByDescending(r => sortBy == "relatedCount" ? r.Related : 0)
					.ThenByDescending(r => Number(r.Event.Properties["time"]) ?? 0).ThenByDescending(r => r.Event.Seq).ToList();
			var items = new JsonArray();
			foreach (var r in ranked.Skip((page - 1) * pageSize).Take(pageSize))
			{
				items.Add(new JsonObject
				{
					["eventId"] = r.Event.Id, ["eventTime"] = r.Event.Time, ["eventData"] = r.Event.Properties.DeepClone(), ["relatedCount"] = r.Related,
				});
			}
			return Ok(new JsonObject { ["total"] = ranked.Count, ["page"] = page, ["pageSize"] = pageSize, ["items"] = items });
		}

		/// <summary>The average of a numeric field over the events of a type that match the filters and have it.</summary>
		private static JsonObject Aggregate(JsonObject args)
		{
			string type = Text(args["eventType"]), field = Text(args["fieldKey"]);
			if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(field) || Text(args["aggregation"]) != "avg")
			{
				return Error("Bad_Query");
			}
			List<Event> found = Match(type, args["filters"] as JsonObject, out string error);
			if (error != null)
			{
				return Error(error);
			}
			List<double> values = found.Select(e => Number(e.Properties[field])).Where(v => v != null).Select(v => v.Value).ToList();
			return Ok(new JsonObject
			{
				["eventCount"] = values.Count, ["aggregation"] = new JsonObject { ["avg"] = values.Count == 0 ? 0 : values.Average() },
			});
		}

		/// <summary>
		/// The events of a type whose properties match every filter: a value equals the property's, and
		/// {"$gt": n} takes a numeric property above n.
		/// </summary>
		private static List<Event> Match(string type, JsonObject filters, out string error)
		{
			error = null;
			var found = new List<Event>();
			foreach (Event e in Type(type).Values)
			{
				bool match = true;
				foreach (KeyValuePair<string, JsonNode> filter in filters ?? new JsonObject())
				{
					JsonNode value = e.Properties[filter.Key];
					if (filter.Value is JsonObject condition)
					{
						foreach (KeyValuePair<string, JsonNode> op in condition)
						{
							if (op.Key != "$gt" || Number(op.Value) == null)
							{
								error = "Bad_Filter";
								return null;
							}
							match &= Number(value) > Number(op.Value);
						}
					}
					else
					{
						match &= value != null && Text(value) == Text(filter.Value);
					}
				}
				if (match)
				{
					found.Add(e);
				}
			}
			return found;
		}

		private static int Related(string type, Event e)
		{
			if (!related.TryGetValue(type, out var rule))
			{
				return 0;
			}
			string key = rule.Key(e.Properties);
			return Type(rule.Type).Values.Count(r => Text(r.Properties[rule.Field]) == key);
		}

		private static Dictionary<string, Event> Type(string type)
		{
			if (!events.TryGetValue(type, out Dictionary<string, Event> kept))
			{
				events[type] = kept = new Dictionary<string, Event>();
			}
			return kept;
		}

		private static string Text(JsonNode node) => node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();

		private static double? Number(JsonNode node) => node is JsonValue value && value.TryGetValue(out double number) ? number : null;

		private static int Int(JsonNode node) => (int)(Number(node) ?? 0);

		private static JsonObject Ok(JsonObject data) => new JsonObject { ["code"] = 200, ["message"] = "success", ["data"] = data };

		private static JsonObject Error(string message) => new JsonObject { ["code"] = 400, ["message"] = message };
	}
}
