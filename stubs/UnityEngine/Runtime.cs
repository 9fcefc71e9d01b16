// Stand-in for the engine's player loop: object registry, lifecycle messages (Awake, OnEnable,
// Start, Update, FixedUpdate, OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destruction
// and Instantiate as a copy of an object with its components and serialized field values.
// Written from the game's calls and the documented message order. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, MethodInfo[]> MethodCache = new Dictionary<string, MethodInfo[]>();
        internal static readonly List<Exception> Exceptions = new List<Exception>();

        private static int _building;
        private static double _fixedAccumulator;
        internal static int Frame;
        internal static bool InFrame;
        internal static bool InFixedStep;
        internal static double TimeNow;

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double At;
            public float Repeat;
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static GameObject[] SceneObjects() => Objects.Where(o => !o.Destroyed && IsInScene(o)).ToArray();

        internal static bool IsInScene(GameObject go) => !go.transform.root.gameObject.IsAsset;

        private static bool Live(GameObject go) => !go.Destroyed && IsInScene(go) && go.activeInHierarchy;

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null)
            {
                e = tie.InnerException;
            }
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object argument)
        {
            var key = type.FullName + ":" + name;
            if (!MethodCache.TryGetValue(key, out var candidates))
            {
                var found = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var declared = t.GetMethods(Members).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    if (declared.Length > 0)
                    {
                        found.AddRange(declared);
                        break;
                    }
                }
                candidates = found.ToArray();
                MethodCache[key] = candidates;
            }
            if (argument != null)
            {
                var withArgument = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(argument));
                if (withArgument != null)
                {
                    return withArgument;
                }
            }
            return candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        internal static bool Call(MonoBehaviour target, string name, object argument = null)
        {
            var method = FindMethod(target.GetType(), name, argument);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object argument)
        {
            var received = false;
            foreach (var behaviour in go.Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.Destroyed)
                {
                    received |= Call(behaviour, name, argument);
                }
            }
            return received;
        }

        // ---- lifecycle ----

        private static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.AwakeCalled)
            {
                behaviour.AwakeCalled = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.m_Enabled && !behaviour.EnableCalled && !behaviour.Destroyed && Live(behaviour.gameObject))
            {
                behaviour.EnableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour behaviour)
        {
            if (behaviour.EnableCalled)
            {
                behaviour.EnableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (_building == 0 && component is MonoBehaviour behaviour && Live(component.gameObject))
            {
                Activate(behaviour);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            var now = go.activeInHierarchy;
            if (_building > 0 || go.Destroyed || !IsInScene(go) || wasActive == now)
            {
                return;
            }
            foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour.Destroyed || behaviour.gameObject.activeInHierarchy != now)
                {
                    continue;
                }
                if (now)
                {
                    Activate(behaviour);
                }
                else
                {
                    StopCoroutines(behaviour, c => true);
                    Deactivate(behaviour);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mono && mono.AwakeCalled && Live(behaviour.gameObject))
            {
                if (behaviour.enabled)
                {
                    Activate(mono);
                }
                else
                {
                    Deactivate(mono);
                }
            }
        }

        private static MonoBehaviour[] LiveBehaviours() =>
            SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToArray();

        private static void Broadcast(string message)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (!behaviour.Destroyed && behaviour.m_Enabled && behaviour.StartCalled && Live(behaviour.gameObject))
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static void RunStarts()
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (!behaviour.StartCalled && behaviour.AwakeCalled && behaviour.m_Enabled && !behaviour.Destroyed && Live(behaviour.gameObject))
                {
                    behaviour.StartCalled = true;
                    Call(behaviour, "Start");
                }
            }
        }

        // ---- frame loop ----

        internal static void RunFrame()
        {
            InFrame = true;
            try
            {
                Frame++;
                var delta = Host.FrameTime * Time.timeScale;
                TimeNow += delta;
                RunStarts();
                _fixedAccumulator += delta;
                // The loop runs as many FixedUpdate steps as the accumulated time allows, with no
                // upper bound. Unity limits that catch-up with Time.maximumDeltaTime.
                while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    InFixedStep = true;
                    Broadcast("FixedUpdate");
                    InFixedStep = false;
                    ResumeCoroutines(true);
                }
                RunStarts();
                Broadcast("Update");
                RunInvokes();
                ResumeCoroutines(false);
                Broadcast("LateUpdate");
                EndOfFrame();
            }
            finally
            {
                InFrame = false;
                InFixedStep = false;
                Input.NextFrame();
            }
        }

        private static void EndOfFrame()
        {
            foreach (var pending in PendingDestroy.ToArray())
            {
                if (pending.Value <= TimeNow + 1e-6)
                {
                    PendingDestroy.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            SceneManagement.SceneManager.LoadPending();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (!Live(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, name);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            while (coroutine.Stack.Count > 0)
            {
                var top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(coroutine);
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.Waiting = current;
                coroutine.StartedFrame = Frame;
                coroutine.ResumeAt = current is WaitForSeconds wait ? TimeNow + wait.Seconds : TimeNow;
                return;
            }
            Finish(coroutine);
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.Done = true;
            Coroutines.Remove(coroutine);
        }

        private static void ResumeCoroutines(bool fixedStep)
        {
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                if (coroutine.Owner.Destroyed || !Live(coroutine.Owner.gameObject))
                {
                    Finish(coroutine);
                    continue;
                }
                var waiting = coroutine.Waiting;
                bool ready;
                if (waiting is WaitForFixedUpdate)
                {
                    ready = fixedStep;
                }
                else if (fixedStep)
                {
                    ready = false;
                }
                else if (waiting is WaitForSeconds)
                {
                    ready = TimeNow >= coroutine.ResumeAt - 1e-5;
                }
                else if (waiting is Coroutine other)
                {
                    ready = other.Done;
                }
                else
                {
                    ready = coroutine.StartedFrame < Frame;
                }
                if (ready)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var coroutine in Coroutines.Where(c => c.Owner == (object)owner && which(c)).ToArray())
            {
                Finish(coroutine);
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string name, float delay, float repeat)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Name = name, At = TimeNow + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            Invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            Invokes.Any(i => i.Owner == (object)owner && i.Name == name);

        private static void RunInvokes()
        {
            foreach (var entry in Invokes.OrderBy(i => i.At).ToArray())
            {
                if (!Invokes.Contains(entry) || entry.At > TimeNow + 1e-6)
                {
                    continue;
                }
                if (entry.Owner.Destroyed)
                {
                    Invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat > 0f)
                {
                    entry.At += entry.Repeat;
                }
                else
                {
                    Invokes.Remove(entry);
                }
                Call(entry.Owner, entry.Name);
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            PendingDestroy.Add(new KeyValuePair<Object, double>(obj, TimeNow + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var behaviours = go.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (var behaviour in behaviours)
                {
                    StopCoroutines(behaviour, c => true);
                    Deactivate(behaviour);
                }
                foreach (var behaviour in behaviours)
                {
                    if (behaviour.AwakeCalled && !behaviour.Destroyed)
                    {
                        Call(behaviour, "OnDestroy");
                    }
                }
                go.transform.SetParentSilently(null);
                MarkDestroyed(go);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour, c => true);
                    CancelInvoke(behaviour, null);
                    Deactivate(behaviour);
                    if (behaviour.AwakeCalled)
                    {
                        Call(behaviour, "OnDestroy");
                    }
                }
                component.gameObject.Components.Remove(component);
                component.Destroyed = true;
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.Children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (var component in go.Components)
            {
                component.Destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    CancelInvoke(behaviour, null);
                }
            }
            go.Destroyed = true;
            Objects.Remove(go);
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A plain Object is copied with MemberwiseClone, so its reference fields, such as
                // lists, are shared with the original. Unity's Instantiate copies the serialized
                // fields, giving the copy its own lists and arrays.
                var copy = (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.Destroyed = false;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            _building++;
            try
            {
                clone = Shell(source, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from)
                    {
                        CopyFields(from, pair.Value, from.GetType(), map);
                    }
                }
                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldSpace);
                }
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                }
                if (rotation.HasValue)
                {
                    clone.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                _building--;
            }
            if (Live(clone))
            {
                foreach (var behaviour in clone.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (!behaviour.Destroyed && Live(behaviour.gameObject))
                    {
                        Activate(behaviour);
                    }
                }
            }
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        private static GameObject Shell(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, ActiveSelfFlag = source.ActiveSelfFlag };
            map[source] = go;
            map[source.transform] = source.transform is RectTransform ? go.transform.MakeRect() : go.transform;
            foreach (var component in source.Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(go);
                go.Components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.Children)
            {
                Shell(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Members))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field) =>
            (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false) &&
            IsSerializable(field.FieldType);

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                // Jagged arrays pass this check and are copied, because the element array is
                // checked again here. Unity's serializer does not serialize nested collections.
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A list of lists or of arrays passes this check and is copied. Unity's serializer
                // skips such nested collections.
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericType)
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) || (type.IsValueType && type.Assembly == typeof(Object).Assembly);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map);
            return copy;
        }

        // ---- host support ----

        internal static void MakeAsset(GameObject go)
        {
            go.IsAsset = true;
            go.ActiveSelfFlag = true;
        }

        internal static void Reset()
        {
            foreach (var go in SceneObjects().Where(o => o.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            PendingDestroy.Clear();
            Exceptions.Clear();
            Frame = 0;
            TimeNow = 0;
            _fixedAccumulator = 0;
            Time.timeScale = 1f;
        }

        internal static void DestroySceneForLoad()
        {
            foreach (var go in SceneObjects().Where(o => o.transform.parent == null && !o.KeptOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            PendingDestroy.RemoveAll(p => p.Key.Destroyed);
        }

        internal static void LevelWasLoaded(int buildIndex)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                Call(behaviour, "OnLevelWasLoaded", buildIndex);
            }
        }
    }
}
