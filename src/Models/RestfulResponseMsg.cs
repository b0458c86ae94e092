/*
 * Generic envelope for gateway JSON replies that maps success, errorCode, errorMsg and a model
 * payload of type T.
 */
using Newtonsoft.Json;

namespace OmmBase.Models
{
    public class RestfulResponseMsg<T>
    {
        [JsonProperty("success")] public bool Success { get; set; }
        [JsonProperty("errorCode")] public int ErrorCode { get; set; }
        [JsonProperty("errorMsg")] public string ErrorMsg { get; set; }
        [JsonProperty("model")] public T Model { get; set; }
    }
}
