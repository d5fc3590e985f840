// Stand-in for UnityEngine.LineRenderer (Unity engine): holds its points.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (points.Count <= index) points.Add(Vector3.zero);
            points[index] = position;
        }
    }
}
