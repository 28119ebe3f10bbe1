// Stand-in for UnityEngine's ParticleSystem (the Unity engine is not available here): holds its settings and play state, emits nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        private Vector3 boxThickness = Vector3.zero;

        public bool isPlaying => playing;

        // As in Unity, the modules are views of this system: setting a value on a copy sets it here.
        public EmissionModule emission => new EmissionModule(this);

        public ShapeModule shape => new ShapeModule(this);

        public void Play() => playing = true;

        public void Stop() => playing = false;

        public void Pause() => playing = false;

        public void Clear()
        {
        }

        // Fast-forwards the system by t seconds (as a prewarm would) and leaves it paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            playing = false;
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get => system.rateOverTime;
                set => system.rateOverTime = value;
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Vector3 boxThickness
            {
                get => system.boxThickness;
                set => system.boxThickness = value;
            }
        }
    }
}
