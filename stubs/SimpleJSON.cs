// Replacement for SimpleJSON, which no registry serves: a tree of JSON nodes read from and
// written to JSON text, with only the members the game calls. Parsing is System.Text.Json's.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        // A leaf's JSON text.
        string value;
        // Where a node read from a missing key goes once it is set.
        JSONClass parent;
        string key;

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONNode(); }
            set { }
        }

        public bool AsBool
        {
            get { return value == "true"; }
            set
            {
                this.value = value ? "true" : "false";
                if (parent != null)
                    parent[key] = this;
                parent = null;
            }
        }

        internal static JSONNode Missing(JSONClass parent, string key)
        {
            return new JSONNode { parent = parent, key = key };
        }

        public static JSONNode LoadFromFile(string aFileName)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(aFileName)))
                return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object)
                return new JSONNode { value = e.GetRawText() };
            JSONClass c = new JSONClass();
            foreach (JsonProperty p in e.EnumerateObject())
                c[p.Name] = From(p.Value);
            return c;
        }

        public void SaveToFile(string aFileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(aFileName));
            File.WriteAllText(aFileName, ToString());
        }

        public override string ToString()
        {
            return value ?? "null";
        }
    }

    public class JSONClass : JSONNode
    {
        Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { return items.ContainsKey(aKey) ? items[aKey] : Missing(this, aKey); }
            set { items[aKey] = value; }
        }

        public int Count { get { return items.Count; } }

        public override string ToString()
        {
            return "{" + string.Join(",", items.Select(i => JsonSerializer.Serialize(i.Key) + ":" + i.Value)) + "}";
        }
    }
}
