// Stand-in for the Unity engine (not the engine): the player loop. It keeps the scene, sends the messages
// (Awake, OnEnable, Start, Update, ...) found by name, runs coroutines, Invoke timers, Destroy and scene loads,
// and clones objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FixedDeltaTime = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static double Time;
        internal static double FixedTime;
        internal static float DeltaTime;
        internal static bool InFixedStep;
        internal static long FrameCount;
        internal static long FixedStepCount;
        internal static int ActiveScene;
        internal static int? SceneToLoad;
        internal static bool QuitCalled;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();
        private static readonly List<Tuple<double, MonoBehaviour, string>> invokes = new List<Tuple<double, MonoBehaviour, string>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static float Now => (float)(InFixedStep ? FixedTime : Time);

        // Forgets the scene without messages; what it held compares equal to null from now on.
        internal static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.components.ForEach(c => c.destroyed = true);
                go.destroyed = true;
            }
            Objects.Clear();
            Scenes.Clear();
            coroutines.Clear();
            destroys.Clear();
            invokes.Clear();
            Time = FixedTime = 0;
            DeltaTime = 0f;
            FrameCount = FixedStepCount = 0;
            ActiveScene = 0;
            SceneToLoad = null;
            QuitCalled = false;
            InFixedStep = false;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root, bool activeOnly = false)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray().Where(c => c.gameObject.activeSelf || !activeOnly))
            {
                foreach (GameObject go in Tree(child.gameObject, activeOnly))
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().Where(c => !c.destroyed).ToList();
        }

        internal static void MakePrefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.prefab = true;
                Objects.Remove(go);
            }
        }

        #region Messages
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static bool Has(MonoBehaviour behaviour, string message)
        {
            return FindMethod(behaviour.GetType(), message) != null;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!messages.TryGetValue(type, out Dictionary<string, MethodInfo> cache))
            {
                messages[type] = cache = new Dictionary<string, MethodInfo>();
            }
            if (!cache.TryGetValue(name, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                cache[name] = method;
            }
            return method;
        }

        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.live = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Activate(GameObject root)
        {
            foreach (Component component in root.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Refresh(behaviour);
                }
            }
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && child.parent == root.transform)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (Component component in root.components.ToArray())
            {
                Disable(component);
            }
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(Component component)
        {
            if (component is Collider2D collider)
            {
                Physics.Forget(collider);
            }
            if (component is MonoBehaviour behaviour && behaviour.live)
            {
                behaviour.live = false;
                coroutines.ForEach(c => c.stopped |= c.owner == behaviour);
                Send(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour.gameObject == null || !behaviour.gameObject.activeInHierarchy || behaviour.destroyed)
            {
                return;
            }
            if (behaviour is Collider2D collider && !collider.enabled)
            {
                Physics.Forget(collider);
            }
            if (behaviour is MonoBehaviour mono && mono.awoken)
            {
                if (mono.enabled && !mono.live)
                {
                    mono.live = true;
                    Send(mono, "OnEnable");
                }
                else if (!mono.enabled && mono.live)
                {
                    mono.live = false;
                    Send(mono, "OnDisable");
                }
            }
        }
        #endregion

        #region Frame
        internal static void Frame(float seconds)
        {
            Time += seconds;
            DeltaTime = seconds;
            FrameCount++;
            RunStarts();
            // Every fixed step that fits in the elapsed time runs here, however many there are,
            // while Unity caps a frame's fixed steps by its maximum allowed timestep.
            while (FixedTime + FixedDeltaTime <= Time + 1e-6)
            {
                FixedTime += FixedDeltaTime;
                FixedStepCount++;
                InFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(FixedDeltaTime);
                ResumeCoroutines(true);
                InFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunDestroys();
            LoadScene();
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.live && !behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started && Has(b, message)).ToList())
            {
                if (behaviour.live && !behaviour.destroyed)
                {
                    Send(behaviour, message);
                }
            }
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.ForEach(c => c.stopped |= c.owner == owner && c.routine == routine);
        }

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.stopped = true;
                return;
            }
            object current = coroutine.routine.Current;
            // Only WaitForFixedUpdate and WaitForSeconds are recognised here, so any other yielded
            // value, such as a nested IEnumerator, a Coroutine or WaitUntil, acts as a one-frame
            // wait; Unity waits for the nested routine to finish or polls the condition.
            coroutine.fixedWait = current is WaitForFixedUpdate;
            coroutine.frame = coroutine.fixedWait ? FixedStepCount : FrameCount;
            coroutine.resumeTime = current is WaitForSeconds wait ? Now + wait.seconds : 0;
        }

        private static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.stopped = true;
                }
                if (coroutine.stopped || coroutine.fixedWait != fixedStep)
                {
                    continue;
                }
                bool due = fixedStep ? FixedStepCount > coroutine.frame : FrameCount > coroutine.frame && Time >= coroutine.resumeTime - 1e-6;
                if (due)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(Tuple.Create(Now + (double)delay, owner, method));
        }

        private static void RunInvokes()
        {
            foreach (Tuple<double, MonoBehaviour, string> invoke in invokes.Where(i => i.Item1 <= Time + 1e-6).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.Item2.destroyed && invoke.Item2.gameObject.activeInHierarchy)
                {
                    Send(invoke.Item2, invoke.Item3);
                }
            }
        }
        #endregion

        #region Destroy and scenes
        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj != null)
            {
                destroys.Add(new KeyValuePair<double, Object>(Now + (double)delay, obj));
            }
        }

        private static void RunDestroys()
        {
            List<KeyValuePair<double, Object>> due;
            while ((due = destroys.Where(d => d.Key <= Time + 1e-6).ToList()).Count > 0)
            {
                foreach (KeyValuePair<double, Object> entry in due)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.Value);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                if (root.activeInHierarchy)
                {
                    Deactivate(root);
                }
                List<GameObject> tree = Tree(root).ToList();
                foreach (MonoBehaviour behaviour in tree.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                {
                    Send(behaviour, "OnDestroy");
                }
                root.transform.SetParent(null);
                foreach (GameObject go in tree)
                {
                    Objects.Remove(go);
                    go.components.ForEach(c => c.destroyed = true);
                    go.destroyed = true;
                }
                return;
            }
            if (obj is Component component)
            {
                Disable(component);
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void LoadScene()
        {
            if (SceneToLoad == null)
            {
                return;
            }
            int index = SceneToLoad.Value;
            SceneToLoad = null;
            foreach (GameObject go in Objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            coroutines.Clear();
            destroys.Clear();
            invokes.Clear();
            Physics.Reset();
            ActiveScene = index;
            // Every root object is destroyed here, with no exception for objects that Unity would
            // keep under DontDestroyOnLoad. An index with no registered scene throws
            // KeyNotFoundException, whereas Unity logs an error and loads nothing.
            Scenes[index]();
        }
        #endregion

        #region Instantiate
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is ScriptableObject)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            GameObject source = original is Component component ? component.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(null);
            clone.transform.position = position ?? source.transform.position;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            Objects.AddRange(Tree(clone));
            if (clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false) { layer = source.layer, tag = source.tag };
            clone.active = source.activeSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
            }
            return clone;
        }
        #endregion
    }

    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                // A List or array of Lists or arrays passes this check here, but Unity does not
                // serialize nested collections. Any other generic type, such as a Dictionary, is
                // refused, as it is in Unity.
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
            }
            return typeof(Object).IsAssignableFrom(type) || (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type));
        }

        internal static void FillEmpty(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (!typeof(Object).IsAssignableFrom(type) && type != typeof(string) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
            {
                field.SetValue(target, Copy(field.GetValue(source), map));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(Copy(item, map));
                    }
                    return listCopy;
            }
            if (value.GetType().IsValueType)
            {
                return value;
            }
            object copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
