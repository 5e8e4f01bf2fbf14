using System.Text.Json;

namespace RalroRo.Extensions
{
    public static class StringExtensions
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Reads T's public fields from JSON, as Unity's JsonUtility does; fields that the text
        /// leaves out keep their initial values.
        /// </summary>
        public static T FromJsonString<T>(this string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
