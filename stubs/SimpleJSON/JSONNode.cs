// Stand-in for SimpleJSON's JSONNode: read access to parsed JSON; a missing key or index reads as an empty node.
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Node = System.Text.Json.Nodes.JsonNode;
using NodeObject = System.Text.Json.Nodes.JsonObject;
using NodeArray = System.Text.Json.Nodes.JsonArray;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly Node node;

        internal JSONNode(Node node)
        {
            this.node = node;
        }

        public JSONNode this[string key]
        {
            get
            {
                NodeObject o = node as NodeObject;
                return new JSONNode(o != null && o.ContainsKey(key) ? o[key] : null);
            }
        }

        // An object's members are reached by position too, in their order in the text.
        public JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= Count) return new JSONNode(null);
                NodeArray a = node as NodeArray;
                return new JSONNode(a != null ? a[index] : ((NodeObject)node).ElementAt(index).Value);
            }
        }

        public int Count
        {
            get
            {
                if (node is NodeArray) return ((NodeArray)node).Count;
                if (node is NodeObject) return ((NodeObject)node).Count;
                return 0;
            }
        }

        // Strings as they are, numbers and true/false as their text; objects, arrays, null and missing as "".
        public string Value
        {
            get
            {
                if (node == null) return "";
                switch (node.GetValueKind())
                {
                    case JsonValueKind.String: return node.GetValue<string>();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False: return node.ToJsonString();
                    default: return "";
                }
            }
        }

        public int AsInt
        {
            get { return (int)AsDouble(); }
        }

        public float AsFloat
        {
            get { return (float)AsDouble(); }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : AsDouble() != 0;
            }
        }

        double AsDouble()
        {
            double d;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }
    }
}
