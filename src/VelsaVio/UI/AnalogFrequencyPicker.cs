/*
 * Pointer-placed panel that edits a component's ReservedField as a whole-number frequency. Show
 * binds the component and loads the slider, SetFrequency writes the value back and updates the
 * label, and Update closes the panel when input ends outside it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.UI
{
    public class AnalogFrequencyPicker : MonoBehaviour
    {
        public static AnalogFrequencyPicker Instance { private set; get; }
        public Slider FrequencySlider;
        public Text Frequency;

        private ComponentBase _component;

        void Awake()
        {
            Instance = this;
            Hide();
        }
        
        public void Show(ComponentBase prop)
        {
            transform.position = Camera.main.WorldToScreenPoint(InputController.InputPosition);
            gameObject.SetActive(true);

            _component = prop;
            FrequencySlider.value = (int)_component.ReservedField;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // Closes the panel when input ends with the mouse outside its rectangle; Update only
            // runs while the panel is active.
            if (InputController.Input_End() && !RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform,
                    Input.mousePosition))
            {
                gameObject.SetActive(false);
            }
        }

        public void SetFrequency() {
            Frequency.text = ((int)FrequencySlider.value) + "Hz";

            // With nothing bound, only the label changes.
            if (_component != null) {
                _component.ReservedField = (int)FrequencySlider.value;
            }
        }
    }
}
