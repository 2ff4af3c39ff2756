// Stand-in for ShareSDK's MiniJSON (cn.sharesdk.unity3d): Hashtable/ArrayList/primitives to JSON text.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace cn.sharesdk.unity3d
{
    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            StringBuilder sb = new StringBuilder();
            Encode(json, sb);
            return sb.ToString();
        }

        static void Encode(object value, StringBuilder sb)
        {
            if (value == null) sb.Append("null");
            else if (value is string || value is char || value is System.Enum) sb.Append(JsonSerializer.Serialize(value.ToString()));
            else if (value is bool) sb.Append((bool)value ? "true" : "false");
            else if (value is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry kv in (IDictionary)value)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Encode(kv.Key.ToString(), sb);
                    sb.Append(':');
                    Encode(kv.Value, sb);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Encode(item, sb);
                }
                sb.Append(']');
            }
            else sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
