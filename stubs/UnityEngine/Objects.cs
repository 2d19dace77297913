// Stand-in for the Unity engine: objects, components, transforms and coroutines. Positions and
// rotations are world values; rotations hand on to System.Numerics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame; from now on the object gets no Update and
        /// its coroutines stop.</summary>
        public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;

        /// <summary>Clones the object and its components field by field, then wakes the clone.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var component in original.components.Skip(1))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var component in clone.components.ToArray())
                Host.Call(component, "Awake");
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>Awake runs at once, or once the whole scene is built while one loads.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Host.loading) Host.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private too, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                Host.Call(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The components of this object and of every object below it, at any depth.</summary>
        public T[] GetComponentsInChildren<T>() =>
            Host.Objects.Where(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(Numerics.Quaternion.Identity);
        public Transform parent;

        public Vector3 forward
        {
            get => Numerics.Vector3.Transform(Numerics.Vector3.UnitZ, rotation.value);
            set => rotation = new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(
                MathF.Atan2(value.x, value.z), -MathF.Asin(value.normalized.y), 0));
        }
        public Vector3 right => Numerics.Vector3.Transform(Numerics.Vector3.UnitX, rotation.value);

        public bool IsChildOf(Transform ancestor) => this == ancestor || (parent != null && parent.IsChildOf(ancestor));

        public void LookAt(Transform target) => forward = target.position - position;

        /// <summary>Turns by the angle in degrees about the axis, in the object's own space.</summary>
        public void Rotate(Vector3 axis, float angle) => rotation = new Quaternion(
            rotation.value * Numerics.Quaternion.CreateFromAxisAngle(axis.normalized, angle * MathF.PI / 180));

        public Vector3 InverseTransformPoint(Vector3 point) =>
            Numerics.Vector3.Transform(point - position, Numerics.Quaternion.Inverse(rotation.value));
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the host steps it on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
        internal bool done;

        /// <summary>Runs to the next yield; WaitForSeconds counts frame time, anything else waits a frame.</summary>
        internal void Next()
        {
            done = !routine.MoveNext();
            wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0;
        }
    }

    public record WaitForSeconds(float seconds);

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }
}
