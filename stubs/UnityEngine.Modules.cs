// Stand-in for Unity's UI, event, video and analytics modules (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Video, UnityEngine.Analytics): only what the game calls.
// Nothing is drawn, no video is decoded and no analytics service is reached.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Prepared prepareSeconds after Prepare, at once unless a test slows the stream; its picture is
    /// a blank texture.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public float prepareSeconds;
        public bool isPlaying;
        private float preparedAt = float.MaxValue;
        private readonly Texture frame = new Texture { name = "blank video frame" };

        public bool isPrepared => Time.time >= preparedAt;
        public Texture texture => isPrepared ? frame : null;

        public void Prepare()
        {
            preparedAt = Time.time + prepareSeconds;
        }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("VideoPlayer: playing");
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Logs the event instead of sending it.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics: " + customEventName);
    }
}
