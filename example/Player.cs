// The host's input and screen: runs frames of 1/60 s and carries out one typed command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player {
    public const float Step = 1f / 60;

    /// <summary>
    /// click TARGET, hold TARGET SECONDS, space, wait SECONDS, look. A target is the name of an
    /// active object or a world point "X Y".
    /// </summary>
    public static void Run(string command) {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault()) {
            case "click":
                Press(words[1..], 1);
                break;
            case "hold":
                Press(words[1..^1], Frames(words[^1]));
                break;
            case "space":
                Input.heldKeys.Add(KeyCode.Space);
                Engine.Frame(Step);
                Input.heldKeys.Remove(KeyCode.Space);
                Engine.Frame(Step);
                break;
            case "wait":
                for (int i = Frames(words[1]); i > 0; i--) {
                    Engine.Frame(Step);
                }
                break;
            case "look":
                Look();
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    static int Frames(string seconds) {
        return (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Step);
    }

    // The button is held for that many frames with the pointer on the target, then released.
    static void Press(string[] target, int frames) {
        if (!Aim(target)) {
            Console.WriteLine("no target: " + string.Join(" ", target));
            return;
        }
        Input.heldButtons.Add("Click");
        for (int i = 0; i < frames; i++) {
            Aim(target);
            Engine.Frame(Step);
        }
        Input.heldButtons.Remove("Click");
        Aim(target);
        Engine.Frame(Step);
    }

    // Puts the pointer on the target's screen point; a moving target is followed.
    static bool Aim(string[] target) {
        Vector3 point;
        if (target.Length == 2 && float.TryParse(target[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(target[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) {
            point = new Vector3(x, y);
        } else {
            GameObject found = GameObject.Find(string.Join(" ", target));
            if (!found) {
                return false;
            }
            point = found.transform.position;
        }
        Camera camera = Camera.main;
        Vector3 origin = camera ? camera.transform.position : Vector3.zero;
        Input.mousePosition = new Vector3(point.x - origin.x, point.y - origin.y);
        return true;
    }

    // One line per active object with a sprite or a text, in scene order.
    static void Look() {
        foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>()) {
            Vector3 p = component.transform.position;
            string where = string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", p.x, p.y);
            if (component is SpriteRenderer renderer) {
                Color c = renderer.color;
                string colour = c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : string.Format(CultureInfo.InvariantCulture, " colour ({0:F2}, {1:F2}, {2:F2}, {3:F2})", c.r, c.g, c.b, c.a);
                Console.WriteLine(component.gameObject.name + " [" + renderer.sprite?.name + "] " + where + colour);
            } else if (component is Text text) {
                Console.WriteLine(component.gameObject.name + " " + where + " \"" + text.text + "\"");
            }
        }
    }
}
