// Stand-in for UnityEngine's Camera (the Unity engine is not available here): a plain pinhole projection, renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public RenderTexture targetTexture;

        // The first enabled, active camera tagged "MainCamera"; else the first enabled, active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy) continue;
                    if (camera.gameObject.CompareTag("MainCamera")) return camera;
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        private float PixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private float PixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Screen pixels from the bottom left; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float depth = local.z;
            float divisor = System.Math.Abs(depth) < 1e-6f ? 1e-6f : depth;
            float halfHeight = PixelHeight * 0.5f;
            float focal = halfHeight / (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0);
            return new Vector3(
                PixelWidth * 0.5f + local.x / divisor * focal,
                halfHeight + local.y / divisor * focal,
                depth);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z);
        }

        // Nothing is drawn.
        public void Render()
        {
        }
    }
}
