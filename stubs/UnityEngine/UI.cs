// Stand-in for Unity's engine: UnityEngine.UI components (Graphic, Text, Image, Button, Toggle, Dropdown, Canvas).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements: colour and material.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        private Material _material;

        /// <summary>The material used when none is set.</summary>
        public static Material defaultGraphicMaterial { get; } = new Material { name = "Default UI Material" };

        public Color color { get; set; } = Color.white;

        /// <summary>The set material, or the default one when none (null) is set.</summary>
        public Material material
        {
            get => _material != null ? _material : defaultGraphicMaterial;
            set => _material = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>A text label.</summary>
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>An image; fillAmount is kept in [0, 1].</summary>
    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    /// <summary>Base of controls the user can press; ignored when not interactable.</summary>
    public class Selectable : MonoBehaviour
    {
        private Image _image;

        public bool interactable { get; set; } = true;

        /// <summary>The target image: the one set, else the Image on the same object.</summary>
        public Image image
        {
            get => _image != null ? _image : GetComponent<Image>();
            set => _image = value;
        }

        /// <summary>True when active, enabled and interactable, as the EventSystem requires.</summary>
        internal bool CanPress => gameObject.activeInHierarchy && enabled && interactable;
    }

    /// <summary>A push button raising onClick.</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>An on/off switch raising onValueChanged when isOn changes.</summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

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
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private int _value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>The options (the scene gives them).</summary>
        public List<OptionData> options { get; set; } = new List<OptionData>();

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
