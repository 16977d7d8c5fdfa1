// Stand-in for the Unity engine: renderers (Renderer, MeshRenderer, LineRenderer); they hold values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A renderer's material is created on first read and reused afterwards; LineRenderer only
    /// stores its positions, widths and colours in fields.
    /// </summary>
    public class Renderer : Behaviour
    {
        Material mat;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        internal readonly List<Vector3> positions = new List<Vector3>();
        internal float startWidth = 1f, endWidth = 1f;
        internal Color startColor = new Color(1, 1, 1, 1), endColor = new Color(1, 1, 1, 1);
        public bool useWorldSpace { get; set; } = true;
        public void SetVertexCount(int count) { while (positions.Count < count) positions.Add(Vector3.zero); if (positions.Count > count) positions.RemoveRange(count, positions.Count - count); }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Count) positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
}
