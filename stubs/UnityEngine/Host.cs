// The host's part of the engine stand-in, in place of Unity's player and a touch screen: it runs
// frames in simulated time, taps and drags objects by their path, presses keys and prints a text
// view of the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Exceptions the engine caught and logged, as Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        public static void Frame() { Scene.Step(); }

        /// <summary>Runs the frames of that many seconds (at least one frame).</summary>
        public static void Advance(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / Time.Step));
            for (int i = 0; i < frames && !QuitRequested; i++) Scene.Step();
        }

        /// <summary>The back button: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Down = key;
            Scene.Step();
        }

        /// <summary>Taps the object at that path, as NGUI's camera does: only an active object with
        /// an enabled collider takes it, and gets OnPress(true), OnPress(false) and OnClick.
        /// Returns null, or why nothing was tapped.</summary>
        public static string Tap(string path)
        {
            GameObject go;
            var error = Touch(path, out go);
            if (error != null) return error;
            Scene.Send(go, "OnPress", true);
            Scene.Send(go, "OnPress", false);
            Scene.Send(go, "OnClick", null);
            Scene.Step();
            return null;
        }

        /// <summary>Drags the object at that path by a delta in pixels (OnDrag).</summary>
        public static string Drag(string path, float dx, float dy)
        {
            GameObject go;
            var error = Touch(path, out go);
            if (error != null) return error;
            Scene.Send(go, "OnPress", true);
            Scene.Send(go, "OnDrag", new Vector2(dx, dy));
            Scene.Send(go, "OnPress", false);
            Scene.Step();
            return null;
        }

        static string Touch(string path, out GameObject target)
        {
            target = null;
            var found = Find(path);
            if (found.Count > 1) found = found.Where(TakesTaps).ToList();
            if (found.Count == 0) return "nothing on the screen at " + path;
            if (found.Count > 1) return path + " is ambiguous: " + string.Join(", ", found.Select(PathOf));
            target = found[0];
            if (!TakesTaps(target)) return PathOf(target) + " takes no taps";
            var p = target.transform.position;
            UICamera.lastEventPosition = new Vector2(Screen.width / 2f + p.x, Screen.height / 2f + p.y);
            if (UICamera.currentCamera == null) UICamera.currentCamera = new GameObject("UI Camera").AddComponent<Camera>();
            return null;
        }

        /// <summary>Active objects whose path is the given one or ends with it.</summary>
        public static List<GameObject> Find(string path)
        {
            path = path.Trim('/');
            return Scene.AllObjects().Where(go => go.activeInHierarchy)
                .Where(go => { var p = PathOf(go); return p == path || p.EndsWith("/" + path); }).ToList();
        }

        static bool TakesTaps(GameObject go)
        {
            var c = go.GetComponent<Collider>();
            return c != null && c.enabled;
        }

        /// <summary>Names from the root; a name that several siblings share gets #n (1-based).</summary>
        public static string PathOf(GameObject go)
        {
            var name = go.name;
            var parent = go.transform.parent;
            var siblings = parent == null ? Scene.Roots.Select(r => r.transform).ToList() : parent.Children;
            var same = siblings.Where(s => s.gameObject.name == go.name).ToList();
            if (same.Count > 1) name += "#" + (same.IndexOf(go.transform) + 1);
            return parent == null ? name : PathOf(parent.gameObject) + "/" + name;
        }

        /// <summary>What the screen shows: each active object with a text, a sprite or a collider,
        /// in hierarchy order with siblings as the eye reads them (top to bottom, then left to right),
        /// as its path, its text in quotes, its sprite and [tap] where it takes taps.</summary>
        public static string View()
        {
            var sb = new StringBuilder();
            foreach (var go in Scene.Roots.ToArray().SelectMany(ReadingOrder))
            {
                if (!go.activeInHierarchy) continue;
                var label = go.GetComponent<UILabel>();
                var sprite = go.GetComponent<UISprite>();
                var line = new List<string>();
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) line.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
                if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) line.Add("<" + sprite.spriteName + ">");
                if (TakesTaps(go)) line.Add("[tap]");
                if (line.Count > 0) sb.AppendLine(PathOf(go) + "  " + string.Join(" ", line));
            }
            return sb.ToString();
        }

        static IEnumerable<GameObject> ReadingOrder(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.Children.ToArray().OrderByDescending(c => Math.Round(c.localPosition.y)).ThenBy(c => Math.Round(c.localPosition.x)))
                foreach (var below in ReadingOrder(child.gameObject)) yield return below;
        }

        /// <summary>Ends the run as Unity's player does: OnApplicationQuit, PlayerPrefs saved.</summary>
        public static void Shutdown()
        {
            Scene.Quit();
            PlayerPrefs.Save();
        }

        /// <summary>Empties the scene and starts the clock again, for a fresh start in the same
        /// process; PlayerPrefs is read again from its file.</summary>
        public static void Reset()
        {
            Scene.Clear();
            Social.SignOut();
            Localization.Reset();
            LeanTween.Clear();
            Time.Frames = 0;
            Input.Down = KeyCode.None;
            PlayerPrefs.Reload();
            Exceptions.Clear();
            QuitRequested = false;
        }
    }
}
