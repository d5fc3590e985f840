// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are drawn; holds playing state and the main/emission module values.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float duration = 5f, rateOverTime = 10f;
        MinMaxCurve startLifetime = 5f;
        bool emissionEnabled = true;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) => ForTree(withChildren, p => p.isPlaying = true);
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => ForTree(withChildren, p => p.isPlaying = false);

        void ForTree(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) => this.ps = ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) => this.ps = ps;
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value.constantMax; }
            public MinMaxCurve rate { get => rateOverTime; set => rateOverTime = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) => constantMax = constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}
