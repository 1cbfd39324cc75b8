using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace ETModel
{
    /// <summary>
    /// JSON posts to the channel SDK servers that authorize with a token; like HttpX, each returns
    /// the reply body, or null on any failure after logging it.
    /// </summary>
    public static class HttpH
    {
        public static HttpClient Client => HttpX.Client;

        /// <summary>
        /// Posts the JSON with the player's token as the bearer authorization.
        /// </summary>
        public static ETTask<string> PostJsonAsync(string url, string token, string jsonText)
        {
            return PostJsonBearerAsync(url, token, jsonText);
        }

        public static ETTask<string> PostJsonBearerNoScryptAsync(string url, string secret, string jsonText)
        {
            return PostJsonBearerAsync(url, secret, jsonText);
        }

        public static async ETTask<string> PostJsonBearerAsync(string url, string secret, string jsonText)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    request.Content = new StringContent(jsonText, Encoding.UTF8, "application/json");
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", secret);
                    using (var response = await Client.SendAsync(request))
                    {
                        return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                    }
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
