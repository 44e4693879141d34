// Plain stand-in for the Unity player: it loads a scene, runs the lifecycle calls and steps game time in frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;

        class Routine
        {
            public object owner;
            public string name;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public bool done;
        }

        static List<GameObject> sceneObjects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static bool loading;
        static double time;

        internal static double Time
        {
            get { return time; }
        }

        public static void LoadScene(Action buildScene)
        {
            foreach (MonoBehaviour behaviour in SceneBehaviours())
            {
                Call(behaviour, "OnDisable");
                Call(behaviour, "OnDestroy");
            }
            sceneObjects.Clear();
            routines.Clear();
            loading = true;
            buildScene();
            loading = false;
            List<MonoBehaviour> behaviours = SceneBehaviours();
            // Every behaviour gets Awake, OnEnable and Start here even on an inactive GameObject,
            // unlike Unity, which calls none of them while the object is inactive.
            foreach (string message in new[] { "Awake", "OnEnable", "Start" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    Call(behaviour, message);
                }
            }
        }

        public static void KeepAsPrefab(GameObject prefab)
        {
            foreach (Component component in prefab.GetComponentsInTree())
            {
                sceneObjects.Remove(component.gameObject);
            }
        }

        public static void Step(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / frameTime); frame++)
            {
                StepFrame();
            }
        }

        public static void StepFrame()
        {
            time += frameTime;
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && IsReady(routine))
                {
                    Advance(routine);
                }
            }
            routines.RemoveAll(routine => routine.done);
        }

        public static bool IsRunningCoroutine(object owner)
        {
            return routines.Exists(routine => routine.owner == owner && !routine.done);
        }

        internal static void Register(GameObject gameObject)
        {
            sceneObjects.Add(gameObject);
        }

        internal static void Awaken(List<Component> components)
        {
            if (loading)
            {
                return;
            }
            // Objects made after loading get Awake and OnEnable, again even when inactive, but
            // never Start, unlike Unity, which calls Start before an enabled script's first
            // Update.
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                foreach (Component component in components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Call(behaviour, message);
                    }
                }
            }
        }

        internal static GameObject FindWithTag(string tag)
        {
            return sceneObjects.Find(gameObject => gameObject.tag == tag && gameObject.activeSelf);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal static void StartRoutine(object owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        internal static void StopRoutines(object owner, string name)
        {
            foreach (Routine routine in routines)
            {
                if (routine.owner == owner && routine.name == name)
                {
                    routine.done = true;
                }
            }
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            routine.wait = routine.body.Current;
            if (routine.wait is WaitForSeconds)
            {
                routine.resumeAt = time + ((WaitForSeconds)routine.wait).seconds;
            }
            // WaitForSecondsRealtime counts on the same stepped clock as WaitForSeconds, unlike
            // Unity, which measures it in unscaled real time.
            if (routine.wait is WaitForSecondsRealtime)
            {
                routine.resumeAt = time + ((WaitForSecondsRealtime)routine.wait).seconds;
            }
        }

        static bool IsReady(Routine routine)
        {
            if (routine.wait is WaitUntil)
            {
                return ((WaitUntil)routine.wait).predicate();
            }
            return time >= routine.resumeAt - 0.0001;
        }

        static List<MonoBehaviour> SceneBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in sceneObjects)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours;
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method != null)
            {
                method.Invoke(behaviour, null);
            }
        }
    }
}
