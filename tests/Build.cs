using UI.GunFactory;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// Builds what a scene or a prefab holds. Objects are made inactive under a root, so their
    /// components wake together when the root is activated, as in a loading scene.
    /// </summary>
    internal static class Build
    {
        public static GameObject Root(string name, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            return go;
        }

        public static GameObject Child(GameObject parent, string name, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

        public static T Named<T>(string name) where T : Object, new() => new T { name = name };

        public static ConfirmBox ConfirmBox(GameObject parent)
        {
            var box = Add<ConfirmBox>(parent, "ConfirmBox");
            box.PromptLabel = Add<Text>(box.gameObject, "Prompt");
            box.YesButton = Add<Button>(box.gameObject, "Yes").gameObject;
            box.NoButton = Add<Button>(box.gameObject, "No").gameObject;
            box.CloseButton = Add<Button>(box.gameObject, "Close").gameObject;
            box.gameObject.SetActive(false);
            return box;
        }
    }
}
