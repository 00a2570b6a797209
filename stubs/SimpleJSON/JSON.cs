// Stand-in for SimpleJSON's JSON: parsing text into a JSONNode (the parsing is System.Text.Json's).
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return new JSONNode(System.Text.Json.Nodes.JsonNode.Parse(text));
        }
    }
}
