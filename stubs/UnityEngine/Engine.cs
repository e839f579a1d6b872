// Stand-in for Unity's player loop: the host (example/, tests) registers scenes, marks prefabs and
// steps frames; each frame sends the engine messages, runs coroutines and moves nav agents.
// Written from what src/ expects of the engine; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool building;
        internal static int frame;
        static int order;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>What engine messages and coroutines threw; as in Unity, the frame goes on.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static int NextOrder() => ++order;

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e);
        }

        /// <summary>Keeps a GameObject and its children out of the scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Steps one frame of dt real seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.scaledClock += Time.deltaTime;
            Time.realtime += dt;
            // As in Unity, new behaviours start before the frame's physics.
            foreach (Behaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                if (!b.Live) continue;
                b.started = true;
                b.Send("Start");
            }
            Physics.Triggers(ref touching);
            Send("Update");
            foreach (Coroutine c in coroutines.ToList()) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (NavMeshAgent a in SceneComponents().OfType<NavMeshAgent>().Where(a => a.enabled).ToList()) a.Move();
            Send("LateUpdate");
            foreach (Camera cam in SceneComponents().OfType<Camera>().Where(c => c.enabled).ToList())
            {
                foreach (Behaviour b in cam.gameObject.components.OfType<Behaviour>().ToList()) if (b.Live) b.Send("OnPreRender");
                foreach (Behaviour b in cam.gameObject.components.OfType<Behaviour>().ToList()) if (b.Live) b.Send("OnPostRender");
            }
            DestroyPending();
            SceneManagement.SceneManager.EndOfFrame();
        }

        /// <summary>Steps frames of dt seconds until the given real time has passed.</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        /// <summary>Sends a message to every live behaviour, as Unity sends OnApplicationPause.</summary>
        public static void Send(string message, params object[] args)
        {
            foreach (Behaviour b in Behaviours().ToList())
                if (b.Live && b.started) b.Send(message, args);
        }

        static IEnumerable<Behaviour> Behaviours() => SceneComponents().OfType<Behaviour>();

        internal static IEnumerable<Component> SceneComponents() =>
            objects.Where(o => o.Live).SelectMany(o => o.components).Where(c => !c.destroyed).OrderBy(c => c.order);

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void StopCoroutines(Behaviour b, string name = null)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b && (name == null || c.name == name)))
                c.done = true;
        }

        static void DestroyPending()
        {
            List<Object> list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in list) DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.parent = null;
                foreach (Transform t in go.transform.Subtree().ToList())
                {
                    objects.Remove(t.gameObject);
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) Kill(c);
                }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Kill(c);
            }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            foreach (Coroutine r in coroutines.Where(r => r.owner == (object)c)) r.done = true;
        }

        /// <summary>Destroys every scene object not kept by DontDestroyOnLoad, then builds a scene.</summary>
        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
            pendingDestroy.Clear();
            int first = order;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (Behaviour b in Behaviours().Where(b => b.order > first).ToList())
                if (b.gameObject.Live && !b.destroyed) b.Wake();
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.transform.parent = parent;
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.selfActive = true;
            foreach (Transform t in copy.transform.Subtree())
            {
                t.gameObject.inScene = true;
                objects.Add(t.gameObject);
            }
            if (!building)
                foreach (Behaviour b in copy.transform.Subtree().Where(t => t.gameObject.activeInHierarchy)
                             .SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToList())
                    b.Wake();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, selfActive = source.selfActive };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
                map[c] = go.Add((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(engineType || f.IsPublic)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) == 0) return value;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime;
        public static float timeScale = 1;
        internal static double scaledClock, realtime;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        Func<bool> wait = () => true;
        int since;

        internal void Step()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.Live) { done = true; return; }
            if (Engine.frame > since && wait()) Resume();
        }

        internal void Resume()
        {
            bool more;
            try { more = !done && routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); more = false; }
            if (!more) { done = true; return; }
            since = Engine.frame;
            switch (routine.Current)
            {
                case WaitForSeconds w: { double end = Time.scaledClock + w.seconds; wait = () => Time.scaledClock >= end - 1e-6; break; }
                case WaitForSecondsRealtime w: { double end = Time.realtime + w.seconds; wait = () => Time.realtime >= end - 1e-6; break; }
                case AsyncOperation op: wait = () => op.isDone; break;
                case Coroutine c: wait = () => c.done; break;
                default: wait = () => true; break;
            }
        }
    }
}
