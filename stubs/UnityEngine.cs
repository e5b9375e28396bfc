// Stand-in for the Unity engine (UnityEngine), which is not on these machines and which no registry
// serves: a plain engine with only the members that the scripts in src/ call, and those that the
// host in example/ needs to build levels and run frames. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the scene's objects, and one frame at a time.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static readonly List<GameObject> destroying = new List<GameObject>();

        internal static int frame;

        internal static double time;

        /// <summary>Empties the scene and sets the clock back, as at the engine's start.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroying.Clear();
            frame = 0;
            time = 0;
            Physics.touching.Clear();
            Input.Hold();
            Application.Reset();
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds with the given keys held: Awake on new scripts, trigger
        /// events, Update, coroutines, LateUpdate, OnGUI, then destruction and a pending level load.
        /// </summary>
        public static void Frame(float deltaTime, params string[] heldKeys)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.Hold(heldKeys);
            GUI.drawn.Clear();
            foreach (var script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            Physics.Step();
            Broadcast("Update");
            foreach (var routine in coroutines.ToList())
            {
                if (frame > routine.frame && time >= routine.resumeAt - 1e-6)
                {
                    coroutines.Remove(routine);
                    Resume(routine);
                }
            }
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            foreach (var gameObject in destroying)
            {
                Remove(gameObject);
            }
            destroying.Clear();
            Application.LoadPending();
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        internal static void Resume(Coroutine routine)
        {
            if (routine.routine.MoveNext())
            {
                var wait = routine.routine.Current as WaitForSeconds;
                routine.frame = frame;
                routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
                coroutines.Add(routine);
            }
        }

        /// <summary>
        /// Calls the method of that name, public or not, that takes these arguments; one that returns
        /// IEnumerator runs as a coroutine. False where the script has no such method.
        /// </summary>
        internal static bool Call(MonoBehaviour script, string name, params object[] args)
        {
            var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                return false;
            }
            if (method.Invoke(script, args) is IEnumerator routine)
            {
                script.StartCoroutine(routine);
            }
            return true;
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Broadcast(string name)
        {
            foreach (var script in Scripts().Where(s => !s.destroyed))
            {
                Call(script, name);
            }
        }
    }

    internal sealed class Coroutine
    {
        internal MonoBehaviour owner;

        internal IEnumerator routine;

        internal int frame;

        internal double resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A destroyed object compares equal to null, as the engine's objects do.</summary>
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object lhs, Object rhs)
        {
            bool lhsNull = lhs is null || lhs.destroyed;
            bool rhsNull = rhs is null || rhs.destroyed;
            return lhsNull || rhsNull ? lhsNull && rhsNull : ReferenceEquals(lhs, rhs);
        }

        public static bool operator !=(Object lhs, Object rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((Component) target).gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;

        public string tag = "Untagged";

        public readonly Transform transform;

        internal readonly List<Component> components = new List<Component>();

        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            Send(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value);
        }

        /// <summary>A message that nobody takes is reported.</summary>
        void Send(string methodName, params object[] args)
        {
            if (!Deliver(methodName, args))
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Calls the method on every script of the object; false where none has it.</summary>
        internal bool Deliver(string methodName, params object[] args)
        {
            bool taken = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                taken |= Engine.Call(script, methodName, args);
            }
            return taken;
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public Collider collider => gameObject.GetComponent<Collider>();

        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;

        /// <summary>Runs the routine to its first yield at once; frames run the rest.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Coroutine { owner = this, routine = routine });
        }

        public void StartCoroutine_Auto(IEnumerator routine)
        {
            StartCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Position only, and a turn about y; a child stands at its parent's position plus its own.</summary>
    public class Transform : Component
    {
        Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var stays = position;
                parentTransform = value;
                position = stays;
            }
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            double angle = eulerAngles.y * Math.PI / 180;
            return new Vector3((float) (direction.x * Math.Cos(angle) + direction.z * Math.Sin(angle)), direction.y,
                (float) (direction.z * Math.Cos(angle) - direction.x * Math.Sin(angle)));
        }
    }

    public static class Application
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        static int? pending;

        public static int loadedLevel { get; private set; }

        /// <summary>Set by Quit, for the host to stop.</summary>
        public static bool isQuitting { get; private set; }

        /// <summary>The host's builder for a level: it creates that level's objects.</summary>
        public static void RegisterLevel(int index, Action build)
        {
            builders[index] = build;
        }

        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            pending = index;
        }

        public static void Quit()
        {
            isQuitting = true;
        }

        internal static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                Engine.objects.Where(o => !o.kept).ToList().ForEach(Engine.Remove);
                loadedLevel = index;
                builders[index]();
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            pending = null;
            loadedLevel = 0;
            isQuitting = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>The renderer is not rebuilt: this draws nothing.</summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    /// <summary>The type only: the player has a field of it.</summary>
    public class CharacterController : Component
    {
    }
}
