// Replacement for LitJson, on System.Text.Json: JSON text read into data and written back.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonNode node;

        internal JsonData(JsonNode node)
        {
            this.node = node;
        }

        public string ToJson()
        {
            return node == null ? "null" : node.ToJsonString();
        }

        /// <summary>Reads a JSON file; throws when it is missing or not JSON.</summary>
        public static JsonData ReadFromFile(string path)
        {
            return JsonMapper.ToObject(File.ReadAllText(path));
        }
    }

    public static class JsonMapper
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonNode.Parse(json));
        }

        /// <summary>Public fields and properties of the object as JSON.</summary>
        public static string ToJson(object obj)
        {
            var data = obj as JsonData;
            return data != null ? data.ToJson() : JsonSerializer.Serialize(obj, options);
        }
    }
}
