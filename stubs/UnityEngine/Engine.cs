// Stand-in for the Unity engine's player loop: the lifecycle messages (Awake, OnEnable, Start, FixedUpdate,
// Update, OnDisable, OnDestroy), Invoke, coroutines, end-of-frame destruction, cloning and scene loading.
// The host (the example or a test) drives it through StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps scripts' delayed calls, coroutines and delayed destructions in static lists that each
    /// frame walks in a fixed order, with no real clock behind it: every frame moves time forward
    /// by 0.02 seconds times the time scale.
    /// </summary>
    static class Engine
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public long order;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destructions = new List<KeyValuePair<Object, float>>();
        static long invokeOrder;
        internal static int building;

        internal static void Reset()
        {
            objects.Clear();
            invocations.Clear();
            coroutines.Clear();
            destructions.Clear();
            building = 0;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(go => !go.destroyed && !go.IsPrefab).ToList();

        static IEnumerable<MonoBehaviour> Scripts() =>
            SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(s => !s.destroyed).ToList();

        // Brings every script under the object in line with its state: Awake once when it first becomes
        // active, OnEnable when it becomes active and enabled, OnDisable when it stops being so.
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.IsPrefab)
            {
                return;
            }
            foreach (MonoBehaviour script in go.transform.Subtree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                Refresh(script);
            }
        }

        static void Refresh(MonoBehaviour script)
        {
            bool active = script.gameObject.activeInHierarchy && !script.destroyed;
            if (active && !script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            bool shouldBeEnabled = active && script.enabled && script.awoken;
            if (shouldBeEnabled != script.onEnabled)
            {
                script.onEnabled = shouldBeEnabled;
                Call(script, shouldBeEnabled ? "OnEnable" : "OnDisable", null);
                if (!shouldBeEnabled)
                {
                    // Coroutines are dropped whenever the script stops being enabled, even when
                    // only its enabled flag is cleared; Unity keeps coroutines running on a
                    // disabled script and stops them only when its object is deactivated or the
                    // script is destroyed.
                    coroutines.RemoveAll(c => c.owner == script);
                }
            }
        }

        internal static void WakeAll()
        {
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null))
            {
                Refresh(go);
            }
        }

        // Calls a message by name, private methods too; an exception is logged and kept, as Unity logs it.
        internal static void Call(MonoBehaviour target, string methodName, object argument)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                StandIn.Host.Exceptions.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string methodName)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string methodName, float due) =>
            invocations.Add(new Invocation { target = target, method = methodName, due = due, order = invokeOrder++ });

        internal static void CancelInvoke(MonoBehaviour target, string methodName) =>
            invocations.RemoveAll(i => i.target == (object)target && (methodName == null || i.method == methodName));

        internal static bool IsInvoking(MonoBehaviour target, string methodName) =>
            invocations.Any(i => i.target == (object)target && i.method == methodName);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                StandIn.Host.Exceptions.Add(e);
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.routine.Current;
            if (current is WaitForSeconds wait)
            {
                float due = Time.time + wait.seconds;
                coroutine.waiting = () => Time.time >= due;
            }
            else if (current is AsyncOperation operation)
            {
                coroutine.waiting = () => operation.isDone;
            }
            else
            {
                int frame = Time.frameCount;
                // Any other yielded value, such as a nested coroutine, WaitForFixedUpdate or
                // WaitForEndOfFrame, resumes on the next frame; Unity waits for the nested
                // coroutine to finish, or for that point in the frame.
                coroutine.waiting = () => Time.frameCount > frame;
            }
        }

        internal static void ScheduleDestroy(Object obj, float due) => destructions.Add(new KeyValuePair<Object, float>(obj, due));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> subtree = go.transform.Subtree().ToList();
                go.transform.Detach();
                foreach (GameObject g in subtree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        DestroyComponent(c);
                    }
                    objects.Remove(g);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                // A Transform is only flagged as destroyed here; Unity refuses to destroy a
                // Transform and logs an error instead.
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component component)
        {
            component.destroyed = true;
            if (component is MonoBehaviour script)
            {
                Refresh(script);
                if (script.awoken)
                {
                    Call(script, "OnDestroy", null);
                }
                invocations.RemoveAll(i => i.target == (object)script);
                coroutines.RemoveAll(c => c.owner == script);
            }
        }

        // One frame: Start for new scripts, the fixed step and physics (not while time is stopped),
        // Update, due Invokes and coroutines, then end-of-frame destruction and scene loading.
        internal static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour script in Scripts().Where(s => s.onEnabled && !s.started))
            {
                if (script.onEnabled && !script.destroyed && !script.started)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            }
            // The fixed step runs exactly once per frame while time moves; Unity runs as many
            // fixed steps as the elapsed time needs, which can be none or several.
            if (Time.timeScale > 0)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(SceneObjects().Where(go => go.activeInHierarchy), Time.fixedDeltaTime);
            }
            // deltaTime is always 0.02 seconds scaled, unlike Unity, where it follows the real
            // frame time.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Each("Update");

            foreach (Invocation invocation in invocations.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                if (invocations.Remove(invocation) && !invocation.target.destroyed)
                {
                    Call(invocation.target, invocation.method, null);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.waiting())
                {
                    Step(coroutine);
                }
            }

            foreach (KeyValuePair<Object, float> destruction in destructions.Where(d => d.Value <= Time.time).ToList())
            {
                destructions.Remove(destruction);
                DestroyNow(destruction.Key);
            }
            SceneManagement.SceneManager.EndOfFrame();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.onEnabled && script.started && !script.destroyed)
                {
                    Call(script, message, null);
                }
            }
        }

        // Ends the current scene and runs the builder of the next; its objects wake once it has returned.
        internal static void LoadScene(Action builder)
        {
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null))
            {
                DestroyNow(go);
            }
            Reset();
            building++;
            builder();
            building--;
            WakeAll();
        }

        // Clones a GameObject with its children and components; references inside the clone point at
        // the clone's own objects. Scripts keep their public fields, engine parts all their state.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            building--;
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The cloned root keeps the source's name; Unity appends (Clone) to the name of an
            // instantiated root.
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabled = behaviour.enabled;
            }
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    // Fields of game scripts are copied only when public, so private fields marked
                    // SerializeField keep their defaults, where Unity would copy them; public
                    // fields of types Unity does not serialize, such as delegates, are copied
                    // here.
                    if (engineType ? CopiesWhole(field.FieldType) : field.IsPublic && !(value is IDictionary))
                    {
                        field.SetValue(to, Map(value, map));
                    }
                }
            }
        }

        static bool CopiesWhole(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(ICollection).IsAssignableFrom(type);

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        arrayCopy.SetValue(Map(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IDictionary dictionary:
                    IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        dictionaryCopy[entry.Key] = entry.Value;
                    }
                    return dictionaryCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(Map(item, map));
                    }
                    return listCopy;
                default:
                    return value;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static int? pendingScene;
        static AsyncOperation pendingOperation;

        // The scene is ended at the end of the frame and the builder of that build index runs.
        public static void LoadScene(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
            pendingOperation = null;
        }

        // Loads over two frames: progress reaches 0.9, then the scene switches and the operation is done.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void Reset()
        {
            pendingScene = null;
            pendingOperation = null;
        }

        internal static void EndOfFrame()
        {
            AsyncOperation operation = pendingOperation;
            if (operation != null && operation.progress < 0.9f)
            {
                operation.progress = 0.9f;
            }
            else if (pendingScene.HasValue)
            {
                int scene = pendingScene.Value;
                Reset();
                StandIn.Host.LoadScene(scene);
                if (operation != null)
                {
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }
    }
}
