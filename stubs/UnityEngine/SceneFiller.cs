// Stand-in for what the Unity editor and a scene file do for a component: every serialized
// reference that the scene leaves empty gets a blank placeholder of its own, and lists get the
// children they need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SceneFiller
    {
        const BindingFlags fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Fills each null serialized reference of c: with the scene's object of that
        /// type where sceneObject knows one, else with a fresh blank one.</summary>
        public static void fill(Component c, Func<Type, Object> sceneObject)
        {
            foreach (var f in serializedFields(c.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(c);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (v == null) f.SetValue(c, sceneObject(t) ?? blank(t, c.transform, c.name + "." + f.Name, sceneObject));
                }
                else if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()) && v is Array arr)
                {
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) == null) arr.SetValue(blank(t.GetElementType(), c.transform, $"{c.name}.{f.Name}[{i}]", sceneObject), i);
                }
                else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
                else if (v is IList list && t.IsGenericType && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
                {
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] == null) list[i] = blank(t.GetGenericArguments()[0], c.transform, $"{c.name}.{f.Name}[{i}]", sceneObject);
                }
            }
        }

        /// <summary>Gives a list or array field count blank elements of its element type.</summary>
        public static void fillList(Component c, string fieldName, int count, Func<Type, Object> sceneObject)
        {
            var f = serializedFields(c.GetType()).First(x => x.Name == fieldName);
            var t = f.FieldType;
            var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var items = Enumerable.Range(0, count).Select(i => blank(elem, c.transform, $"{c.name}.{fieldName}[{i}]", sceneObject)).ToArray();
            if (t.IsArray)
            {
                var arr = Array.CreateInstance(elem, count);
                for (int i = 0; i < count; i++) arr.SetValue(items[i], i);
                f.SetValue(c, arr);
            }
            else
            {
                var list = (IList)(f.GetValue(c) ?? Activator.CreateInstance(t));
                list.Clear();
                foreach (var item in items) list.Add(item);
                f.SetValue(c, list);
            }
        }

        /// <summary>Puts count children holding a T under parent, as a scene lays out a list.</summary>
        public static void addChildren(Transform parent, Type type, int count, Func<Type, Object> sceneObject)
        {
            for (int i = 0; i < count; i++) blank(type, parent, $"{parent.name}[{i}]", sceneObject);
        }

        /// <summary>Runs a [ContextMenu] method, as the editor's menu would.</summary>
        public static void runContextMenu(Component c, string item)
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.GetCustomAttribute<ContextMenu>()?.menuItem == item);
            m?.Invoke(c, null);
        }

        /// <summary>A new object of type t (a GameObject, a Component on a new child object, or a
        /// plain asset such as a Sprite), its own references filled in turn.</summary>
        public static Object blank(Type t, Transform parent, string name, Func<Type, Object> sceneObject)
        {
            if (!typeof(Component).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            var c = go.AddComponent(t);
            fill(c, sceneObject);
            return c;
        }

        static IEnumerable<FieldInfo> serializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(fieldFlags))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
            }
        }
    }
}
