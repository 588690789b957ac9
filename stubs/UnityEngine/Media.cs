// Stand-in for the Unity engine: renderers, materials, bodies, cameras, textures, GUI and audio.
// Nothing is drawn, simulated or heard: these keep their values, and audio writes a line a play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        internal Material Copy() { return (Material)MemberwiseClone(); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            material = material.Copy();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        // A plain linear mapping: one pixel is one unit, the screen's centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }

        public static Texture2D whiteTexture { get; } = new Texture2D(1, 1);
    }

    public static class GUI
    {
        public static Color color = new Color(1f, 1f, 1f);

        public static void Label(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() { Console.WriteLine("[audio] play " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { if (clip) Console.WriteLine("[audio] stop " + clip.name); }

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[audio] sound " + clip.name); }
    }
}
