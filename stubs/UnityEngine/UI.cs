// Stand-in for Unity's engine: UnityEngine.UI components (Graphic, Text, Image, Button, Toggle, Dropdown, Canvas).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements: colour and material.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        /// <summary>The material used when none is set.</summary>
        private static readonly Material _default = new Material { name = "Default UI Material" };
        private Material _material;

        public Color color { get; set; } = Color.white;

        /// <summary>The set material, or the default one when none (null) is set.</summary>
        public Material material
        {
            get => _material != null ? _material : _default;
            set => _material = value;
        }
    }

    /// <summary>A text label.</summary>
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>An image; fillAmount is kept in [0, 1].</summary>
    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp(value, 0f, 1f);
        }
    }

    /// <summary>Base of controls the user can press; ignored when not interactable.</summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>The target image: the Image on the same object.</summary>
        public Image image => GetComponent<Image>();

        /// <summary>True when active, enabled and interactable, as the EventSystem requires.</summary>
        internal bool CanPress => gameObject.activeInHierarchy && enabled && interactable;
    }

    /// <summary>A push button raising onClick.</summary>
    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>An on/off switch raising onValueChanged when isOn changes.</summary>
    public class Toggle : Selectable
    {
        private bool _isOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>A choice among options raising onValueChanged when value changes.</summary>
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; }
        }

        private int _value;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>The options (the scene gives them).</summary>
        public List<OptionData> options { get; } = new List<OptionData>();

        /// <summary>Index of the chosen option; ignored with no options, clamped to them otherwise.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (value == _value || options.Count == 0)
                {
                    return;
                }
                _value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(_value);
            }
        }
    }

    /// <summary>Scales a canvas from its reference resolution.</summary>
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}

namespace UnityEngine
{
    /// <summary>The area UI elements are drawn in.</summary>
    public class Canvas : Behaviour
    {
    }
}
