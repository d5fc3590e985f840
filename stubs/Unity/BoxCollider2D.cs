// Stand-in for UnityEngine.BoxCollider2D (Unity engine): an axis-aligned box of size x lossyScale.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }
    }
}
