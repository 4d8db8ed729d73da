// Replacement for the SimpleJSON library's JSON: parses a text, handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }
}
