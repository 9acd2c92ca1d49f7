// Stand-in for the Unity engine: scripts with their lifecycle (Awake, Start, Update), coroutines
// and the frame loop that the host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield at once, then resumes it each frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, frame = EngineLoop.frameCount };
            coroutines.Add(coroutine);
            EngineLoop.Resume(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
        }

        internal override void OnCopied()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float until;

        public WaitForSecondsRealtime(float seconds)
        {
            until = Time.realtimeSinceStartup + seconds;
        }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frameCount;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs frames of a fixed step for that many seconds of unscaled time.
        /// </summary>
        public static void Run(float seconds, float step = 1f / 30)
        {
            for (float t = 0; t < seconds - 0.0001f; t += step)
            {
                Frame(step);
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, Update, coroutines, then the destroys of the frame.
        /// </summary>
        static void Frame(float deltaTime)
        {
            frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;

            // Components have no enabled flag here, so every started script on an active object
            // gets Update, unlike Unity.
            foreach (MonoBehaviour behaviour in Active())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            foreach (MonoBehaviour behaviour in Active())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (MonoBehaviour behaviour in Active())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (coroutine.frame != frameCount && behaviour.coroutines.Contains(coroutine))
                    {
                        Resume(behaviour, coroutine);
                    }
                }
            }

            foreach (Object obj in toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
        }

        /// <summary>
        /// Destroys the whole scene at once.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            toDestroy.Clear();
        }

        static MonoBehaviour[] Active()
        {
            return Object.FindObjectsOfType<MonoBehaviour>();
        }

        internal static void Resume(MonoBehaviour behaviour, Coroutine coroutine)
        {
            try
            {
                // Only WaitForSecondsRealtime makes a routine wait; anything else yielded, a
                // nested IEnumerator or Coroutine included, resumes it the next frame without
                // running or awaiting that routine, unlike Unity.
                if (coroutine.routine.Current is WaitForSecondsRealtime wait && Time.realtimeSinceStartup < wait.until)
                {
                    return;
                }
                if (!coroutine.routine.MoveNext())
                {
                    behaviour.coroutines.Remove(coroutine);
                }
            }
            catch (Exception e)
            {
                behaviour.coroutines.Remove(coroutine);
                Debug.LogException(e);
            }
        }

        internal static void Awaken(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }

            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void StopCoroutines(GameObject gameObject)
        {
            var found = new List<Object>();
            gameObject.Collect(typeof(MonoBehaviour), true, found);
            foreach (MonoBehaviour behaviour in found)
            {
                behaviour.coroutines.Clear();
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }

            if (obj is GameObject gameObject)
            {
                gameObject.transform.Detach();
                gameObject.MarkDestroyed();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Only Awake, Start and Update are called here; unlike Unity, OnEnable, OnDisable,
        /// LateUpdate, OnDestroy and other messages never run.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }

            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
