/*
 * Posts an object as JSON over HTTP and returns the response body as a string. The gateway classes
 * create one instance per call and parse the string it returns.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NLog;

namespace OmmBase.BaseServices
{
    public class RestfulService
    {
        /// <summary>
        /// Static, so every instance's client reuses this one handler, which unpacks gzip and
        /// deflate replies.
        /// </summary>
        private static readonly HttpClientHandler
            Handler = new HttpClientHandler {AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate};
        private readonly HttpClient _client = new HttpClient(Handler);
        private readonly Logger _log = LogManager.GetCurrentClassLogger();
        public async ValueTask<string> GetPostResponseAsync(string url, object obj, bool logging = true, bool isConvertToLower = true)
        {
            _log.Debug($"poting {url}...");
            var serializerSettings = new JsonSerializerSettings();
            // With the default true, names go out camel-cased, so ProductId becomes productId.
            // False keeps the model's own names.
            if (isConvertToLower)
                serializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            var jsonString = JsonConvert.SerializeObject(obj, serializerSettings);
            _log.Debug("posting params:" + jsonString);
            var requestContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            _client.Timeout = TimeSpan.FromSeconds(30);
            // Accept is cleared first so it holds only application/json.
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _client.DefaultRequestHeaders.Add("User-Agent", "OMM Client");
            var response = await _client.PostAsync(url, requestContent);
            // Any non-2xx status throws HttpRequestException, so callers never receive an error
            // body.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            // This flag hides only the response body; the request parameters are always logged.
            _log.Debug(logging ? $"got response: {content}" : "got response, logging for this response was due to settings.");
            return content;
        }
    }
}
