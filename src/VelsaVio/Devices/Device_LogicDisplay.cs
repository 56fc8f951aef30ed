using UnityEngine;

namespace VelsaVio.Devices
{
    /// <summary>
    /// One probe channel: keeps the last samples of State (one every n physics steps) and draws
    /// them as a trace centred on this object, oldest on the left.
    /// </summary>
    public class Device_LogicDisplay : MonoBehaviour
    {
        public Color CurrentColor = new Color(1f, 1f, 1f, 1f);
        public bool State;

        private Vector2 _bounds;
        private bool[] _samples;
        private int _head;
        private int _every = 1;
        private int _step;

        /// <summary>
        /// Needs no Awake first: the owner may call it from its own Awake.
        /// </summary>
        public void Init(Vector2 bounds, int samples, int n)
        {
            _bounds = bounds;
            _samples = new bool[Mathf.Max(samples, 2)];
            _every = Mathf.Max(n, 1);
        }

        void Awake()
        {
            Camera.onPostRender += Render;
        }

        void OnDestroy()
        {
            Camera.onPostRender -= Render;
        }

        void FixedUpdate()
        {
            if (_samples == null || ++_step < _every)
                return;
            _step = 0;
            _samples[_head] = State;
            _head = (_head + 1) % _samples.Length;
        }

        private void Render(Camera camera)
        {
            if (_samples == null || !gameObject.activeInHierarchy)
                return;

            MaterialManager.SetTexture(TextureType.Normal);
            MaterialManager.SetScale(Vector2.one);
            MaterialManager.SetColor(CurrentColor);
            MaterialManager.Material.SetPass(0);

            Vector2 origin = (Vector2)transform.position - _bounds / 2f;
            float dx = _bounds.x / (_samples.Length - 1);
            Vector2 last = origin;

            GL.Begin(GL.LINES);
            for (int i = 0; i < _samples.Length; i++)
            {
                // A HIGH sample sits on the top edge, any other on the bottom edge.
                Vector2 p = origin + new Vector2(i * dx, _samples[(_head + i) % _samples.Length] ? _bounds.y : 0f);
                if (i > 0)
                {
                    Vector2 corner = new Vector2(p.x, last.y);
                    GL.Vertex(last);
                    GL.Vertex(corner);
                    GL.Vertex(corner);
                    GL.Vertex(p);
                }
                last = p;
            }
            GL.End();
        }
    }
}
