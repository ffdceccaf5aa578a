// Заглушка движка Unity (не сам Unity): объекты, кадры по 0.02 с, сообщения и корутины
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;
        public Transform transform = new Transform();
        readonly GameObject parent;
        readonly List<GameObject> children = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            parent?.children.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.loaded)
                return;
            Engine.Log(name + (value ? " shown" : " hidden"));
            if (was != activeInHierarchy)
                Turn(value);
        }

        /// <summary>
        /// Hiding sends no OnDisable and leaves the behaviour's coroutines queued in this stub.
        /// Unity calls OnDisable and stops those coroutines when the object is deactivated.
        /// </summary>
        void Turn(bool on)//Awake и OnEnable при показе, сброс аниматоров при скрытии
        {
            foreach (var component in components)
            {
                if (component is Animator animator && !on)
                    animator.Clear();
                if (component is MonoBehaviour behaviour && on)
                    behaviour.Enable();
            }
            foreach (var child in children)
                if (child.activeSelf)
                    child.Turn(on);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        internal void Send(string message) => GetType()
            .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Engine.Routine { routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.Routines.RemoveAll(r => r.routine == routine);

        public void StopCoroutine(Coroutine routine) => Engine.Routines.Remove(routine as Engine.Routine);
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Every frame is exactly 0.02 s here, unlike Unity, where Time.time follows real frame
        /// durations.
        /// </summary>
        public static float time => frameCount * 0.02f;
    }

    public static class Engine//то, что делает сам движок: загрузка сцены и кадры
    {
        internal class Routine : Coroutine
        {
            public IEnumerator routine;
            public double until;
            public int frame;
        }

        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static bool loaded;
        static double now => Time.frameCount * 0.02;

        public static void New()
        {
            Behaviours.Clear();
            Routines.Clear();
            loaded = false;
            Time.frameCount = 0;
        }

        public static void Load()//все поля заданы: Awake и OnEnable активным
        {
            loaded = true;
            foreach (var behaviour in Behaviours.ToArray())
                if (behaviour.gameObject.activeInHierarchy && !behaviour.awake)
                    behaviour.Enable();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // FixedUpdate is sent exactly once before Update each frame here; Unity may run it
            // zero or several times per frame.
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var behaviour in Behaviours.ToArray())
                    if (behaviour.gameObject.activeInHierarchy)
                        behaviour.Send(message);
            foreach (var r in Routines.ToArray())
                if (r.frame < Time.frameCount && r.until <= now + 1e-6 && Routines.Remove(r))
                    Step(r);
        }

        internal static void Step(Routine r)
        {
            if (!r.routine.MoveNext())
                return;
            r.until = now + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
            r.frame = Time.frameCount;
            Routines.Add(r);
        }

        internal static void Log(string text) => Console.WriteLine($"{Time.time:0.00} {text}");
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This stub only raises quitting. Unity's Quit also closes the player, and it is ignored
        /// in the editor.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
