// Stand-in for the Unity engine: Camera (orthographic), Animator, AudioSource and AudioClip.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>The first active, enabled Camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Host.Alive(typeof(Camera))) if (((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic, centred on the camera's position, over the whole screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (orthographicSize * aspect) * Screen.width / 2f + Screen.width / 2f,
                (p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * orthographicSize * aspect,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Keeps the state last played; it animates nothing.</summary>
    public class Animator : Behaviour
    {
        string current = "";

        public void Play(string stateName) { current = stateName; }
        public void Play(string stateName, int layer) { current = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { current = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(current); }

    }

    public class AudioClip : Object
    {
        /// <summary>Not Unity API: a named placeholder clip (for hosts and tests).</summary>
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Keeps the playing state; it makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}
