// Stand-in for the Unity engine: Camera (orthographic projection between world, viewport and screen).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float aspectSet = -1f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public float aspect { get => aspectSet > 0 ? aspectSet : Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; set => aspectSet = value; }
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.en && c.go.tagName == "MainCamera");

        /// <summary>
        /// Every camera is projected orthographically here, whatever orthographic says; Unity uses
        /// a perspective projection when it is false.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = orthographicSize, hw = hh * aspect;
            return hh == 0 ? new Vector3(0.5f, 0.5f, l.z) : new Vector3((l.x / hw + 1f) * 0.5f, (l.y / hh + 1f) * 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), transform.rotation * Vector3.forward);
    }
}
