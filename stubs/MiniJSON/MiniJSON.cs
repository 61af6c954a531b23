// Stand-in for Prime31's MiniJSON, handing on to Newtonsoft.Json: objects decode to Hashtable,
// arrays to ArrayList and numbers to double, as MiniJsonExtensions' casts expect.
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        try { return Convert(JToken.Parse(json)); }
        catch (JsonException) { return null; }
    }

    public static string jsonEncode(object json) { return JsonConvert.SerializeObject(json); }

    static object Convert(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                var table = new Hashtable();
                foreach (var p in ((JObject)token).Properties()) table[p.Name] = Convert(p.Value);
                return table;
            case JTokenType.Array: return new ArrayList(token.Select(Convert).ToList());
            case JTokenType.Integer:
            case JTokenType.Float: return (double)token;
            case JTokenType.Boolean: return (bool)token;
            case JTokenType.Null: return null;
            default: return (string)token;
        }
    }
}
