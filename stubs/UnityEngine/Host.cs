// The host's entries into the engine stand-in: what the engine itself would do around the game's
// scripts. Run frames, make a prefab asset, deliver a physics contact, set input, and clear the
// player. Not part of the engine's API; scenes and prefabs are built by the host with these.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds of game time in one frame at a time scale of 1.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Builds what a scene holds, given its name, when the scene loads: after the objects
        /// of the previous scene are destroyed and before sceneLoaded is raised.</summary>
        public static Action<string> BuildScene { get; set; }

        /// <summary>Whether Debug.Log lines are echoed to the console.</summary>
        public static bool EchoLog { get; set; } = true;

        /// <summary>Exceptions thrown by scripts and caught by the player loop, as the engine logs them.</summary>
        public static IReadOnlyList<Exception> Exceptions => Runtime.Exceptions;

        public static void RunFrames(int count = 1)
        {
            for (var i = 0; i < count; i++)
            {
                Runtime.RunFrame();
            }
        }

        /// <summary>Runs frames until the given number of seconds of frame time has passed.</summary>
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        /// <summary>Turns an object built by the host into a prefab asset: active, outside the scene,
        /// never run, and kept across scene loads. Instantiate makes scene objects of it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            Runtime.MakeAsset(go);
            return go;
        }

        public static void Trigger(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter2D");
        public static void TriggerStay(GameObject a, GameObject b) => Contact(a, b, "OnTriggerStay2D");
        public static void TriggerExit(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit2D");

        /// <summary>Delivers a collision to both objects, each told of the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Runtime.RunStarts();
            if (CanTouch(a, b))
            {
                Runtime.SendMessage(a, "OnCollisionEnter2D", new Collision2D(b));
                Runtime.SendMessage(b, "OnCollisionEnter2D", new Collision2D(a));
            }
        }

        /// <summary>A contact is delivered only between live objects with enabled colliders, as physics
        /// would, and after the objects' scripts have started.</summary>
        private static void Contact(GameObject a, GameObject b, string message)
        {
            Runtime.RunStarts();
            if (CanTouch(a, b))
            {
                Runtime.SendMessage(a, message, b.GetComponent<Collider2D>());
                Runtime.SendMessage(b, message, a.GetComponent<Collider2D>());
            }
        }

        private static bool CanTouch(GameObject a, GameObject b) =>
            new[] { a, b }.All(go => go != null && go.activeInHierarchy && Runtime.IsInScene(go) &&
                                     go.GetComponents<Collider2D>().Any(c => c.enabled));

        public static void PressKey(string key) => Input.PressKey(key);
        public static void PressKey(KeyCode key) => Input.PressKey(key.ToString());
        public static void Type(string text) => Input.Type(text);
        public static void PressButton(string button) => Input.SetButton(button, true);
        public static void ReleaseButton(string button) => Input.SetButton(button, false);
        public static void SetAxis(string axis, float value) => Input.SetAxis(axis, value);
        public static void SetMouse(bool held, Vector3 screenPosition) => Input.SetMouse(held, screenPosition);
        public static void SetAcceleration(Vector3 acceleration) => Input.SetAcceleration(acceleration);

        /// <summary>Unloads everything, as a quitting player would, and starts again from frame 0
        /// with PlayerPrefs read afresh from disk.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            BuildScene = null;
            Input.Clear();
            PlayerPrefs.Forget();
            SceneManagement.SceneManager.Clear();
        }
    }
}
