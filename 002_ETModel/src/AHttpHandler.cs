using System;
using System.IO;
using System.Net;
using System.Text;

namespace ETModel
{
    /// <summary>
    /// Base of the classes that HttpComponent serves; their [Get]/[Post] methods read the request
    /// arguments through GetRequestData.
    /// </summary>
    public abstract class AHttpHandler
    {
        /// <summary>
        /// The query string's arguments, then the body's read by GetFormData, which win on a
        /// shared key. The body is read once, so a second call sees only the query. Null when the
        /// body does not parse.
        /// </summary>
        protected DData GetRequestData(HttpListenerRequest request)
        {
            string body = null;
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    body = reader.ReadToEnd();
                }
            }
            return this.ToRequestData(request, body);
        }

        /// <summary>
        /// GetRequestData with the body read asynchronously.
        /// </summary>
        protected async ETTask<DData> GetRequestDataAsync(HttpListenerRequest request)
        {
            string body = null;
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    body = await reader.ReadToEndAsync();
                }
            }
            return this.ToRequestData(request, body);
        }

        /// <summary>
        /// Records the time since the previous step under the step's name.
        /// </summary>
        protected void Sample(CpuProfiler profiler, string step)
        {
            profiler.Record(step);
        }

        /// <summary>
        /// Reads a request body; by default it is JSON.
        /// </summary>
        protected virtual DData GetFormData(string rawData, Encoding encoding)
        {
            return DData.RestoreJson(rawData);
        }

        private DData ToRequestData(HttpListenerRequest request, string body)
        {
            DData data = new DData();
            foreach (string key in request.QueryString.AllKeys)
            {
                if (key != null)
                {
                    data.Set(key, request.QueryString[key]);
                }
            }
            if (string.IsNullOrEmpty(body))
            {
                return data;
            }
            DData form;
            try
            {
                form = this.GetFormData(body, request.ContentEncoding);
            }
            catch (Exception e)
            {
                Log.Error($"{this.GetType().Name} bad request data {body}: {e}");
                return null;
            }
            if (form == null)
            {
                return null;
            }
            foreach (var kv in form)
            {
                data.Set(kv.Key, kv.Value);
            }
            return data;
        }
    }
}
