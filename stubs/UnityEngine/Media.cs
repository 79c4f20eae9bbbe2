// Stand-in for Unity, which does not run here: drawing, sound and animation have no device, so
// these keep the values they are given and draw or play nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Animator : Behaviour
    {
        internal string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        internal AudioClip lastClip;

        public void PlayOneShot(AudioClip clip) => lastClip = clip;
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }
}
