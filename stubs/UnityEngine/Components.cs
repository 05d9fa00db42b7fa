// Stand-in for Unity's engine: Camera, Animator, Collider2D/BoxCollider2D (no physics is simulated), SpriteRenderer.
namespace UnityEngine
{
    /// <summary>An orthographic camera looking along +z, 5 units high each way from its centre.</summary>
    public sealed class Camera : Behaviour
    {
        private const float OrthographicSize = 5f;

        public Color backgroundColor { get; set; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Components)
                {
                    if (c is Camera cam && cam.isActiveAndEnabled && cam._gameObject.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Screen pixels (origin bottom-left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            float halfWidth = OrthographicSize * ((float)Screen.width / Screen.height);
            return new Vector3(
                origin.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                origin.y + (position.y / Screen.height * 2f - 1f) * OrthographicSize,
                origin.z + position.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal float _normalizedTime;

        /// <summary>Time in the state over its length (1 s): 1 means played once.</summary>
        public float normalizedTime => _normalizedTime;
    }

    /// <summary>
    /// Plays nothing until SetTrigger starts a state; the state's normalizedTime then rises with
    /// game time (states are 1 s long). Disabling resets it.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private const float StateLength = 1f;
        private string _state;
        private float _stateTime;

        public void SetTrigger(string name)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            _state = name;
            _stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { _normalizedTime = _state == null ? 0f : _stateTime / StateLength };
        }

        private void Update()
        {
            if (_state != null)
            {
                _stateTime += Time.deltaTime;
            }
        }

        private void OnDisable()
        {
            _state = null;
            _stateTime = 0f;
        }
    }

    /// <summary>A 2D collider; contacts are delivered by EngineHost.Contact.</summary>
    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    /// <summary>Draws a sprite (nothing is drawn; the colour is kept).</summary>
    public sealed class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }
}
