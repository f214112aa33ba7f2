/*
 * Stand-in for the Unity engine: the host's side, which the scripts never call. It loads a scene,
 * runs frames, delivers the player's input and quits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> Kept = new HashSet<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();

        /// <summary>
        /// While true, objects are being built and wired, and no message is sent.
        /// </summary>
        internal static bool Building;

        /// <summary>
        /// The PlayerPrefs file, per user and outside the repository, as Unity keeps it.
        /// </summary>
        public static string PlayerPrefsPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "detective-game", "PlayerPrefs.json");

        /// <summary>
        /// Every object is built and wired first; then each active object gets Awake and OnEnable,
        /// before any Start. Objects kept by DontDestroyOnLoad stay.
        /// </summary>
        public static void LoadScene(Action buildScene)
        {
            foreach (GameObject root in Roots.Where(root => !Kept.Contains(root)).ToList())
                root.DestroyNow();
            Building = true;
            try
            {
                buildScene();
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject root in Roots.ToList())
                root.Refresh();
        }

        /// <summary>
        /// Start for what became active since the last frame, Update for all, then the pending
        /// destroys.
        /// </summary>
        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = AllGameObjects()
                .SelectMany(gameObject => gameObject.Components.OfType<MonoBehaviour>())
                .Where(behaviour => behaviour.live)
                .ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.live && !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.live && behaviour.started))
                behaviour.Send("Update");
            Input.keyDown = null;
            foreach (GameObject gameObject in PendingDestroy.OfType<GameObject>().Where(gameObject => !gameObject.destroyed).ToList())
                gameObject.DestroyNow();
            PendingDestroy.Clear();
        }

        /// <summary>
        /// The key is down during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.keyDown = key;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// Delivers an event to the handlers of an active object, as Unity's event system does.
        /// </summary>
        public static void SendEvent<THandler>(GameObject target, Action<THandler> call)
        {
            foreach (THandler handler in target.Components.OfType<THandler>().ToList())
            {
                if (handler is not Behaviour behaviour || behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    call(handler);
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and writes PlayerPrefs, so that starting again
        /// behaves as a new run.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject root in Roots.ToList())
                root.DestroyNow();
            Kept.Clear();
            PendingDestroy.Clear();
            Input.keyDown = null;
            PlayerPrefs.Close();
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return Roots.ToList().SelectMany(root => Descendants(root.transform));
        }

        private static IEnumerable<GameObject> Descendants(Transform transform)
        {
            return new[] { transform.gameObject }.Concat(transform.Children.SelectMany(Descendants));
        }
    }
}
