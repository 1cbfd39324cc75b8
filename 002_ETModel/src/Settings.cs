using System.Text.Json.Serialization;

namespace ETModel
{
    /// <summary>
    /// Cluster settings read from JSON by Options.LoadSettings under the snake_case keys below. A
    /// missing *_disable key reads as false, which leaves that service enabled; a missing sign_key
    /// leaves the account server's built-in key, which signs its tokens and is the root account's password.
    /// </summary>
    public class Settings
    {
        [JsonPropertyName("da_disable")]
        public bool DisableDataAcquisition { get; set; }

        [JsonPropertyName("da_appid")]
        public string DataAcquisitionAppId { get; set; }

        [JsonPropertyName("da_url")]
        public string DataAcquisitionUrl { get; set; }

        [JsonPropertyName("ta_disable")]
        public bool DisableThinkingData { get; set; }

        [JsonPropertyName("ta_appid")]
        public string ThinkingDataAppId { get; set; }

        [JsonPropertyName("ta_url")]
        public string ThinkingDataUrl { get; set; }

        [JsonPropertyName("ha_disable")]
        public bool DisableHiveData { get; set; }

        [JsonPropertyName("ha_appid")]
        public string HiveDataAppId { get; set; }

        [JsonPropertyName("ha_url")]
        public string HiveDataUrl { get; set; }

        [JsonPropertyName("gp_disable")]
        public bool DisableGooglePush { get; set; }

        [JsonPropertyName("google_push")]
        public DData GooglePushData { get; set; }

        [JsonPropertyName("sign_key")]
        public string SignKey { get; set; } = "YOUR_SIGN_KEY";
    }
}
