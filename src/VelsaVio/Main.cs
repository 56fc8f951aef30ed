/*
 * Central controller of the circuit editor, reached through the static Instance. Each frame it
 * tracks the focused entity, turns a quick double release on empty space into a new pin and, in
 * select mode, selects on press. Static events from pins and wires start coroutines that wait for
 * the pointer release before they finish a connection or a wire split. Creation methods register
 * undo actions with ActionSequence, and a post-render hook draws the dashed line of a connection
 * being dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelsaVio
{
	public class Main : MonoBehaviour
	{
		public GameObject SelectionTools;

		public static Main Instance { get; private set; }

		private Entity_Pin _newPin;
		private float _clickTime = 0f;

		public bool SelectMode { get; private set; }

		void Awake()
		{
			Instance = this;

			// The static event handlers, Camera.onPostRender among them, are removed in OnDestroy.
			Camera.onPostRender += Render;
			Entity_Pin.OnCreateConnection += OnCreateConnection;
			Entity_Wire.DivideEvent += OnWireDivide;
		}

		void OnDestroy()
		{
			Entity_Pin.OnCreateConnection -= OnCreateConnection;
			Entity_Wire.DivideEvent -= OnWireDivide;
			Camera.onPostRender -= Render;
		}

		private EntityBase Raycast()
		{
			var hit = Physics2D.Raycast(InputController.InputPosition, Vector2.zero);

			if (hit)
			{
				return hit.transform.GetComponent<EntityBase>();
			}

			return null;
		}

		public void SwitchMultiselect()
		{
			if (SelectMode)
				EntityBase.DeselectAll();

			SelectMode = !SelectMode;
			SelectionTools.SetActive(SelectMode);
		}

		void Update()
		{
			if (EventSystem.current.IsPointerOverGameObject())
				return;

			if (InputController.Input_End())
			{
				// The 0.2-second window is measured between successive releases, so two quick taps
				// on empty space add a pin at the pointer.
				if (Time.time - _clickTime < 0.2f && EntityBase.Focused == null)
				{
					ActionSequence.Instance.ReadAction();

					CreatePin(InputController.InputPosition);
				}

				_clickTime = Time.time;
			}

			// Focus is refreshed only while no press is held, so the entity under a drag stays
			// focused even after the pointer leaves it.
			if (!InputController.Input_Active())
			{
				EntityBase.Focused = Raycast();
			}

			if (InputController.Input_Begin() && SelectMode && EntityBase.Focused as Entity_FixedPin == null)
			{
				EntityBase.Select(EntityBase.Focused);				
			}
		}
		#region Wire
		//Разделение контактов
		private void OnWireDivide(object sender, WireDivideEventData e)
		{
			// The split wire is replaced by two wires joined by a new node at the pointer. Both
			// are made before the old wire is removed, and the undo record keeps the identifiers
			// of the old wire, both pins and the node.
			var wire = sender as Entity_Wire;
			var wireNode = CreateWireNode(InputController.InputPosition);

			//Старый контакт.
			var wire1 = CreateObject<Entity_Wire>();
			wire1.Initialize(e.Pin1, wireNode);

			//Новый контакт.
			var wire2 = CreateObject<Entity_Wire>();
			wire2.Initialize(wireNode, e.Pin2);

			ActionSequence.Instance.ReadAction();

			ActionSequence.Instance.AddUndo(new Action_DivideWire(wire.Identifier, e.Pin1.Identifier, e.Pin2.Identifier, wireNode.Identifier));
			wire.Remove();

			StartCoroutine(DragWireNode(wireNode));
		}

		public Entity_WireNode CreateWireNode(Vector2 position)
		{
			return CreateObject<Entity_WireNode>(InputController.InputPosition, 1);
		}

		private System.Collections.IEnumerator DragWireNode(Entity_Pin pin)
		{
			pin.Move(true);

			while (!InputController.Input_End())
				yield return null;

			pin.Move(false);
		}

		//Обработка создания соединения.
		private void OnCreateConnection(object sender, System.EventArgs e)
		{
			// _newPin both marks a connection drag in progress and feeds Render's dashed line
			// until NewConnection clears it.
			_newPin = sender as Entity_Pin;

			StartCoroutine(NewConnection());
		}

		public Entity_Wire CreateConnection(Entity_Pin pin1, Entity_Pin pin2)
		{
			if (CheckWire(pin1, pin2))
				return null;

			var wire = CreateObject<Entity_Wire>();
			wire.Initialize(pin1, pin2);

			ActionSequence.Instance.AddUndo(new Action_RemoveWire(wire.Identifier));
			return wire;
		}

		private bool CheckWire(Entity_Pin pin1, Entity_Pin pin2)
		{
			// A matching pin pair counts in either order, so A-B and B-A are the same wire.
			var wires = EntityBase.Objects.FindAll(w => w as Entity_Wire != null);

			foreach (Entity_Wire wire in wires)
			{
				if ((wire.Pin1.Identifier == pin1.Identifier && wire.Pin2.Identifier == pin2.Identifier) ||
					(wire.Pin1.Identifier == pin2.Identifier && wire.Pin2.Identifier == pin1.Identifier))
					return true;
			}

			return false;
		}

		private System.Collections.IEnumerator NewConnection()
		{
			while (!InputController.Input_End())
				yield return null;

			Entity_Pin pin = null;

			if (EntityBase.Focused != null)
				pin = EntityBase.Focused as Entity_Pin;

			//Соединяем только с пином
			if (pin == null || pin == _newPin)
			{
				_newPin = null;
				yield break;
			}

			// Only a wire that is made records its step; a refused or dropped drag leaves none.
			if (!CheckWire(_newPin, pin))
				ActionSequence.Instance.ReadAction();

			CreateConnection(_newPin, pin);

			_newPin = null;
		}
		#endregion

		/// <summary>
		/// Camera.onPostRender calls this after each camera renders, and it draws nothing unless a
		/// connection drag is active.
		/// </summary>
		private void Render(Camera camera)
		{
			if (_newPin == null)
				return;

			var shape = new Shape_Line(_newPin.Position, InputController.InputPosition, 0.007f);

			GL.Begin(GL.QUADS);

			// The texture scale grows with the line's length so dash spacing stays constant; a
			// 0.5-unit line gets a vertical scale of 5.
			var norm = Vector2.Distance(_newPin.Position, InputController.InputPosition) * 10f;

			MaterialManager.SetTexture(TextureType.Dashed);
			MaterialManager.SetScale(new Vector2(1, norm));
			MaterialManager.SetColor(new Color(0.8984375f,0.8984375f,0.8984375f,1));
			MaterialManager.Material.SetPass(0);

			int index = 0;
			foreach (Vector2 point in shape)
			{
				GL.TexCoord(MaterialManager.texCoords[index]);
				GL.Vertex(point);

				index++;
			}

			GL.End();
		}

		public ComponentBase CreateComponent(string prefab, Vector2? pos = null)
		{
			var obj = Instantiate(Resources.Load<GameObject>("Prefabs/" + prefab));
			var component = obj.GetComponent<ComponentBase>();
			component.Prefab = prefab;
			var handle = obj.GetComponent<EntityHandle>();

			// Without a position, the new component follows the pointer and its undo step is
			// recorded at release. With a position, it is placed directly and no undo step is
			// recorded here.
			if (!pos.HasValue)
			{
				StartCoroutine(NewComponent(handle));
			}
			else
			{
				handle.Move(pos.Value);
			}

			return component;
		}

		public Entity_Pin CreatePin(Vector2 pos)
		{
			var pin = CreateObject<Entity_Pin>(pos);
			ActionSequence.Instance.AddUndo(new Action_RemovePin(pin.Identifier));
			return pin;
		}

		private System.Collections.IEnumerator NewComponent(EntityHandle handle)
		{
			handle.Move(true);
			while (!InputController.Input_End())
				yield return null;
			ActionSequence.Instance.ReadAction();
			ActionSequence.Instance.AddUndo(new Action_ComponentRemove(handle.Identifier));
			handle.Move(false);
		}

		public T CreateObject<T>() where T : UnityEngine.Component
		{
			return CreateObject<T>(Vector2.zero);
		}

		public T CreateObject<T>(Vector2 position, int layer = 0) where T : UnityEngine.Component
		{
			string name = typeof(T).ToString();
			var obj = new GameObject(name);
			// layer is stored as negative z, so wire nodes created with layer 1 sit at z -1 while
			// objects made with the default layer stay at 0.
			obj.transform.position = new Vector3(position.x, position.y, -layer);
			obj.transform.localScale = Vector3.one;

			return obj.AddComponent<T>();
		}

		public void RotateObject()
		{
			foreach (EntityBase item in EntityBase.SelectedObjects)
			{
				// Selected entities that are not ComponentBase are skipped.
				var c = item as ComponentBase;

				if (c != null)
					c.Rotate(false);
			}
		}

		public void RemoveObject()
		{
			ActionSequence.Instance.CreateMultiAction();
			var ItemForRemove = new System.Collections.Generic.List<EntityBase>();

			// Wires are removed first, each under its own ReadMultiAction within one multi-action.
			// They are dropped from the selection in a second loop, so the collection is not
			// changed while it is being enumerated. The remaining entities are removed afterwards.
			foreach (EntityBase item in EntityBase.SelectedObjects)
			{
				var w = item as Entity_Wire;

				if (w != null)
				{
					ActionSequence.Instance.ReadMultiAction();

					item.Remove();

					ItemForRemove.Add(item);
				}
			}

			foreach (var item in ItemForRemove)
				EntityBase.SelectedObjects.Remove(item);

			ItemForRemove.Clear();

			foreach (EntityBase item in EntityBase.SelectedObjects)
			{
				ActionSequence.Instance.ReadMultiAction();
				item.Remove();
			}

			EntityBase.DeselectAll();
		}

		public void SwitchRulerMode()
		{
			EntityHandle.RulerMode = !EntityHandle.RulerMode;
		}
	}
}
