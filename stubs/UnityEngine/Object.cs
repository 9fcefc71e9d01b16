// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour):
// a hierarchy of game objects holding components, with messages sent by reflection, written from
// the game's calls. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Object
    {
        private string _name = string.Empty;
        internal bool Destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.Destroyed;
            var bNull = b is null || b.Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the short type name is used here, as in "Player (GameObject)". Unity writes the
        /// full type name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.KeptOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Runtime.Instantiate(original, null, false, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Runtime.Instantiate(original, null, false, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Runtime.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Runtime.Instantiate(original, parent, instantiateInWorldSpace, null, null);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T self)
                {
                    result.Add(self);
                }
                result.AddRange(go.Components.OfType<T>());
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfFlag = true;
        internal bool IsAsset;
        internal bool KeptOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            Components.Add(t);
            Runtime.Register(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => ActiveSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.ActiveSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

        public void SetActive(bool value)
        {
            if (ActiveSelfFlag == value)
            {
                return;
            }
            var was = activeInHierarchy;
            ActiveSelfFlag = value;
            Runtime.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) ? transform.MakeRect() : transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            Components.Add(component);
            Runtime.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            result.AddRange(go.Components.OfType<T>());
            foreach (var child in go.transform.Children.ToArray())
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        /// <summary>
        /// Parents are searched here whether or not they are active. Unity's overload without
        /// includeInactive returns only components on active game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            if (!Runtime.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null);

        /// <summary>
        /// When no component answers, this stub logs nothing. In Unity this overload requires a
        /// receiver and logs an error when none is found.
        /// </summary>
        public void BroadcastMessage(string methodName, object value)
        {
            foreach (var t in GetComponentsInChildren<Transform>())
            {
                Runtime.SendMessage(t.gameObject, methodName, value);
            }
        }

        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null);

        /// <summary>
        /// When nothing answers, this stub logs nothing. In Unity this overload requires a receiver
        /// and logs an error when none is found.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Runtime.SendMessage(t.gameObject, methodName, value);
                }
            }
        }

        /// <summary>Finds an active object by its name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            // A leading '/' leaves an empty first part, so a name such as "/Root" needs a parent
            // named "" and finds nothing here. Unity reads the leading '/' as "Root must be at the
            // top of the hierarchy".
            var parts = name.Split('/');
            foreach (var go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                var t = go.transform;
                var matches = true;
                for (var i = parts.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.name == parts[i];
                }
                if (matches)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public GUIText guiText => GetComponent<GUIText>();

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => _gameObject.BroadcastMessage(methodName);
        public void SendMessageUpwards(string methodName) => _gameObject.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => _gameObject.SendMessageUpwards(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }
}
