// Stands in for the Unity player's input: the typed commands (show, click, type, gui, wait, quit)
// that reach the game through NGUI's click and input entries and the IMGUI buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Player
{
    static class Commands
    {
        // Runs one typed line; false ends the session. wait is the simulated time the command asks for.
        public static bool Run(string line, out float wait)
        {
            wait = 0f;
            string rest;
            string verb = NextWord(line, out rest);
            switch (verb)
            {
                case "quit":
                    return false;
                case "show":
                    Show(rest);
                    break;
                case "click":
                {
                    GameObject go = Resolve(NextWord(rest, out rest));
                    if (go == null) break;
                    // Unlike NGUI's own UICamera, which sends a click to whatever a raycast finds
                    // under the pointer, the object here is picked by its path and handed straight
                    // to this stub's UICamera.Click. An object that others cover on screen can
                    // therefore still be clicked, as long as it is active and one of its colliders
                    // is on.
                    Console.WriteLine(UICamera.Click(go) ? "clicked " + PathOf(go) : "cannot click " + PathOf(go) + " (its collider is off)");
                    break;
                }
                case "type":
                {
                    string path = NextWord(rest, out rest);
                    if (path == "gui")
                    {
                        // The IMGUI text field that the screen draws (the debug panel's GM field).
                        Console.WriteLine(Engine.TypeGui(rest) ? "typed into the IMGUI text field" : "no IMGUI text field drawn");
                        break;
                    }
                    GameObject go = Resolve(path);
                    if (go == null) break;
                    UISlider[] sliders = go.GetComponents<UISlider>();
                    float at;
                    if (sliders.Length > 0 && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out at))
                    {
                        // A slider is dragged to the typed value (0 to 1).
                        sliders[0].value = at;
                        Console.WriteLine("slid " + PathOf(go) + " to " + sliders[0].value.ToString(CultureInfo.InvariantCulture));
                        break;
                    }
                    if (go.GetComponent<UIInput>() == null) { Console.WriteLine("no input at " + PathOf(go)); break; }
                    UIInput.Type(go, rest);
                    Console.WriteLine("typed into " + PathOf(go));
                    break;
                }
                case "gui":
                    if (rest.Length == 0) { Console.WriteLine("gui: which button? " + string.Join(" | ", Engine.GuiTexts)); break; }
                    if (!Engine.GuiButtonDrawn(rest)) { Console.WriteLine("no IMGUI button " + rest + " drawn"); break; }
                    Engine.PressGui(rest);
                    Console.WriteLine("pressed " + rest);
                    break;
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out wait) || wait < 0f)
                    {
                        wait = 0f;
                        Console.WriteLine("wait: not a number of seconds: " + rest);
                        break;
                    }
                    Console.WriteLine("waited " + rest + " s");
                    break;
                default:
                    Console.WriteLine("unknown command: " + verb + " (show [path], click path, type path text (or a slider's value), gui text, wait seconds, quit)");
                    break;
            }
            return true;
        }

        // A word, or a "quoted phrase" for names with spaces; rest is what follows it.
        static string NextWord(string text, out string rest)
        {
            text = text.TrimStart();
            int end;
            string word;
            if (text.StartsWith("\""))
            {
                end = text.IndexOf('"', 1);
                if (end < 0) end = text.Length;
                word = text.Substring(1, Math.Max(0, end - 1));
                end = Math.Min(text.Length, end + 1);
            }
            else
            {
                end = text.IndexOf(' ');
                if (end < 0) end = text.Length;
                word = text.Substring(0, end);
            }
            rest = text.Substring(end).Trim();
            return word;
        }

        // A path from a root ("UI_Root/Camera/..."), or from the first active object of that name;
        // a step "name#n" takes the n-th active child of that name.
        // Only existing active objects: looking up never creates one.
        static GameObject Resolve(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (GameObject root in Engine.Roots)
                if (root.name == parts[0] && root.activeInHierarchy && (found = Descend(root.transform, parts)) != null) break;
            if (found == null)
                foreach (GameObject root in Engine.Roots)
                    if (root.activeInHierarchy && (found = Search(root.transform, parts)) != null) break;
            if (found == null) Console.WriteLine("no active object at " + path);
            return found;
        }

        static GameObject Descend(Transform t, string[] parts)
        {
            for (int i = 1; i < parts.Length && t != null; i++)
            {
                // "name#n": the n-th active child of that name (list items share one name).
                string name = parts[i];
                int hash = name.LastIndexOf('#'), n = 1;
                if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
                else n = 1;
                Transform next = null;
                foreach (Transform child in t)
                    if (child.name == name && child.gameObject.activeInHierarchy && --n == 0) { next = child; break; }
                t = next;
            }
            return t != null ? t.gameObject : null;
        }

        static GameObject Search(Transform t, string[] parts)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(t);
            while (queue.Count > 0)
            {
                Transform c = queue.Dequeue();
                if (!c.gameObject.activeInHierarchy) continue;
                if (c.name == parts[0])
                {
                    GameObject go = Descend(c, parts);
                    if (go != null) return go;
                }
                foreach (Transform child in c) queue.Enqueue(child);
            }
            return null;
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        static void Show(string path)
        {
            if (path.Length > 0)
            {
                GameObject go = Resolve(NextWord(path, out path));
                if (go != null) Print(go.transform, 0);
                return;
            }
            foreach (GameObject root in Engine.Roots)
                if (root.activeInHierarchy) Print(root.transform, 0);
        }

        // One line an active object: its name, each label's text and each sprite's name.
        static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (UILabel label in t.GetComponents<UILabel>())
                sb.Append(" [label: ").Append(label.text.Replace("\n", "\\n")).Append(']');
            foreach (UISprite sprite in t.GetComponents<UISprite>())
                sb.Append(" [sprite: ").Append(sprite.spriteName).Append(']');
            foreach (UISlider slider in t.GetComponents<UISlider>())
                sb.Append(" [slider: ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
            Console.WriteLine(sb.ToString());
            foreach (Transform child in t) Print(child, depth + 1);
        }
    }
}
