// Stand-in for Unity's UnityEngine.Camera (orthographic, filling the whole screen) and Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the vertical size of the view, in world units.</summary>
        public float orthographicSize = 5f;

        /// <summary>Viewport (0,0 bottom-left .. 1,1 top-right; z = distance ahead of the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x * 2f - 1f) * orthographicSize * Screen.width / Screen.height,
                (position.y * 2f - 1f) * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Screen pixels (z = distance ahead of the camera) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public static class Screen
    {
        /// <summary>Portrait phone screen.</summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }
}
