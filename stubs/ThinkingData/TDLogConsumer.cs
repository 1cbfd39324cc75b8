// Stands in for the ThinkingData SDK's file consumer: records each event it is sent as a JSON line in a daily file under a log directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ThinkingData.Analytics
{
	public class TDLogConsumer : ITDConsumer
	{
		private readonly string directory;

		public TDLogConsumer(string directory)
		{
			this.directory = directory;
			Directory.CreateDirectory(directory);
		}

		public void Send(Dictionary<string, object> message)
		{
			string line = JsonSerializer.Serialize(message) + "\n";
			lock (this)
				File.AppendAllText(Path.Combine(this.directory, $"log.{DateTime.Now:yyyy-MM-dd}"), line);
		}

		// Each event is written as it comes, so nothing waits to be flushed.
		public void Flush()
		{
		}

		public void Close()
		{
		}
	}
}
