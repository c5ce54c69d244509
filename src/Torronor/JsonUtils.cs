using Newtonsoft.Json;

namespace Torronor
{
    public static class JsonUtils
    {
        /// <summary>
        /// Fills the public fields of T from the JSON text.
        /// </summary>
        public static T ParserDataFromJsonString<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
