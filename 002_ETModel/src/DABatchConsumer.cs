/*
 * Buffers analytics event dictionaries in memory and posts them as JSON batches to a server's
 * batch endpoint. Track and UserSet wrap properties in an event envelope and pass it to Send. Send
 * appends it under a lock on the shared buffer and calls Flush once the batch size is reached, and
 * a 15-second timer and Close also call Flush. Flush drains the buffer in chunks, serializes each
 * chunk and hands it to SendToServer. SendToServer encodes the body, optionally gzip-compressed,
 * posts it with up to three attempts, and writes the chunk to the log if every attempt fails.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Timers;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using System.Globalization;
using ETModel;

namespace ETModel
{
	public class DABatchConsumer : IDAConsumer, ThinkingData.Analytics.ITDConsumer
	{
		protected const int MaxFlushBatchSize = 20;
		protected const int DefaultTimeOutSecond = 30;

		/// <summary>
		/// Pending messages, also used as the lock object by Send and Flush.
		/// </summary>
		private readonly List<Dictionary<string, object>> _messageList;
		private readonly string _url;
		private readonly string _appId;
		private readonly int _batchSize;
		private readonly int _requestTimeoutMillisecond;
		private readonly bool _throwException;
		private readonly bool _compress;
		private readonly HttpClient _httpClient = new HttpClient();
		private System.Timers.Timer _timer;

		/// <summary>
		/// This form turns throwException and compression on, while the compress-only form below
		/// turns throwException off.
		/// </summary>
		public DABatchConsumer(String serverUrl, string appId)
			: this(serverUrl, appId, MaxFlushBatchSize, DefaultTimeOutSecond, true) { }

		public DABatchConsumer(String serverUrl, string appId, bool compress)
			: this(serverUrl, appId, MaxFlushBatchSize, DefaultTimeOutSecond, false, compress) { }

		public DABatchConsumer(String serverUrl, string appId, int batchSize)
			: this(serverUrl, appId, batchSize, DefaultTimeOutSecond) { }

		public DABatchConsumer(String serverUrl, string appId, int batchSize, int requestTimeoutSecond)
			: this(serverUrl, appId, batchSize, requestTimeoutSecond, false) { }

		public DABatchConsumer(String serverUrl, string appId, int batchSize, int requestTimeoutSecond, bool throwException, bool compress = true)
		{
			this._messageList = new List<Dictionary<string, object>>(100);

			var uri = new Uri("/api/push/data/batch", UriKind.Relative);
			this._url = new Uri(new Uri(serverUrl), uri).AbsoluteUri;
			this._appId = appId;
			// Batch size is capped at 20, so a request for 50 gives 20, and a 30-second timeout
			// becomes 30000 ms.
			this._batchSize = Math.Min(MaxFlushBatchSize, batchSize);
			this._throwException = throwException;
			this._compress = compress;
			this._requestTimeoutMillisecond = requestTimeoutSecond * 1000;

			_httpClient.Timeout = TimeSpan.FromMilliseconds(_requestTimeoutMillisecond);
			_httpClient.DefaultRequestHeaders.TryAddWithoutValidation("compress", _compress ? "gzip" : "none");
			_httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json");

			// Every 15 seconds TimerTask sends whatever has built up below the batch size.
			_timer = new System.Timers.Timer
			{
				Enabled = true,
				Interval = 15 * 1000
			};
			_timer.Start();
			_timer.Elapsed += TimerTask;
		}

		public void Send(Dictionary<string, object> message)
		{
			lock (_messageList)
			{
				_messageList.Add(message);
				DALog.Log("Enqueue to buffer.");

				// Flush runs while this lock is still held; C# locks are reentrant, so the nested
				// lock in Flush succeeds on the same thread.
				if (_messageList.Count >= _batchSize)
				{
					this.Flush();
				}
			}
		}

		public void Flush()
		{
			lock (_messageList)
			{
				// The oldest messages go first: with 45 buffered and a batch size of 20, batches
				// of 20, 20 and 5 are sent.
				while (_messageList.Count != 0)
				{
					var messageCount = Math.Min(_batchSize, _messageList.Count);
					var batchList = _messageList.GetRange(0, messageCount);
					// Messages leave the buffer before serialization and sending, so a failing
					// batch is not picked up again by a later Flush.
					_messageList.RemoveRange(0, messageCount);
					string dataStr;

					try
					{
						dataStr = Serializer.JsonText.Serialize(batchList);
					}
					catch (Exception e)
					{
						if (_throwException)
						{
							throw new DAException("Failed to serialize data.", e);
						}
						else
						{
							// With throwException off, a batch that cannot be serialized is
							// dropped and the loop moves on.
							continue;
						}
					}

					try
					{
						// SendToServer is async void, so this call returns at its first await and
						// Flush does not wait for the POST; retries and failure logging happen
						// inside it.
						SendToServer(batchList, dataStr);
					}
					catch (Exception e)
					{
						if (_throwException)
						{
							throw new DAException("Failed to send message with BatchConsumer.", e);
						}
						// Returning leaves the remaining messages buffered for the next Flush.
						return;
					}
				}
			}
		}

		//async function 方法，调用dotnet的HttpClient发送message。
		//注意这个方法是异步执行，直接返回，不影响外围业务
		private async void SendToServer(List<Dictionary<string, object>> batchList, string dataStr)
		{
			var retryTimes = 3;
			DALog.Log("Send data, request: {0}", dataStr);
			var dataBytes = GetBytes(dataStr);

			// GetBytes returns null when encoding or compression failed, and the batch then goes
			// straight to the failure log without a request.
			if (dataBytes == null)
			{
				LogFailure(batchList);
				return;
			}

			do
			{
				try
				{
					var content = new ByteArrayContent(dataBytes);
					content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

					using (var response = await _httpClient.PostAsync(_url, content))
					{
						var stream = await response.EnsureSuccessStatusCode().Content.ReadAsStreamAsync();
						var resultJson = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(stream);
						if (DALog.Enable)
						{
							var strResp = await response.Content.ReadAsStringAsync();
							DALog.Log("Send data with result: {0}", strResp);
						}

						// Code 0 is success, and -1, -2 and -3 have default messages used when the
						// reply has no "msg". With throwException off, a non-zero code ends the
						// attempt without a retry.
						var code = resultJson["code"].GetInt32();

						if (code != 0)
						{
							if (code == -1)
							{
								// The throw is caught by the catch below, so it counts as a failed
								// attempt and is retried rather than reaching the caller.
								if (_throwException)
								{
									throw new DAException(
										$"error msg: {(resultJson.ContainsKey("msg") ? resultJson["msg"] : "invalid data format")}");
								}
							}
							else if (code == -2)
							{
								if (_throwException)
								{
									throw new DAException(
										$"error msg: {(resultJson.ContainsKey("msg") ? resultJson["msg"] : "APP ID doesn't exist")}");
								}
							}
							else if (code == -3)
							{
								if (_throwException)
								{
									throw new DAException(
										$"error msg: {(resultJson.ContainsKey("msg") ? resultJson["msg"] : "invalid ip transmission")}");
								}
							}
							else
							{
								if (_throwException)
								{
									throw new DAException($"Unexpected response return code: {code}");
								}
							}
						}
					}

					return;
				}
				catch (Exception e)
				{
					// There are three attempts at most, and the exception is logged only on the
					// last one, after which LogFailure writes out the whole batch.
					retryTimes--;
					if (retryTimes <= 0)
					{
						Log.Error(e);
					}
				}
			} while (retryTimes > 0);

			LogFailure(batchList);
		}

		private static void LogFailure(List<Dictionary<string, object>> batchList)
		{
			if (batchList == null)
			{
				return;
			}

			// Each message is serialized and logged as its own entry.
			foreach (var logStr in batchList)
			{
				Log.Acquisition(Serializer.JsonText.Serialize(logStr));
			}
		}

		/// <summary>
		/// 选择压缩和非压缩的数据
		/// </summary>
		/// <param name="inputStr">需要压缩的字符串</param>
		/// <returns>返回是否经过压缩的数据</returns>
		private byte[] GetBytes(string inputStr)
		{
			try
			{
				var toBytes = Encoding.UTF8.GetBytes(inputStr);

				if (_compress)
				{
					using (var output = new MemoryStream())
					{
						// The GZipStream is disposed before ToArray so that its final block and
						// footer are in output.
						using (var gzip = new GZipStream(output, CompressionMode.Compress))
						{
							gzip.Write(toBytes, 0, toBytes.Length);
						}

						return output.ToArray();
					}
				}

				return toBytes;
			}
			catch (Exception e)
			{
				Log.Error(e);
				return null;
			}
		}

		/// <summary>
		/// 显示关闭连接，发送剩余数据
		/// </summary>
		public void Close()
		{
			// Stopping the timer first keeps it from flushing alongside the final Flush, and
			// nulling it lets a second Close skip the timer.
			_timer?.Close();
			_timer = null;
			this.Flush();
		}

		public bool IsStrict()
		{
			return false;
		}

		private void TimerTask(System.Object source, ElapsedEventArgs args)
		{
			try
			{
				// The count is only a quick unlocked check, since Flush takes the lock before
				// touching the buffer; exceptions are logged here so a throwing Flush stays inside
				// the timer callback.
				if (_messageList.Count > 0)
				{
					this.Flush();
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public void Track(string eventName, Dictionary<string, object> data)
		{
			// The envelope carries a new hyphenated GUID as event_id and the current UTC time to
			// whole seconds with literal T and Z; data is stored as given under properties.
			var message = new Dictionary<string, object>(4);
			message.Add("event_type", eventName);
			message.Add("event_id", Guid.NewGuid().ToString("D"));
			message.Add("event_time", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
			message.Add("properties", data);
			this.Send(message);
		}

		public void UserSet(Dictionary<string, object> data)
		{
			// Role data is sent as an ordinary event named roleInfo.
			this.Track("roleInfo", data);
		}
	}
}
