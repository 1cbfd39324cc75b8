/*
 * Static HTTP helpers that all send through one shared HttpClient. Each call awaits the response,
 * throws on a non-success status and returns the body as a string. Any exception is logged and
 * turned into a null result, so callers must treat null as failure. The DData overloads first turn
 * the data into form or JSON text, then hand it to the matching string overload.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Net.Http.Json;
using System.Net.Http;
using System.Text;
using System.Web;

namespace ETModel
{
    public class HttpX
    {
        /// <summary>
        /// Read only when the two static clients are created, so changing it later does not change
        /// their timeout.
        /// </summary>
        public static int Timeout = 45;

        /// <summary>
        /// Static initializers run in text order, so Timeout is already 45 here and the client gets
        /// a 45-second limit.
        /// </summary>
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(Timeout) };
        public static HttpClient Client => s_Client; // 用于合服的时候创建另一个HttpClient

        /// <summary>
        /// A separate instance with the same timeout; none of the methods below send through it.
        /// </summary>
        public static HttpClient Client2 = new HttpClient { Timeout = TimeSpan.FromSeconds(Timeout) };

        public static async ETTask<string> GetAsync(string url)
        {
            try
            {
                using (var response = await s_Client.GetAsync(url))
                {
                    // A non-2xx status throws HttpRequestException, which the catch below turns
                    // into null.
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                // Timeouts, network errors and bad statuses all end here as null, with no status
                // code reported.
                return null;
            }
        }

        public static async ETTask<string> PostAsync(string url, string plainText)
        {
            try
            {
                using (var content = new StringContent(plainText, Encoding.UTF8, "text/plain"))
                using (var response = await s_Client.PostAsync(url, content))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        public static async ETTask<string> PostFormAsync(string url, string formText)
        {
            try
            {
                // The text is sent unchanged, so keys and values must already be URL-encoded.
                using (var content = new StringContent(formText, Encoding.UTF8, "application/x-www-form-urlencoded"))
                using (var response = await s_Client.PostAsync(url, content))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        public static ETTask<string> PostFormAsync(string url, DData data)
        {
            // ToHttpParam runs outside the try block, so an exception from it reaches the caller
            // instead of becoming null.
            return PostFormAsync(url, data.ToHttpParam());
        }

        public static async ETTask<string> PostJsonAsync(string url, string jsonText)
        {
            try
            {
                using (var content = new StringContent(jsonText, Encoding.UTF8, "application/json"))
                using (var response = await s_Client.PostAsync(url, content))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        public static ETTask<string> PostJsonAsync(string url, DData data)
        {
            // Serialization also runs outside the try block, so its errors propagate rather than
            // returning null.
            return PostJsonAsync(url, Serializer.JsonText.Serialize(data, false));
        }

        public static async ETTask<string> PostJosnAsync<T>(string url, T data)
        {
            try
            {
                // PostAsJsonAsync serializes with System.Text.Json web defaults, not the
                // Mongo-based serializer used by JsonHelper.
                using (var response = await s_Client.PostAsJsonAsync(url, data))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }
    }
}
