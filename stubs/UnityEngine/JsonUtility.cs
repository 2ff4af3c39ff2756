// Stand-in for UnityEngine.JsonUtility: Unity's field rules, parsing handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            // Object-derived types are not refused here, so a MonoBehaviour type is built without
            // its constructor, while Unity's FromJson throws an ArgumentException for
            // MonoBehaviour and ScriptableObject types.
            object obj = New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json) || objectToOverwrite == null) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Fill(objectToOverwrite, doc.RootElement);
            }
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static List<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object); b = b.BaseType) chain.Insert(0, b);
            var list = new List<FieldInfo>();
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!f.IsPublic && !HasSerializeField(f)) continue;
                    if (!Supported(f.FieldType)) continue;
                    list.Add(f);
                }
            return list;
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (var a in f.GetCustomAttributes(true)) if (a.GetType().Name == "SerializeField") return true;
            return false;
        }

        static bool Leaf(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal); }

        static bool Composite(Type t)
        {
            // Object-derived fields are left out of the output entirely, whereas Unity's ToJson
            // writes such a field as an object holding its instanceID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool Supported(Type t)
        {
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && (Leaf(e) || Composite(e));
            return Leaf(t) || Composite(t);
        }

        static void Indent(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty) sb.Append('\n').Append(' ', depth * 4);
        }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                Indent(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first) Indent(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int depth)
        {
            var e = ElementType(t);
            if (e != null)
            {
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (var item in (IEnumerable)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        Indent(sb, pretty, depth + 1);
                        WriteValue(sb, item, e, pretty, depth + 1);
                    }
                if (n > 0) Indent(sb, pretty, depth);
                sb.Append(']');
            }
            else if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) sb.Append((int)(char)v);
            else if (Leaf(t)) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else WriteObject(sb, v ?? New(t), pretty, depth);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        static void Fill(object obj, JsonElement el)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (!el.TryGetProperty(f.Name, out var v)) continue;
                f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
            }
        }

        static object Read(JsonElement v, Type t, object existing)
        {
            var e = ElementType(t);
            if (e != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (var item in v.EnumerateArray()) items.Add(Read(item, e, null));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (Leaf(t))
            {
                if (v.ValueKind != JsonValueKind.Number) return existing ?? Activator.CreateInstance(t);
                var u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                object n;
                if (u == typeof(float)) n = (float)v.GetDouble();
                else if (u == typeof(double)) n = v.GetDouble();
                else if (u == typeof(decimal)) n = v.GetDecimal();
                else if (v.TryGetInt64(out long l)) n = u == typeof(ulong) ? (object)(ulong)l : Convert.ChangeType(l, u, CultureInfo.InvariantCulture);
                else if (u == typeof(ulong) && v.TryGetUInt64(out ulong ul)) n = ul;
                else n = Convert.ChangeType(Math.Truncate(v.GetDouble()), u, CultureInfo.InvariantCulture);
                return t.IsEnum ? Enum.ToObject(t, n) : n;
            }
            var obj = existing ?? New(t);
            if (v.ValueKind == JsonValueKind.Object) Fill(obj, v);
            return obj;
        }
    }
}
