/*
 * Buffers analytics records and posts them as JSON batches to a server's receive endpoint. Track
 * tags the caller's property dictionary with a category and passes it to Send. Send appends it
 * under a lock on the shared buffer and calls Flush when the batch size is reached, and a
 * 15-second timer and Close also call Flush. Flush drains the buffer in chunks, wraps each chunk
 * with the app id and hands it to SendToServer. SendToServer posts UTF-8 JSON, optionally
 * gzip-compressed, with up to three attempts and logs each record of a batch that never succeeds.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Runtime.CompilerServices;
using System.Timers;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using ETModel;
using ThinkingData.Analytics;

namespace ETModel
{
public class HiveBatchConsumer : ThinkingData.Analytics.ITDConsumer
{
    protected const int MaxFlushBatchSize = 20;
    protected const int DefaultTimeOutSecond = 30;

    private readonly List<Dictionary<string, object>> _messageList;
    private readonly string _appId;
    private readonly string _url;
    private readonly int _batchSize;
    private readonly int _requestTimeoutMillisecond;
    private readonly bool _throwException;
    private readonly bool _compress;
    private readonly HttpClient _httpClient = new HttpClient();
    private System.Timers.Timer _timer;

    /// <param name="appId">应用ID, 可以从数据平台系统中查看</param>
    /// <param name="serverUrl">信息上传的服务器URL</param>
    public HiveBatchConsumer(string appId, string serverUrl)
        : this(appId, serverUrl, MaxFlushBatchSize, DefaultTimeOutSecond, true, false)
    {
    }

    /// <param name="appId">应用ID, 可以从数据平台系统中查看</param>
    /// <param name="serverUrl">信息上传的服务器URL</param>
    /// <param name="batchSize">设置数据批量发送的条数，达到这个条数，SDK才会发送数据。
    ///     最大20</param>
    /// <param name="requestTimeoutSecond">网络请求的超时时长, 单位秒</param>
    /// <param name="throwException">上报过程中发送异常是否直接抛出</param>
    public HiveBatchConsumer(string appId, string serverUrl, int batchSize, int requestTimeoutSecond,
        bool throwException, bool compress = true)
    {
        // The two-argument constructor chains here with batch size 20, a 30-second timeout,
        // throwException on and compression off; appId comes before serverUrl, unlike the
        // DABatchConsumer constructors.
        _appId = appId;
        this._messageList = new List<Dictionary<string, object>>(100);//_messageList 是flush方法操作的对象
        //map url
        var uri = new Uri("/v1/server-recv", UriKind.Relative);
        this._url = new Uri(new Uri(serverUrl), uri).AbsoluteUri;
        // A batchSize above 20 is capped at 20, and a requestTimeoutSecond of 30 becomes 30000 ms.
        this._batchSize = Math.Min(MaxFlushBatchSize, batchSize);
        this._throwException = throwException;
        this._compress = compress;
        this._requestTimeoutMillisecond = requestTimeoutSecond * 1000;

        _httpClient.Timeout = TimeSpan.FromMilliseconds(_requestTimeoutMillisecond);
        // The body is built by GetBytes, so this header matches the payload encoding.
        _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("compress", _compress ? "gzip" : "none");
        _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json");

        // TimerTask fires every 15 seconds to send anything still below the batch size.
        _timer = new System.Timers.Timer
		{
			Enabled = true,
			Interval = 15 * 1000
		};
		_timer.Start();
		_timer.Elapsed += TimerTask;
        Log.Info("********** HiveBatchConsumer：Begin ***********");
    }

    /// <summary>
    /// 显示调用，发送数据
    /// </summary>
    public void Flush()
    {
        lock (_messageList)
        {
            // Batches come off the front in order: 45 buffered messages with size 20 go out as 20,
            // 20 and 5.
            while (_messageList.Count != 0)
            {
                var messageCount = Math.Min(_batchSize, _messageList.Count);
                var batchList = _messageList.GetRange(0, messageCount);
                // Removing before sending means a batch that fails is not retried by a later
                // Flush.
                _messageList.RemoveRange(0, messageCount);
                string dataStr;
                // Each request body holds the app id under appId and the batch's records under
                // logBody.
                DData dData = new DData();
                dData.Set("appId", _appId);
                dData.Set("logBody", batchList);
                try
                {
                    dataStr = Serializer.JsonText.Serialize(dData);
                }
                catch (Exception e)
                {
                    if (_throwException)
                    {
                        throw new TDException("Failed to serialize data.", e);
                    }
                    else
                    {
                        // With throwException off, a batch that cannot be serialized is dropped
                        // and the loop continues.
                        continue;
                    }
                }

                try
                {
                    // SendToServer is async void and returns at its first await, so Flush does not
                    // wait for the response; retries and failure logging happen inside it.
                    SendToServer(batchList, dataStr);
                }
                catch (Exception e)
                {
                    if (_throwException)
                    {
                        throw new TDException("Failed to send message with BatchConsumer.", e);
                    }

                    // Returning keeps the rest of the buffer for the next Flush.
                    return;
                }
            }
        }
    }

    public void Send(Dictionary<string, object> message)
    {
        lock (_messageList)//锁定自身list，用于将传递过来的变量加入自身消息体列表中
        {
            _messageList.Add(message);
            TDLog.Log("Enqueue to buffer.");
            // Flush is called while this lock is held; C# locks are reentrant, so its own lock on
            // the same list succeeds.
            if (_messageList.Count >= _batchSize)
            {
                this.Flush();//大于设置批量时，发送数据
            }
        }
    }

    /// <summary>
    /// 记录事件
    /// </summary>
    /// <param name="event_name">事件名称</param>
    /// <param name="properties">用户信息块</param>
    public void Track(string event_name, Dictionary<string, object> properties)
    {
        // The name is checked before the caller's dictionary is changed, so a rejected call leaves
        // it untouched.
        if (string.IsNullOrEmpty(event_name))
        {
            throw new ArgumentException("The event name must be provided.");
        }
        // This adds to the caller's own dictionary, so the key remains there afterwards; if
        // "category" is already present, Dictionary.Add throws ArgumentException.
        properties.Add("category", event_name);//是为了区分发送的数据是哪一类的
        this.Send(properties);
    }

    //async function 方法，调用dotnet的HttpClient发送message。
    //注意这个方法是异步执行，直接返回，不影响外围业务
    private async void SendToServer(List<Dictionary<string, object>> batchList, string dataStr)
    {
        var retryTimes = 3;
        TDLog.Log("Send data, request: {0}", dataStr);
        do
        {
            try
            {
                // The body is UTF-8 JSON, gzip-compressed when _compress is true.
                using var content = new ByteArrayContent(GetBytes(dataStr));
                // The charset is set on the content headers of each request, next to the default
                // headers set in the constructor.
                content.Headers.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");
                using var response = await _httpClient.PostAsync(_url, content);
                var stream = await response.EnsureSuccessStatusCode().Content.ReadAsStreamAsync();
                var resultJson = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(stream);
                if (TDLog.Enable)
                {
                    var strResp = await response.Content.ReadAsStringAsync();
                    TDLog.Log("Send data with result: {0}", strResp);
                }

                // Only the presence of a "success" key counts, not its value; a reply without it
                // throws, which the catch below treats as a failed attempt and retries.
                if (!resultJson.ContainsKey("success"))
                {
                    throw new TDException(
                        $"error msg: {(resultJson.ContainsKey("message") ? resultJson["message"] : "invalid data format")}");
                }

                return;
            }
            catch (Exception e)
            {
                // Up to three attempts are made, and the error is logged only after the last, then
                // LogFailure records the batch.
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

        foreach (var logStr in batchList)
        {
            // Each record of a failed batch is serialized and written to the analytics log as its
            // own entry.
            Log.Analytics(Serializer.JsonText.Serialize(logStr));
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
                    using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    {
                        // Disposing the GZipStream before ToArray writes its final block and
                        // footer into output.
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
            // Callers get null instead of an exception when encoding or compression fails.
            return null;
        }
    }

    /// <summary>
    /// 显示关闭连接，发送剩余数据
    /// </summary>
    public void Close()
    {
        // Stopping the timer first keeps a timer flush from running next to the final one, and
        // nulling it makes a repeated Close skip the timer through the null-conditional.
        _timer?.Close();
        _timer = null;
        this.Flush();
    }

    public bool IsStrict()
    {
        return false;
    }

    private void TimerTask(object source, ElapsedEventArgs args)
    {
        try
        {
            // The unlocked count is only a quick check, since Flush locks before touching the
            // list; any exception it throws is logged here instead of leaving the timer callback.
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
}
}
