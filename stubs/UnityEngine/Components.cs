// Stand-in for the engine: camera, canvas, renderers and body. They draw and simulate nothing;
// they keep what the scripts tell them, for the host program to read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The scene's main camera, set by the host program.</summary>
        public static Camera main { get; set; }

        /// <summary>The viewport, in fractions of the screen.</summary>
        public Rect rect;
    }

    public class Canvas : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { particleCount += count; }
    }

    public class LineRenderer : Component
    {
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, _positions, System.Math.Min(positions.Length, _positions.Length));
        }

        public Vector3 GetPosition(int index) { return _positions[index]; }
    }

    public enum ForceMode
    {
        Acceleration,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Changes the velocity at once: by the vector itself, or by it times the fixed time step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Acceleration)
                force = Time.fixedDeltaTime * force;
            velocity = velocity + force;
        }
    }
}
