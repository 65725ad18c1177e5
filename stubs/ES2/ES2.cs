// Stand-in for Easy Save 2 (ES2): "file?tag=name" entries kept as JSON, one file per name in Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Each Save rewrites its whole file through a temp file, so a half-written file never replaces a
/// good one. The project's own classes are saved as ES2 user types: all their instance fields,
/// private ones too; fields whose type is not data (a table row, ActAttr, a list of those) are
/// skipped and keep the value the constructor gives them.
/// </summary>
public static class ES2 {
	/// <summary>The project classes that had an ES2 user type.</summary>
	static readonly HashSet<Type> userTypes = new HashSet<Type> {
		typeof(CharAttr), typeof(EqpAttr), typeof(DngnAttr), typeof(ASklAttr), typeof(PSklAttr), typeof(BuffAttr)
	};

	public static void Save<T>(T data, string identifier) {
		string file, tag;
		tParse(identifier, out file, out tag);
		var root = tReadFile(file) ?? new JsonObject();
		root[tag] = tToNode(data, typeof(T));
		tWriteFile(file, root);
	}

	public static T Load<T>(string identifier) {
		string file, tag;
		tParse(identifier, out file, out tag);
		var root = tReadFile(file);
		if (root == null || !root.ContainsKey(tag)) throw new KeyNotFoundException("ES2: " + identifier + " does not exist");
		return (T)tFromNode(root[tag], typeof(T));
	}

	public static List<T> LoadList<T>(string identifier) { return Load<List<T>>(identifier); }

	public static T[] LoadArray<T>(string identifier) { return Load<T[]>(identifier); }

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) {
		return Load<Dictionary<TKey, TValue>>(identifier);
	}

	/// <summary>Without a tag, tells whether the file exists; with one, whether the file holds it.</summary>
	public static bool Exists(string identifier) {
		string file, tag;
		tParse(identifier, out file, out tag);
		var root = tReadFile(file);
		return root != null && (tag == null || root.ContainsKey(tag));
	}

	/// <summary>Without a tag, deletes the whole file; with one, only that entry.</summary>
	public static void Delete(string identifier) {
		string file, tag;
		tParse(identifier, out file, out tag);
		if (tag == null) {
			if (File.Exists(file)) File.Delete(file);
			return;
		}
		var root = tReadFile(file);
		if (root != null && root.Remove(tag)) tWriteFile(file, root);
	}

	#region File
	static void tParse(string identifier, out string file, out string tag) {
		int q = identifier.IndexOf("?tag=", StringComparison.Ordinal);
		tag = q < 0 ? null : identifier.Substring(q + 5);
		file = Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
	}

	static JsonObject tReadFile(string file) {
		if (!File.Exists(file)) return null;
		return JsonNode.Parse(File.ReadAllText(file)).AsObject();
	}

	static void tWriteFile(string file, JsonObject root) {
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		var temp = file + ".tmp";
		using (var stream = File.Create(temp))
		using (var writer = new Utf8JsonWriter(stream)) {
			root.WriteTo(writer);
			writer.Flush();
			stream.Flush(true);
		}
		File.Move(temp, file, true);
	}
	#endregion

	#region Serialise
	static bool tIsData(Type t) {
		if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
		if (t.IsArray) return t.GetArrayRank() == 1 && tIsData(t.GetElementType());
		if (t.IsGenericType) {
			var g = t.GetGenericTypeDefinition();
			var args = t.GetGenericArguments();
			if (g == typeof(List<>)) return tIsData(args[0]);
			if (g == typeof(Dictionary<,>)) return tIsData(args[0]) && tIsData(args[1]);
			return false;
		}
		return userTypes.Contains(t);
	}

	static IEnumerable<FieldInfo> tFields(Type t) {
		var names = new HashSet<string>();
		for (; t != null && t != typeof(object); t = t.BaseType) {
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!tIsData(f.FieldType) || !names.Add(f.Name)) continue;
				yield return f;
			}
		}
	}

	static JsonNode tToNode(object v, Type t) {
		if (v == null) return null;
		if (t.IsEnum) return JsonValue.Create(v.ToString());
		if (t.IsPrimitive || t == typeof(string)) return JsonSerializer.SerializeToNode(v, t);
		if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) {
			var elm = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			var arr = new JsonArray();
			foreach (var e in (IEnumerable)v) arr.Add(tToNode(e, elm));
			return arr;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
			var kv = t.GetGenericArguments();
			var arr = new JsonArray();
			foreach (DictionaryEntry e in (IDictionary)v) arr.Add(new JsonArray(tToNode(e.Key, kv[0]), tToNode(e.Value, kv[1])));
			return arr;
		}
		if (!tIsData(t)) throw new NotSupportedException("ES2: cannot save " + t);
		var obj = new JsonObject();
		foreach (var f in tFields(t)) obj[f.Name] = tToNode(f.GetValue(v), f.FieldType);
		return obj;
	}

	static object tFromNode(JsonNode n, Type t) {
		if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t.IsEnum) return Enum.Parse(t, n.GetValue<string>());
		if (t.IsPrimitive || t == typeof(string)) return n.Deserialize(t);
		if (t.IsArray) {
			var items = n.AsArray();
			var arr = Array.CreateInstance(t.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++) arr.SetValue(tFromNode(items[i], t.GetElementType()), i);
			return arr;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			var list = (IList)Activator.CreateInstance(t);
			foreach (var e in n.AsArray()) list.Add(tFromNode(e, t.GetGenericArguments()[0]));
			return list;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
			var kv = t.GetGenericArguments();
			var dict = (IDictionary)Activator.CreateInstance(t);
			foreach (var e in n.AsArray()) dict.Add(tFromNode(e[0], kv[0]), tFromNode(e[1], kv[1]));
			return dict;
		}
		var obj = Activator.CreateInstance(t);
		var fields = n.AsObject();
		foreach (var f in tFields(t)) {
			if (fields.ContainsKey(f.Name)) f.SetValue(obj, tFromNode(fields[f.Name], f.FieldType));
		}
		return obj;
	}
	#endregion
}
