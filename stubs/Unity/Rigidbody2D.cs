// Stand-in for UnityEngine.Rigidbody2D (Unity engine): moves its transform by velocity each frame; gravity only where gravityScale is set (default 0 here, as the game's bodies are driven by velocity).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;

        internal void Simulate(float dt)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
        }
    }
}
