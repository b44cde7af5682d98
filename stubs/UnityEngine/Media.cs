// Stand-in for the game engine's rendering, sound and animation (not the engine): nothing is
// drawn or animated, and a played sound writes one line to standard output.
using System;
using System.Globalization;

namespace UnityEngine {

    public class Sprite : Object {
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} (volume {1:0.##})", clip.name, volume * AudioListener.volume));
        }
    }

    public static class AudioListener {
        public static float volume = 1f;
    }

    public class Animator : Component {
        public void SetTrigger(string name) {
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text;
    }
}
