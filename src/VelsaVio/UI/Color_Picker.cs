/*
 * Pointer-placed panel that writes a chosen Color into the bound component's ReservedField,
 * closing when input ends outside its rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelsaVio.UI {
    public class Color_Picker : MonoBehaviour {
        public static Color_Picker Instance { private set; get; }

        private ComponentBase _component;

        /// <summary>
        /// Registers the singleton before hiding, so Instance stays reachable while the panel
        /// starts inactive.
        /// </summary>
        void Awake() {
            Instance = this;
            Hide();
        }

        public void Show(ComponentBase prop) {
            transform.position = Camera.main.WorldToScreenPoint(InputController.InputPosition);
            gameObject.SetActive(true);

            _component = prop;
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        void Update() {
            if (InputController.Input_End() && !RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition)) {
                gameObject.SetActive(false);
            }
        }

        public void SetColor(Color color) {
            // With no component bound, the colour is ignored; otherwise ReadAction runs before the
            // field changes.
            if (_component != null) {
                ActionSequence.Instance.ReadAction();
                _component.ReservedField = color;
            }
        }
    }
}
