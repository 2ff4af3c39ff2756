// Stand-in for the editor's wiring (serialized references) and for Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly HashSet<Type> s_Building = new HashSet<Type>();
		static readonly Assembly s_Stubs = typeof(Object).Assembly;

		static bool IsBase(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		static bool IsEngineType(Type t) => t.Assembly == s_Stubs && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsSerializable && !t.IsGenericType;
		}
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		// Serialized-reference rule: fill the null serialized Object-typed fields of a new component with placeholders.
		static void Wire(Component c)
		{
			var type = c.GetType();
			bool added = s_Building.Add(type);
			try
			{
				for (var t = type; !IsBase(t) && !IsEngineType(t); t = t.BaseType)
					foreach (var f in t.GetFields(Fields))
					{
						if (!IsSerialized(f) || f.GetValue(c) != null) continue;
						// Unity's AddComponent leaves unassigned object references null; this stub
						// fills them, so a component here never sees the null it would get in
						// Unity.
						var v = Placeholder(f.FieldType, f.Name, c.m_GameObject, c);
						if (v != null) f.SetValue(c, v);
					}
			}
			finally { if (added) s_Building.Remove(type); }
		}
		static object Placeholder(Type ft, string name, GameObject host, Component self)
		{
			if (ft.IsArray)
				return ft.GetArrayRank() == 1 && SerializableType(ft.GetElementType()) ? Array.CreateInstance(ft.GetElementType(), 0) : null;
			if (IsList(ft)) return SerializableType(ft.GetGenericArguments()[0]) ? Activator.CreateInstance(ft) : null;
			if (!typeof(Object).IsAssignableFrom(ft) || ft == typeof(Object) || ft.IsAbstract) return null;
			bool comp = typeof(Component).IsAssignableFrom(ft);
			if (name.EndsWith("Prefab") && (comp || ft == typeof(GameObject)))
			{
				if (comp && !typeof(Transform).IsAssignableFrom(ft) && s_Building.Contains(ft)) return null;
				var a = GameObject.CreateAsset(name);
				if (host.m_Transform is RectTransform) EnsureRect(a);
				if (ft == typeof(GameObject)) return a;
				if (ft == typeof(Transform)) return a.m_Transform;
				return AddComponent(a, ft);
			}
			if (ft == typeof(GameObject)) return Child(host, name);
			if (ft == typeof(Transform)) return Child(host, name).m_Transform;
			if (comp)
			{
				var found = host.GetComponentInParent(ft, true);
				if (found != null && found != self) return found;
				foreach (var b in s_Building) if (ft.IsAssignableFrom(b)) return null;
				return AddComponent(Child(host, name), ft);
			}
			var ctor = ft.GetConstructor(Type.EmptyTypes);
			if (ctor == null) return null;
			var o = (Object)ctor.Invoke(null);
			o.name = name;
			return o;
		}
		static GameObject Child(GameObject host, string name)
		{
			var go = new GameObject(name, false, host.m_Transform is RectTransform);
			go.m_Transform.Link(host.m_Transform);
			return go;
		}

		// Instantiate: clone the hierarchy, copy serialized state, remap references into the clone, then activate.
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src == null)
			{
				// A non-GameObject, non-component Object is shallow-copied with MemberwiseClone,
				// so nested reference fields stay shared with the original; Unity copies
				// serialized fields by value, giving the clone its own serializable class
				// instances, lists and arrays.
				var o = (Object)s_Clone.Invoke(original, null);
				o.m_Id = ++Object.s_NextId;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(src, map);
			foreach (var kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			root.name = src.name + "(Clone)";
			var t = root.m_Transform;
			if (parent != null) t.Link(parent);
			if (hasPose) { t.position = pos; t.rotation = rot; }
			else if (parent == null) { t.m_LocalPosition = src.m_Transform.position; t.m_LocalRotation = src.m_Transform.rotation; }
			else if (worldSpace) { t.position = src.m_Transform.position; t.rotation = src.m_Transform.rotation; }
			root.m_Asset = false;
			RefreshTree(root);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true, src.m_Transform is RectTransform);
			go.m_ActiveSelf = src.m_ActiveSelf; go.tag = src.tag; go.layer = src.layer;
			Transform s = src.m_Transform, d = go.m_Transform;
			d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
			if (s is RectTransform sr && d is RectTransform dr) { dr.m_AnchorMin = sr.m_AnchorMin; dr.m_AnchorMax = sr.m_AnchorMax; dr.m_Pivot = sr.m_Pivot; dr.m_SizeDelta = sr.m_SizeDelta; }
			map[src] = go; map[s] = d;
			foreach (var c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = CreateRaw(c.GetType(), go);
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				map[c] = n;
			}
			foreach (var ch in s.m_Children.ToArray()) CloneTree(ch.m_GameObject, map).m_Transform.Link(d);
			return go;
		}
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); !IsBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Stubs;
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (!engine && (!IsSerialized(f) || !SerializableField(f.FieldType))) continue;
					var v = f.GetValue(src);
					if (engine && v != null && !(v is Object) && !(v is string) && !(v is Array) && !v.GetType().IsValueType && !IsList(v.GetType())
						&& (!v.GetType().IsSerializable || v is Delegate) && v.GetType().Namespace != "UnityEngine.Events") continue;
					f.SetValue(dst, CopyValue(v, map, 0));
				}
			}
		}
		static bool SerializableField(Type t) => SerializableType(t) || t.IsArray && SerializableType(t.GetElementType()) || IsList(t) && SerializableType(t.GetGenericArguments()[0]);
		static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var na = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return na;
			}
			var t = v.GetType();
			if (t.IsValueType) return v;
			// The clone gets a new, empty UnityEvent, while Unity carries over listeners
			// serialized into the event and drops only those added at runtime.
			if (t.Namespace == "UnityEngine.Events" && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
			if (IsList(t))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
				return nl;
			}
			if (!t.IsSerializable || depth > 10 || typeof(Delegate).IsAssignableFrom(t)) return v;
			var n = s_Clone.Invoke(v, null);
			for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
				foreach (var f in ty.GetFields(Fields))
					if (!f.IsStatic && !f.IsLiteral && !f.FieldType.IsValueType) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
			return n;
		}
	}
}
