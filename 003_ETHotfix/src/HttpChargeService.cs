/*
 * Receives payment callbacks on the charge server, with one route per channel, and forwards each
 * callback to the endpoint named inside it. Every handler reads the request into a DData through
 * GetRequestData and then calls Relay. It passes Relay the channel name, the field that holds an
 * encrypted endpoint, and the reply to return when forwarding fails. Relay decrypts that field
 * into an IPEndPoint, wraps the callback in a "store" command and returns the target's "result"
 * string. The qqquick route first checks an MD5 signature, then decodes and parses an XML payload,
 * and only then relays the inner message.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    /// <summary>
    /// 充值服务器
    /// </summary>
    [HttpHandler(AppType.ChargeServer, "/store/")]
    public class HttpChargeService : AHttpHandler
    {
        #region Fake

        /// <summary>
        /// Each route accepts both GET and POST. Here the "extend" field of the callback carries
        /// the encrypted endpoint.
        /// </summary>
        [Get("fake")]
        [Post("fake")]
        public ETTask<string> RelayFake(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "fake");
            return this.Relay("fake", requestData, "extend", "{{\"code\": 99}}", profiler);
        }

        #endregion

        #region 应用宝 YSDK

        [Get("ys")]
        [Post("ys")]
        public ETTask<string> RelayYS(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "ys");
            // The failure reply differs per channel because it is the handler's return value
            // whenever Relay cannot forward the callback or the target does not report success.
            return this.Relay("ys", requestData, "extraData", "fail", profiler);
        }

        #endregion

        #region 应用宝 QQSDK

        [Get("qqsy")]
        [Post("qqsy")]
        public ETTask<string> RelayQQ(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "qqsy");
            return this.Relay("qqsy", requestData, "callBackInfo", "fail", profiler);
        }

        /// <summary>
        /// Same as qqsy except for the type name handed to Relay, which goes into the forwarded
        /// command.
        /// </summary>
        [Get("qqsy2")]
        [Post("qqsy2")]
        public ETTask<string> RelayQQ2(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "qqsy2");
            return this.Relay("qqsy2", requestData, "callBackInfo", "fail", profiler);
        }

        #endregion

        #region 海外版 Hive

        [Get("hive")]
        [Post("hive")]
        public ETTask<string> RelayHive(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "hive");
            return this.Relay("hive", requestData, "extend", "fail", profiler);
        }

        #endregion

        #region QQQuick

        /// <summary>
        /// Turns a string of decimal numbers back into text. Each run of digits becomes one byte,
        /// minus the matching key byte, with the key repeated over the output. If the input is null
        /// or empty, has no digits, or conversion throws, the input is returned unchanged.
        /// </summary>
        internal static string enm(string src, string key)
        {
            if (src == null || src.Length == 0)
            {
                return src;
            }
            // Any characters that are not digits only separate the numbers and are dropped.
            string strPattern = "\\d+";
            System.Text.RegularExpressions.MatchCollection matchCollection = System.Text.RegularExpressions.Regex.Matches(src, strPattern);
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            for (int i = 0; i < matchCollection.Count; i++)
            {
                try
                {
                    string text = matchCollection[i].ToString();
                    arrayList.Add(text);
                }
                catch (System.Exception)
                {
                    return src;
                }
            }
            if (arrayList.Count > 0)
            {
                try
                {
                    // The output has one byte per number found, so "@152@201" gives two bytes.
                    byte[] array = new byte[arrayList.Count];
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(key);
                    for (int j = 0; j < array.Length; j++)
                    {
                        // With key bytes 97 and 98, the numbers 152 and 201 become 55 and 103. The
                        // second number uses j % bytes.Length = 1.
                        array[j] = (byte)(System.Convert.ToInt32(arrayList[j]) - (255 & (int)bytes[j % bytes.Length]));
                    }
                    return System.Text.Encoding.Default.GetString(array);
                }
                catch (System.Exception)
                {
                    // This covers, for example, a digit run too long for Int32. The raw input then
                    // goes back to the caller, which will try to parse it as XML.
                    return src;
                }
            }
            return src;
        }

        /// <summary>
        /// The Xml and Json names are the same, so after the JSON round trip the keys match the XML
        /// element names. This is what lets Relay find "extras_params".
        /// </summary>
        [XmlRoot("quicksdk_message")]
        public class QuicksdkMessage
        {
            [XmlElement("message")]
            [JsonProperty("message")]
            public Message Message { get; set; }
        }

        public class Message
        {
            [XmlElement("is_test")]
            [JsonProperty("is_test")]
            public string IsTest { get; set; }

            [XmlElement("channel")]
            [JsonProperty("channel")]
            public string Channel { get; set; }

            [XmlElement("channel_uid")]
            [JsonProperty("channel_uid")]
            public string ChannelUid { get; set; }

            [XmlElement("game_order")]
            [JsonProperty("game_order")]
            public string GameOrder { get; set; }

            [XmlElement("order_no")]
            [JsonProperty("order_no")]
            public string OrderNo { get; set; }

            [XmlElement("pay_time")]
            [JsonProperty("pay_time")]
            public string PayTime { get; set; }

            [XmlElement("amount")]
            [JsonProperty("amount")]
            public string Amount { get; set; }

            [XmlElement("status")]
            [JsonProperty("status")]
            public string Status { get; set; }

            [XmlElement("extras_params")]
            [JsonProperty("extras_params")]
            public string ExtrasParams { get; set; }
        }

        /// <summary>
        /// Built once and shared by all requests rather than constructed per callback.
        /// </summary>
        private static readonly XmlSerializer QuicksdkSerializer = new XmlSerializer(typeof(QuicksdkMessage), new XmlRootAttribute("quicksdk_message"));

        [Get("qqquick")]
        [Post("qqquick")]
        public async ETTask<string> RelayQQQuick(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "qqquick");

            // Verify the request data and signature
            // Check if requestData is null
            if (requestData == null)
            {
                Tracer.Store.Trace("qqquick", "Request data is null.");
                return "FAILED";
            }

            // The callback is rejected unless md5Sign and nt_data are present and the recomputed
            // hash matches.
            string md5sign = requestData.QueryString("md5Sign");
            // Check if md5sign is null or empty
            if (string.IsNullOrEmpty(md5sign))
            {
                Tracer.Store.Trace("qqquick", "Signature is missing in the request.");
                return "FAILED";
            }

            string s = requestData.QueryString("nt_data");
            // Check if s is null or empty
            if (string.IsNullOrEmpty(s))
            {
                Tracer.Store.Trace("qqquick", "nt_data is missing in the request.");
                return "FAILED";
            }

            // The hash input is nt_data, then sign, then the callback key, joined in exactly that
            // order. A missing sign adds nothing to the string.
            s += requestData.QueryString("sign");
            s += "YOUR_CALLBACK_KEY";
            string text2 = Security.MD5(s);
            if (text2 != md5sign) // md5sign is not matching
            {
                // Log signature details for debugging
                Tracer.Store.Trace("qqquick", $"Signature mismatch! Received: {md5sign}");
                return "FAILED";
            }

            // nt_data is decoded only after the signature check has passed on its encoded form.
            string nt_data = requestData.QueryString("nt_data");
            nt_data = enm(nt_data, "YOUR_APP_KEY");
            // Check if decoded text is null or empty
            if (string.IsNullOrEmpty(nt_data))
            {
                Tracer.Store.Trace("qqquick", "Decoded nt_data is null or empty.");
                return "FAILED";
            }

            // Deserialize XML to QuicksdkMessage
            XmlSerializer serializer = QuicksdkSerializer;
            QuicksdkMessage message;
            try
            {
                using (StringReader reader = new StringReader(nt_data))
                {
                    // "as" yields null when the root does not produce a QuicksdkMessage. That case
                    // is caught by the null check below.
                    message = serializer.Deserialize(reader) as QuicksdkMessage;
                }
            }
            catch (Exception ex)
            {
                Tracer.Store.Trace("qqquick", $"Error during XML deserialization: {ex.Message}");
                return "FAILED";
            }

            // Check if the deserialized object is null
            if (message == null)
            {
                Tracer.Store.Trace("qqquick", "Deserialized XML object is null.");
                return "FAILED";
            }

            // Convert QuicksdkMessage to JSON
            requestData = DData.RestoreJson(JsonConvert.SerializeObject(message));
            requestData = requestData.QueryData("message");

            // Check if restored JSON data is null
            if (requestData == null)
            {
                Tracer.Store.Trace("qqquick", "Restored JSON data is null.");
                return "FAILED";
            }

            return await Relay("qqquick", requestData, "extras_params", "FAILED", profiler);
        }
        #endregion

        #region zk

        [Get("zk")]
        [Post("zk")]
        public ETTask<string> RelayRenmeDor(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request, "zk");
            return this.Relay("zk", requestData, "extra", "fail", profiler);
        }

        #endregion
        /// <summary>
        /// Returns errMsg when args is null, when the endpoint field cannot be decrypted or parsed,
        /// when sending throws, or when the result is not a success. Only thrown errors are logged.
        /// </summary>
        protected async ETTask<string> Relay(string type, DData args, string extend, string errMsg, CpuProfiler profiler)
        {
            if (args != null)
            {
                try
                {
                    // The named field must decrypt to text that IPEndPoint.Parse accepts. Any
                    // failure here goes to the catch below.
                    IPEndPoint sid = IPEndPoint.Parse(Security.Decrypt64(args.QueryString(extend), null));

                    // The whole callback is nested under "data", and type tells the receiver which
                    // channel sent it.
                    DData data = new DData("store", type, "data", args);

                    DData result = await InnerCommand.Send(sid, 5003, data);
                    if (ErrType.IsSuccess(result))
                    {
                        // The target's "result" string becomes the HTTP reply to the payment
                        // channel.
                        return result.QueryString("result");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
            return errMsg;
        }

        /// <summary>
        /// Wraps the base reader and logs the parsed request only when charge HTTP tracing is on.
        /// It returns the base result as is, possibly null, and both qqquick and Relay handle a
        /// null result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected DData GetRequestData(HttpListenerRequest request, string name)
        {
            DData data = base.GetRequestData(request);
            if (Tracer.Charge.EnableHttpTrace)
            {
                Log.Info($"{nameof(HttpChargeService)} {name}: {data}");
            }
            return data;
        }
    }
}
