// Stand-in for UnityEngine.GameObject: components, activation, look-ups, and the blank placeholders loaded assets become.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> sAll = new List<GameObject>();
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true, mPlaceholder;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            mTransform = new Transform { mGameObject = this };
            mComponents.Add(mTransform);
            sAll.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal static GameObject Placeholder(string name)
        {
            var go = new GameObject(name) { mPlaceholder = true };
            go.ToRectTransform();
            return go;
        }

        // A loaded asset, and every child of it, stands in for what the prefab would have held.
        internal bool IsPlaceholder => mPlaceholder || (mTransform.mParent != null && mTransform.mParent.mGameObject.IsPlaceholder);

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => mActiveSelf && !mDestroyed && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            SyncTree();
        }

        internal void SyncTree()
        {
            foreach (Component c in mComponents.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (Transform child in mTransform.mChildren.ToArray()) child.mGameObject.SyncTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        internal Component AddRaw(Type type)
        {
            if (type == typeof(Transform)) return mTransform;
            if (type == typeof(RectTransform) || typeof(UIBehaviour).IsAssignableFrom(type)) ToRectTransform();
            if (type == typeof(RectTransform)) return mTransform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type.FullName);
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        void ToRectTransform()
        {
            if (mTransform is RectTransform) return;
            Transform old = mTransform;
            var rt = new RectTransform { mGameObject = this, mParent = old.mParent, mLocalPosition = old.mLocalPosition, mLocalRotation = old.mLocalRotation, mLocalScale = old.mLocalScale };
            rt.mChildren.AddRange(old.mChildren);
            foreach (Transform child in rt.mChildren) child.mParent = rt;
            if (old.mParent != null) old.mParent.mChildren[old.mParent.mChildren.IndexOf(old)] = rt;
            mComponents[mComponents.IndexOf(old)] = rt;
            mTransform = rt;
            old.mDestroyed = true;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (type.IsInstanceOfType(c)) return c;
            // On a loaded asset or a child of one, asking for a missing concrete component adds it
            // and returns it, where Unity returns null.
            return IsPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) ? AddComponent(type) : null;
        }

        public T[] GetComponents<T>() => Collect<T>(false, true, false).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(true, includeInactive, false).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = Collect<T>(true, includeInactive, true);
            // On a placeholder this falls back to GetComponent, so a missing component gets added
            // to this object itself.
            return found.Count > 0 ? found[0] : IsPlaceholder ? GetComponent<T>() : default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
                if (t.mGameObject.activeInHierarchy)
                    foreach (Component c in t.mGameObject.mComponents) if (c is T found) return found;
            return default;
        }

        List<T> Collect<T>(bool children, bool includeInactive, bool firstOnly, List<T> into = null)
        {
            into ??= new List<T>();
            if (!includeInactive && !activeInHierarchy) return into;
            foreach (Component c in mComponents)
                if (c is T t) { into.Add(t); if (firstOnly) return into; }
            if (children)
                foreach (Transform child in mTransform.mChildren.ToArray())
                {
                    child.mGameObject.Collect(true, includeInactive, firstOnly, into);
                    if (firstOnly && into.Count > 0) break;
                }
            return into;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool sent = false;
            foreach (Component c in mComponents.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                var m = Messages.Find(b.GetType(), methodName, 1);
                if (m != null) { b.Call(m, value); sent = true; continue; }
                m = Messages.Find(b.GetType(), methodName, 0);
                if (m != null) { b.Call(m); sent = true; }
            }
            if (!sent) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in sAll.ToArray())
            {
                if (go.mDestroyed || go.name != first || name.StartsWith("/") && go.mTransform.mParent != null) continue;
                GameObject found = slash < 0 ? go : go.mTransform.FindExisting(path.Substring(slash + 1))?.mGameObject;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no object carries gives null in this stub, unlike Unity, which throws for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Array.Find(FindGameObjectsWithTag(tag), _ => true);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            sAll.FindAll(go => !go.mDestroyed && go.tag == tag && go.activeInHierarchy).ToArray();

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { mActiveSelf = src.mActiveSelf, mPlaceholder = src.IsPlaceholder, layer = src.layer, tag = src.tag, isStatic = src.isStatic };
            map[src] = go;
            if (src.mTransform is RectTransform srt)
            {
                go.ToRectTransform();
                srt.CopyRectTo((RectTransform)go.mTransform);
            }
            Transform t = go.mTransform, s = src.mTransform;
            t.mLocalPosition = s.mLocalPosition; t.mLocalRotation = s.mLocalRotation; t.mLocalScale = s.mLocalScale;
            map[s] = t;
            foreach (Component c in src.mComponents)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (Transform child in s.mChildren)
            {
                GameObject cc = CloneTree(child.mGameObject, map);
                cc.mTransform.mParent = t;
                t.mChildren.Add(cc.mTransform);
            }
            return go;
        }
    }
}
