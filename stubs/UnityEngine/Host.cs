// Stand-in for the Unity engine. This class is the host's part, which Unity has no API for: it
// registers scene builders by name, loads a scene, sets the next frame's input, steps one frame
// and lists the live objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string active, pending;
        internal static bool loading;

        /// <summary>The live objects of the active scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Drops the active scene's objects, builds the named scene, then wakes it, as
        /// Unity does after it sets the inspector fields.</summary>
        public static void Load(string scene)
        {
            objects.Clear();
            coroutines.Clear();
            active = scene;
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (var component in objects.ToArray().SelectMany(o => o.components.ToArray()))
                Call(component, "Awake");
        }

        /// <summary>A prefab: an object kept out of the scene, only to be cloned.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Sets a field as the inspector does, private ones too.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, Members).SetValue(target, value);

        /// <summary>The next frame's input: keys released and buttons pressed in it, and the axes
        /// held from then on.</summary>
        public static void SetInput(IEnumerable<KeyCode> released, IEnumerable<string> pressed, float horizontal, float vertical)
        {
            keys.UnionWith(released);
            buttons.UnionWith(pressed);
            axes["Horizontal"] = horizontal;
            axes["Vertical"] = vertical;
        }

        /// <summary>One frame: Start where due (objects made in Start too), the host's physics
        /// contacts, Update, coroutines; then destroys and a scene load take effect.</summary>
        public static void Step(float deltaTime, Action physics = null)
        {
            Time.deltaTime = deltaTime;
            for (MonoBehaviour due; (due = Behaviours().FirstOrDefault(b => !b.started)) != null;)
            {
                due.started = true;
                Call(due, "Start");
            }
            var behaviours = Behaviours().ToArray();
            physics?.Invoke();
            foreach (var behaviour in behaviours.Where(b => !b.gameObject.destroyed))
                Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToArray().Where(c => !c.done && !c.owner.gameObject.destroyed))
                if ((coroutine.wait -= deltaTime) <= 0) coroutine.Next();
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
            keys.Clear();
            buttons.Clear();
            if (pending != null)
            {
                var scene = pending;
                pending = null;
                Load(scene);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components).OfType<MonoBehaviour>();

        internal static void Call(Component component, string method, params object[] args) =>
            component.GetType().GetMethod(method, Members)?.Invoke(component, args);
    }
}
