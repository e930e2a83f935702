// Stand-in for a prefab asset: builds the object a plain description under <Host.ResourcesFolder>/Prefabs/ gives (format in the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal static string File(string path) => Path.Combine(Host.ResourcesFolder, "Prefabs", path + ".json");

        // The asset is kept out of the scene, as a prefab asset is: no look-up, ray cast or life cycle reaches it until it is instantiated.
        internal static GameObject Build(string file, string name)
        {
            var root = new GameObject(name);
            using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var fields = new List<(GameObject, JsonElement)>();
                var done = new List<(string, JsonElement)>();
                foreach (JsonProperty node in doc.RootElement.EnumerateObject())
                {
                    Apply(root, node.Name, node.Value, done, fields);
                    done.Add((node.Name, node.Value));
                }
                foreach ((GameObject go, JsonElement f) in fields)
                    foreach (JsonProperty field in f.EnumerateObject()) SetField(go, field.Name, field.Value);
            }
            var all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (GameObject go in all) GameObject.sAll.Remove(go);
            return root;
        }

        // "like" first repeats an earlier node and everything described under it at this path.
        static void Apply(GameObject root, string path, JsonElement v, List<(string, JsonElement)> done, List<(GameObject, JsonElement)> fields)
        {
            GameObject go = Node(root, path);
            if (v.TryGetProperty("like", out JsonElement like))
            {
                string from = like.GetString();
                foreach ((string k, JsonElement e) in done.ToArray())
                    if (k == from || k.StartsWith(from + "/")) Apply(root, path + k.Substring(from.Length), e, done, fields);
            }
            if (v.TryGetProperty("components", out JsonElement types))
                foreach (JsonElement t in types.EnumerateArray()) go.AddRaw(TypeOf(t.GetString()));
            if (v.TryGetProperty("position", out JsonElement p)) go.transform.mLocalPosition = Vec(p);
            if (v.TryGetProperty("scale", out JsonElement s)) go.transform.mLocalScale = Vec(s);
            if (v.TryGetProperty("active", out JsonElement a)) go.mActiveSelf = a.GetBoolean();
            BoxCollider box = go.mComponents.OfType<BoxCollider>().FirstOrDefault();
            if (box != null && v.TryGetProperty("center", out JsonElement c)) box.center = Vec(c);
            if (box != null && v.TryGetProperty("size", out JsonElement z)) box.size = Vec(z);
            if (v.TryGetProperty("fields", out JsonElement f)) fields.Add((go, f));
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.mGameObject);
            foreach (Transform child in t.mChildren) Collect(child, into);
        }

        static GameObject Node(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = t.FindExisting(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.mParent = t;
                    t.mChildren.Add(next);
                }
                t = next;
            }
            return t.mGameObject;
        }

        static Type TypeOf(string name)
        {
            if (sTypes.TryGetValue(name, out Type found)) return found;
            Type[] matches = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
                .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name)).ToArray();
            Type exact = matches.FirstOrDefault(t => t.FullName == name);
            if (exact == null && matches.Length != 1) throw new ArgumentException("Prefab component " + name + (matches.Length == 0 ? " not found" : " is ambiguous; give its full name"));
            return sTypes[name] = exact ?? matches[0];
        }

        static IEnumerable<Type> Types(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static Vector3 Vec(JsonElement e) => new Vector3(e[0].GetSingle(), e[1].GetSingle(), e[2].GetSingle());

        // A serialized field of the node's first component that has it: a path (or array of paths) from the node for object references,
        // a name for an art asset (a blank one of that name), an object for the fields of a nested serializable value, else a plain value.
        static void SetField(GameObject go, string name, JsonElement value)
        {
            foreach (Component c in go.mComponents)
                if (FieldOf(c.GetType(), name) != null) { Set(go, c, name, value); return; }
            throw new ArgumentException("Prefab field " + name + " not found on " + go.name);
        }

        static void Set(GameObject go, object target, string name, JsonElement value)
        {
            var f = FieldOf(target.GetType(), name) ?? throw new ArgumentException("Prefab field " + name + " not found on " + go.name);
            if (value.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty p in value.EnumerateObject()) Set(go, f.GetValue(target), p.Name, p.Value);
            else f.SetValue(target, Value(go, f.FieldType, value));
        }

        static System.Reflection.FieldInfo FieldOf(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Value(GameObject root, Type type, JsonElement v)
        {
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(type.GetElementType(), v.GetArrayLength());
                for (int i = 0; i < a.Length; i++) a.SetValue(Value(root, type.GetElementType(), v[i]), i);
                return a;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = root.transform.FindExisting(v.GetString())?.mGameObject ?? throw new ArgumentException("Prefab path " + v.GetString() + " not found in " + root.name);
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Placeholder(v.GetString(), type);
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }
    }
}
