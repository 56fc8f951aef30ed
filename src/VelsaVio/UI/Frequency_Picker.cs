/*
 * A popup that sets an integer frequency on a component: Show moves it to the input point and
 * stores the target, SetFrequency calls ActionSequence.Instance.ReadAction and then writes the
 * value, and Update hides it when input ends outside its rectangle.
 */
namespace VelsaVio.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class Frequency_Picker : MonoBehaviour
    {
        public static Frequency_Picker Instance { get; private set; }

        private ComponentBase _component;

        private void Awake()
        {
            Instance = this;
            // Instance is assigned before hiding, so Show can still reach the inactive popup.
            Hide();
        }

        public void Show(ComponentBase prop)
        {
            transform.position = Camera.main.WorldToScreenPoint(InputController.InputPosition);
            gameObject.SetActive(true);
            _component = prop;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // Input that ends inside the panel keeps it open.
            if (InputController.Input_End() && !RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition))
            {
                gameObject.SetActive(false);
            }
        }

        public void SetFrequency(int frequency)
        {
            // Before the first Show, nothing is written.
            if (_component != null)
            {
                ActionSequence.Instance.ReadAction();
                _component.ReservedField = frequency;
            }
        }
    }
}
