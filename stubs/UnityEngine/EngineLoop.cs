// Stand-in only (not a Unity API): the scene, the frame loop, messages by reflection, coroutines and timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float DeltaTime = 0.02f;

        class Timer
        {
            public double due;
            public Object owner;
            public Action action;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frame;

        internal static double Now { get { return frame * (double)(decimal)DeltaTime; } }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                foreach (Component c in Live())
                    if (c.on && !c.destroyed && !c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
                SendAll("Update");
                RunCoroutines(false);
                foreach (Timer t in timers.ToArray())
                    if (t.due <= Now + 1e-6 && timers.Remove(t))
                        Run(t.action);
                SendAll("LateUpdate");
                RunCoroutines(true);
                coroutines.RemoveAll(c => c.done);
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && ReferenceEquals(g.transform.parent, null))
                    Object.Destroy(g);
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            timers.Clear();
            frame = 0;
            Resources.ResetStandIn();
            PlayerPrefs.ResetStandIn();
            SystemInfo.ResetStandIn();
            Screen.ResetStandIn();
        }

        static List<Component> Live()
        {
            return objects.ToArray().SelectMany(g => g.components).ToList();
        }

        static void SendAll(string message)
        {
            foreach (Component c in Live())
                if (c.on && !c.destroyed && c.started)
                    Send(c, message);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name, parameters), out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = m;
            }
            return m;
        }

        internal static object Call(Component c, string name, object value = null, bool withValue = false)
        {
            MethodInfo m = withValue ? Find(c.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
                    args = new[] { value };
            }
            if (args == null && (m = Find(c.GetType(), name, 0)) == null)
                return null;
            try
            {
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void Send(Component c, string name, object value = null, bool withValue = false)
        {
            IEnumerator routine = Call(c, name, value, withValue) as IEnumerator;
            if (routine != null && c is MonoBehaviour)
                StartCoroutine((MonoBehaviour)c, routine, null);
        }

        internal static void After(float delay, Object owner, Action action)
        {
            timers.Add(new Timer { due = Now + delay, owner = owner, action = action });
        }

        internal static void Forget(Component c)
        {
            StopCoroutines(c, x => true);
            timers.RemoveAll(t => ReferenceEquals(t.owner, c));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset || owner.killed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Tick(false, true);
            return c;
        }

        internal static void StopCoroutines(Component owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner) && match(c))
                    c.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                c.Tick(endOfFrame);
        }
    }
}
