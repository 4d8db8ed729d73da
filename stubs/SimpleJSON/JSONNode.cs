// Replacement for the SimpleJSON library's JSONNode: a member by key, and its value as text ("" when missing).
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        JsonElement mElement;

        public JSONNode(JsonElement element)
        {
            mElement = element;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(aKey, out child))
                    return new JSONNode(child);
                return new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (mElement.ValueKind)
                {
                    case JsonValueKind.String:
                        return mElement.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null:
                        return string.Empty;
                }
                // An object or array gives its raw JSON text here, where SimpleJSON's Value gives
                // an empty string.
                return mElement.GetRawText();
            }
        }
    }
}
