// Stand-in for the Unity engine's internals (engine not available here): script messages by method name, and the field copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

		// The most derived class declaring the name wins; private and inherited methods count. With an argument a
		// one-parameter method that takes it is preferred, otherwise the parameterless one.
		static MethodInfo Find(Type type, string name, object arg)
		{
			var key = (type, name, arg?.GetType());
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			for (Type k = type; m == null && k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo mi in k.GetMethods(Declared))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 0) none = mi;
					else if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) one = mi;
				}
				m = arg != null ? one ?? none : none ?? one;
			}
			cache[key] = m;
			return m;
		}

		/// <summary>Calls the component's method of that name if it has one; an exception in it is logged, as Unity does.</summary>
		internal static bool Invoke(Component c, string name, object arg, out object result)
		{
			result = null;
			MethodInfo m = Find(c.GetType(), name, arg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
			return true;
		}

		internal static bool Send(Component c, string name, object arg) { object r; return Invoke(c, name, arg, out r); }
	}

	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, bool> holdsReferences = new Dictionary<Type, bool>();

		/// <summary>
		/// Copies the fields declared below Component (or below Object for an asset). References into the copied
		/// tree are re-pointed through map; arrays, lists, dictionaries and plain classes are copied. On a
		/// component, fields Unity would not keep ([NonSerialized], delegates, routines, other runtime
		/// objects of System types) keep the value the new component's constructor gave them.
		/// </summary>
		internal static void CopyFields(object from, object to, Dictionary<object, object> map, bool everything)
		{
			for (Type k = from.GetType(); k != null && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
			{
				foreach (FieldInfo f in k.GetFields(Declared))
				{
					object v = f.GetValue(from);
					if (!everything && (f.IsDefined(typeof(NonSerializedAttribute), false) || Opaque(v))) continue;
					f.SetValue(to, Map(v, map));
				}
			}
		}

		static bool Opaque(object v)
		{
			if (v == null || v is Object || v is string || v is Array || v is IDictionary) return false;
			Type t = v.GetType();
			if (v is Delegate || v is IEnumerator || v is YieldInstruction || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) return true;
			if (t.IsValueType || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return IsSystem(t);
		}

		static bool IsSystem(Type t) { return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")); }

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (v is Object) return map.TryGetValue(v, out done) ? done : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Type || v is Delegate) return v;
			if (t.IsValueType)
			{
				if (!HoldsReferences(t)) return v;
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyAll(v, box, map);
				return box;
			}
			if (map.TryGetValue(v, out done)) return done;
			if (v is Array a)
			{
				Type e = t.GetElementType();
				if (a.Rank != 1 || e.IsPrimitive || e.IsEnum || e == typeof(string) || (e.IsValueType && !HoldsReferences(e))) { map[v] = a.Clone(); return map[v]; }
				Array copy = Array.CreateInstance(e, a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object e in (IList)v) copy.Add(Map(e, map));
				return copy;
			}
			if (v is IDictionary d)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (DictionaryEntry e in d) copy.Add(Map(e.Key, map), Map(e.Value, map));
				return copy;
			}
			if (IsSystem(t) || v is IEnumerator || v is YieldInstruction) return v;
			object plain = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = plain;
			CopyAll(v, plain, map);
			return plain;
		}

		static void CopyAll(object from, object to, Dictionary<object, object> map)
		{
			for (Type k = from.GetType(); k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Declared)) f.SetValue(to, Map(f.GetValue(from), map));
		}

		static bool HoldsReferences(Type t)
		{
			bool r;
			if (holdsReferences.TryGetValue(t, out r)) return r;
			holdsReferences[t] = false;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) continue;
				if (!ft.IsValueType || HoldsReferences(ft)) { r = true; break; }
			}
			holdsReferences[t] = r;
			return r;
		}
	}
}
