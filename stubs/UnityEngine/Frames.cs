// Stand-in for the Unity engine: the frame loop, contacts and scene loading that the engine runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene one frame at a time; scenes are code that the start registers by name.
    /// </summary>
    public static class Frames
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;

        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Makes an object that stays out of the scene, to be copied with Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Destroys the scene's objects and builds the scene of that name.
        /// </summary>
        public static void LoadScene(string name)
        {
            objects.ToList().ForEach(Destroy);
            started.Clear();
            touching.Clear();
            sceneName = name;
            scenes[name]();
        }

        /// <summary>
        /// Start on new behaviours, Update on each, then contacts, destroys and a scene load.
        /// </summary>
        public static void Run(float seconds)
        {
            Time.deltaTime = seconds;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf && started.Add(b)))
            {
                Call(behaviour, "Start");
            }

            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf && started.Contains(b)))
            {
                Call(behaviour, "Update");
            }

            Contacts();
            destroyQueue.ForEach(Destroy);
            destroyQueue.Clear();

            if(pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void Destroy(Object obj)
        {
            obj.destroyed = true;

            if(obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Colliders that come to overlap get OnTriggerEnter2D when either is a trigger, else
        /// OnCollisionEnter2D.
        /// </summary>
        static void Contacts()
        {
            List<CircleCollider2D> colliders = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<CircleCollider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i];
                    CircleCollider2D b = colliders[j];
                    Vector3 between = a.transform.position - b.transform.position;

                    if(new Vector3(between.x, between.y, 0).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }

                    now.Add((a, b));

                    if(touching.Contains((a, b)))
                    {
                        continue;
                    }

                    if(a.isTrigger || b.isTrigger)
                    {
                        Call(a.gameObject, "OnTriggerEnter2D", b);
                        Call(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Call(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Call(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }

            touching = now;
        }

        /// <summary>
        /// Calls the method on each behaviour of the object; true when any has it.
        /// </summary>
        internal static bool Call(GameObject target, string method, params object[] args)
        {
            bool found = false;

            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                found |= Call(behaviour, method, args);
            }

            return found;
        }

        /// <summary>
        /// Finds the method by name, private ones too, as the engine does.
        /// </summary>
        static bool Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if(info != null)
                {
                    info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : args, null);
                    return true;
                }
            }

            return false;
        }
    }
}
