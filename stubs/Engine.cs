// Stand-in for the Unity engine (not Unity's code): the frame loop that runs the scripts, prefabs,
// scenes, time, input, coroutines and output. The host (example/) registers scenes and calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int changes;
        static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resume)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The objects of the loaded scene, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>False once Application.Quit was called.</summary>
        public static bool Running { get; internal set; } = true;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Physics2D.Reset();
            Input.Reset();
            SceneManager.pending = null;
            Time.frame = 0;
            Running = true;
            changes++;
        }

        /// <summary>One frame of fixed length Time.deltaTime.</summary>
        public static void Step()
        {
            Time.frame++;
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour script in Scripts(objects[i]).Where(s => !s.started))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            // Unity may run FixedUpdate several times or not at all in a frame; here it runs
            // exactly once, before the physics step.
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            foreach (var entry in routines.ToList().Where(e => Time.time >= e.resume && routines.Contains(e)))
            {
                routines.Remove(entry);
                if (Live(entry.owner.gameObject))
                {
                    Resume(entry.owner, entry.routine);
                }
            }
            Broadcast("LateUpdate");
            foreach (var entry in doomed.Where(e => e.time <= Time.time).ToList())
            {
                doomed.Remove(entry);
                Remove(entry.target);
            }
            SceneManager.Apply();
            Input.EndFrame();
        }

        internal static bool Live(GameObject obj)
            => obj && obj.active && (obj.transform.parent == null || Live(obj.transform.parent.gameObject));

        static IEnumerable<MonoBehaviour> Scripts(GameObject obj)
            => obj.components.Exists(c => c is MonoBehaviour) && Live(obj) ? obj.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList() : Enumerable.Empty<MonoBehaviour>();

        static void Broadcast(string message)
        {
            foreach (GameObject obj in objects.ToList())
            {
                Message(obj, message);
            }
        }

        internal static void Message(GameObject obj, string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts(obj).Where(s => s.started))
            {
                Call(script, message, args);
            }
        }

        /// <summary>Calls the script's method of that name, private ones too; an error is logged and the loop goes on.</summary>
        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine);

        internal static void StopCoroutine(IEnumerator routine) => routines.RemoveAll(e => e.routine == routine);

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A yield of anything but WaitForSeconds resumes at the current time, so a
                // coroutine started in Update runs on again within this same frame, where Unity
                // waits for the next frame.
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        internal static void Destroy(Object target, float t) => doomed.Add((target, Time.time + t));

        /// <summary>Removes an object with its children, or a component from its object.</summary>
        internal static void Remove(Object target)
        {
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                changes++;
                return;
            }
            GameObject obj = (GameObject)target;
            foreach (Transform child in obj.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            obj.transform.parent?.children.Remove(obj.transform);
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
            changes++;
        }

        internal static void Clear()
        {
            foreach (GameObject obj in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
            {
                Remove(obj);
            }
        }

        /// <summary>Copies the whole object; references into the copied hierarchy point at the copies.</summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, copies);
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name, where Unity adds (Clone) to it.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                {
                    script.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public static class Time
    {
        internal static int frame;

        /// <summary>
        /// Unity measures each frame's deltaTime; here every frame lasts 0.02 s and time is the
        /// frame count times that.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)(frame * 0.02);
    }

    public enum KeyCode
    {
        Space
    }

    /// <summary>The host sets the axes and presses buttons ("Jump", "Fire1") for the next frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonName) => pressed.Add(buttonName);

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        /// <summary>
        /// Unity reads the real key; here only Space is known, and it reports the same press as the
        /// Jump button.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && pressed.Contains("Jump");

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * (float)(random.Next(0x1000001) / (double)0x1000000);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Running = false;
    }

    public static class Resources
    {
        /// <summary>An asset named path when a file of that name lies in the Resources folder beside the program, else null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Unity loads assets built from Resources folders; this stub reads nothing and returns
            // a new blank asset with only its name set.
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder, path + ".*").Any() ? new T { name = path } : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The host adds each scene as code that builds its objects.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        public static void Add(string sceneName, Action build) => scenes[sceneName] = build;

        public static void LoadScene(string sceneName)
        {
            if (scenes.ContainsKey(sceneName))
            {
                pending = sceneName;
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
            }
        }

        internal static void Apply()
        {
            if (pending != null)
            {
                string sceneName = pending;
                Action build = scenes[sceneName];
                pending = null;
                Engine.Clear();
                build();
                Debug.Log("Scene " + sceneName + " loaded");
            }
        }
    }
}
