/*
 * Reads pointer input for the editor. Static helpers report a single touch on Android and iOS, or
 * the left mouse button elsewhere. Each frame, Update turns the pointer into a world position and
 * zooms the orthographic camera by pinch or scroll wheel. It then routes a press either to the
 * EntityBase under the pointer or to camera panning. An entity that got Input_Begin still receives
 * Input_End on release, even if the pointer has left it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelsaVio
{
	public class InputController : MonoBehaviour
	{
		public static bool Input_Begin()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// A second finger makes each touch helper return false, so a pinch never reads as
				// a press or a release.
				if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
					return true;
			}
			else
			{
				return Input.GetMouseButtonDown(0);
			}

			return false;
		}

		public static bool Input_End()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
					return true;
			}
			else
			{
				return Input.GetMouseButtonUp(0);
			}

			return false;
		}

		public static bool Input_Active()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved))
					return true;
			}
			else
			{
				return Input.GetMouseButton(0);
			}

			return false;
		}

		bool _pan = false;
		Vector2 _startPanPos = Vector2.zero;

		public static Vector2 InputPosition { get; private set; }
		private EntityBase _currentEntity = null;

		private EntityBase Raycast(Vector2 position)
		{
			var hit = Physics2D.Raycast(position, Vector2.zero);

			if (hit)
			{
				return hit.transform.GetComponent<EntityBase>();
			}

			return null;
		}

		void Update()
		{
			// This is computed before the UI check, so InputPosition stays current while the
			// pointer is over UI.
			InputPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (EventSystem.current.IsPointerOverGameObject())
				return;

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount == 2)
				{
					if (_pan)
						_pan = false;

					Touch touch1 = Input.GetTouch(0);
					Touch touch2 = Input.GetTouch(1);
					
					Vector2 touch1_PrevPos = touch1.position - touch1.deltaPosition;
					Vector2 touch2_PrevPos = touch2.position - touch2.deltaPosition;

					float prevMagnitude = (touch1_PrevPos - touch2_PrevPos).magnitude;
					float currentMagnitude = (touch1.position - touch2.position).magnitude;
					
					// Spreading the fingers gives a negative difference and zooms in. Going from
					// 200 to 220 pixels apart gives delta -1, which shrinks the size by about
					// 0.33. The bound is tested before the step is added.
					float difference = prevMagnitude - currentMagnitude;

					float delta = difference * 0.05f;

					if ((delta < 0 && Camera.main.orthographicSize > 0.5f) || (delta > 0 && Camera.main.orthographicSize < 2.5f))
					{
						Camera.main.orthographicSize += delta / 3.0f;
						Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
					}
				}
			}else
			{
				float t = Input.GetAxis("Mouse ScrollWheel") * -1;

				if ((t < 0 && Camera.main.orthographicSize > 0.5f) || (t > 0 && Camera.main.orthographicSize < 4))
				{
					Camera.main.orthographicSize += t;
				}
			}

			if (_pan)
			{
				if (Input_End())
					_pan = false;

				// InputPosition is measured with the already moved camera, so shifting by this
				// delta keeps the world point grabbed at the press under the pointer.
				var delta = InputPosition - _startPanPos;
				
				Camera.main.transform.position -= (Vector3)delta;
			}

			if (Input_End() && _currentEntity != null)
			{
				_currentEntity.Input_End();
				_currentEntity = null;
			}

			EntityBase focusedEntity = null;

			var entity = Raycast(InputPosition);

			if (entity)
				focusedEntity = entity.GetComponent<EntityBase>();

			// A press on empty space starts a pan, while a press on an entity starts that entity's
			// interaction instead.
			if (focusedEntity == null)
			{
				if (Input_Begin())
				{
					_startPanPos = InputPosition;
					_pan = true;
				}

				return;
			}

			if (Input_Begin())
			{
				_currentEntity = focusedEntity;
				focusedEntity.Input_Begin();
			}
		}
	}
}
