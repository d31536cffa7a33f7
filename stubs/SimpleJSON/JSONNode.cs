// Replacement for SimpleJSON's JSONNode (src/SimpleJSON/JSON.cs is the rest of that library),
// written from this game's calls: Parse, the string indexer, AsInt and ToString; the parsing is
// handed to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        // Undefined for a key that is not there: that node reads as empty, as SimpleJSON's does.
        readonly JsonElement element;
        readonly bool missing;

        JSONNode(JsonElement element, bool missing)
        {
            this.element = element;
            this.missing = missing;
        }

        /// <summary>The parsed text; null for an empty text.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0)
                return null;
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return new JSONNode(doc.RootElement.Clone(), false);
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (!missing && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
                    return new JSONNode(child, false);
                return new JSONNode(default(JsonElement), true);
            }
        }

        /// <summary>The text of a string, number or boolean; empty for the rest.</summary>
        public string Value
        {
            get
            {
                if (missing)
                    return "";
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number: return element.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return "";
                }
            }
        }

        public int AsInt
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
            }
        }

        /// <summary>The node as JSON text (a string in quotes); empty for a key that is not there.</summary>
        public override string ToString()
        {
            return missing ? "" : element.GetRawText();
        }
    }
}
