// Small builders the host's scenes use to make objects as a scene file would hold them: UI nodes with
// a RectTransform, texts, images, buttons, toggles and sliders whose events are bound as the
// inspector binds them (persistent listeners), dialogs with their backdrop, sprites and prefabs.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    static class Ui
    {
        /// <summary>A UI object (with a RectTransform) under the parent.</summary>
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>A plain scene object (Transform) under the parent.</summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();
        public static T AddObj<T>(string name, Transform parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
        public static RectTransform Rect(string name, Transform parent, bool active = true) => (RectTransform)Node(name, parent, active).transform;

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            var t = Add<TextMeshProUGUI>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>World-space text, with the renderer a TextMeshPro object carries.</summary>
        public static TextMeshPro Text3D(string name, Transform parent, string text = "")
        {
            var go = Obj(name, parent);
            go.AddComponent<MeshRenderer>();
            var t = go.AddComponent<TextMeshPro>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, string sprite = null)
        {
            var i = Add<Image>(name, parent);
            if (sprite != null) i.sprite = Sprite.Blank(sprite);
            return i;
        }

        public static SpriteRenderer Sprite2D(string name, Transform parent, string sprite = null, bool active = true)
        {
            var r = AddObj<SpriteRenderer>(name, parent, active);
            if (sprite != null) r.sprite = Sprite.Blank(sprite);
            return r;
        }

        public static CanvasGroup Group(string name, Transform parent, bool active = true) => Add<CanvasGroup>(name, parent, active);

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var b = Add<Button>(name, parent);
            b.gameObject.AddComponent<Image>();
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            return b;
        }

        public static Toggle Toggle(string name, Transform parent, bool isOn = false, UnityAction<bool> onChange = null)
        {
            var t = Add<Toggle>(name, parent);
            t.SetIsOnWithoutNotify(isOn);
            if (onChange != null) t.onValueChanged.AddPersistentListener(onChange);
            return t;
        }

        public static Slider Slider(string name, Transform parent, UnityAction<float> onChange = null)
        {
            var s = Add<Slider>(name, parent);
            if (onChange != null) s.onValueChanged.AddPersistentListener(onChange);
            return s;
        }

        public static TMP_InputField Input(string name, Transform parent)
        {
            var f = Add<TMP_InputField>(name, parent);
            f.textComponent = Text("Text", f.transform);
            return f;
        }

        /// <summary>
        /// A dialog as the game's prefabs hold one: an inactive root with a Dialog and the given
        /// component, and an inactive black backdrop before it.
        /// </summary>
        public static T Dialog<T>(string name, Transform parent) where T : Component
        {
            var black = Group(name + "Black", parent, false);
            black.gameObject.AddComponent<Image>();
            return Dialog<T>(Node(name, parent, false), black);
        }

        /// <summary>Makes go (a prefab's root) an inactive dialog with the given component; its backdrop is a child unless given.</summary>
        public static T Dialog<T>(GameObject go, CanvasGroup black = null) where T : Component
        {
            go.SetActive(false);
            var d = go.AddComponent<global::Dialog>();
            d.BlackCanvasGroup = black ?? Group("Black", go.transform, false);
            return typeof(T) == typeof(global::Dialog) ? (T)(object)d : go.AddComponent<T>();
        }

        /// <summary>A prefab under Resources at that path: an asset whose Instantiate gives live copies.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build, bool ui = true)
        {
            var p = Engine.NewPrefab(System.IO.Path.GetFileName(path));
            if (ui) Engine.UseRectTransform(p);
            build(p);
            Engine.RegisterResource(path, p);
            return p;
        }
    }
}
