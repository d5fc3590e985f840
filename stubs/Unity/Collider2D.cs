// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D shape; Physics2D raises trigger messages from the world positions.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal Vector2 Center
        {
            get
            {
                var s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        // Half extents of the world box around the shape.
        internal abstract Vector2 Extents { get; }
    }
}
