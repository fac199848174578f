// Stands in for the Unity engine: IMGUI, answering from the Player's typed `gui text` command.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static bool Button(Rect position, string text) { return Engine.TakeGuiPress(text); }
        public static void Label(Rect position, string text) { Engine.guiSeen.Add(text); }
        public static void Box(Rect position, string text) { Engine.guiSeen.Add(text); }
        public static string TextField(Rect position, string text) { return Engine.TakeGuiText(text); }
        public static bool Toggle(Rect position, bool value, string text) { return Engine.TakeGuiPress(text) ? !value : value; }
        /// <summary>
        /// Both sliders hand back value unchanged in this stub, where Unity returns the value the
        /// user drags the slider to.
        /// </summary>
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
    }
}
