// Stand-in for Unity's Camera (UnityEngine): settings held; world/screen/viewport conversions by a plain perspective or orthographic projection.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Always zero here; Unity gives the camera's velocity from its movement between frames.
        /// </summary>
        public Vector3 velocity { get { return Vector3.zero; } }

        float aspectValue = -1f;
        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
            set { aspectValue = value; }
        }

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * TargetWidth, r.y * TargetHeight, r.width * TargetWidth, r.height * TargetHeight); }
            set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        // ---- which camera is main ----
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineHost.SceneObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }


        // ---- projection ----
        void HalfExtents(float z, out float halfW, out float halfH)
        {
            if (orthographic) halfH = orthographicSize;
            else halfH = (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0) * z;
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW, halfH;
            HalfExtents(v.z, out halfW, out halfH);
            if (halfW == 0f || halfH == 0f) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(0.5f + v.x / (2f * halfW), 0.5f + v.y / (2f * halfH), v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfW, halfH;
            HalfExtents(position.z, out halfW, out halfH);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, (far - near).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
