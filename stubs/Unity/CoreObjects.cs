// Stand-in for UnityEngine.Object, GameObject, Component, ScriptableObject and TextAsset (Unity is
// not on this machine): a destroyed object compares equal to null, GameObjects live in the
// engine's list in creation order, lifecycle calls go through EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        internal bool isDestroyed;
        string objectName = "";

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }
        internal virtual string GetObjectName() => objectName;
        internal virtual void SetObjectName(string value) { objectName = value ?? ""; }

        public int GetInstanceID() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }
        public override int GetHashCode() => instanceId;
        public override string ToString() => isDestroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Instantiate(original, null, false, position, rotation);

        // Takes effect at the end of the frame (or after t seconds of scaled time).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For an object that is not a root, Unity does nothing but log a warning; here the
            // root of its hierarchy is marked instead, which keeps the whole tree.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // Components on active objects in the scene, objects in creation order.
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.IsLiveInScene || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool isPrefabRoot;
        internal bool keepOnLoad;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            Engine.Attach(this, new Transform());
        }

        public Transform transform => transformRef;
        public string tag
        {
            get => tagValue;
            // Any string is accepted here, and null or empty becomes Untagged; Unity throws for a
            // tag that is not defined in its tag list.
            set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }
        public int layer { get; set; }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformRef; t != null; t = t.parentT)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        // Outside every prefab (NewPrefab roots and what hangs under them) and not destroyed.
        internal bool IsLiveInScene => !isDestroyed && !transformRef.root.gameObject.isPrefabRoot;
        internal bool IsRunning => IsLiveInScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = IsRunning;
            activeSelfFlag = value;
            Engine.ActivityChanged(this, was);
        }

        public static GameObject Find(string name)
        {
            // Only an exact match with the object's name counts here, unlike Unity, which also
            // reads a name containing slashes as a path through the hierarchy.
            foreach (GameObject go in Engine.Objects)
                if (go.IsLiveInScene && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array here, while Unity throws for it.
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.Objects)
                if (go.IsLiveInScene && go.tagValue == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformRef;
            if (componentType == typeof(RectTransform)) return Engine.MakeRectTransform(this);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(this, c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // The object itself even when inactive, then its active children depth first.
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transformRef.children.ToArray())
            {
                if (!includeInactive && !child.gameObject.activeInHierarchy) continue;
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found, true);
            return found.ToArray();
        }
        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found, bool self)
        {
            if (!self && !includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transformRef.children.ToArray())
                CollectInChildren(child.gameObject, includeInactive, found, false);
        }

        // The object itself, then its parents.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentT)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enableApplied;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transformRef;
        internal override string GetObjectName() => owner != null ? owner.name : base.GetObjectName();
        internal override void SetObjectName(string value)
        {
            if (owner != null) owner.name = value; else base.SetObjectName(value);
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallAwakeOnAsset(so);
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        readonly byte[] data;

        internal TextAsset(string text, byte[] bytes) { content = text; data = bytes; }

        public string text => content;
        public override string ToString() => content;
    }
}
