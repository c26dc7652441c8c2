// Stand-in for Unity's immediate-mode GUI used by the debug overlays: nothing is drawn; the
// labels shown this frame are kept, and a host or test presses a button by its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.white;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        /// <summary>Texts shown by Label in the last OnGUI calls.</summary>
        public static List<string> Labels { get; } = new List<string>();
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) => Labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
    }

    public static class GUILayout
    {
        /// <summary>The text of the button that the next Button call with that text reports as pressed.</summary>
        public static string Press { get; set; }
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Labels.Add(text);
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (Press != text) return false;
            Press = null;
            return true;
        }
    }
}
