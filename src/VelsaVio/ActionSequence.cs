using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace VelsaVio
{
	/// <summary>
	/// Keeps the undo stack and rebuilds a saved circuit after the scene reloads.
	/// </summary>
	public class ActionSequence : MonoBehaviour
	{
		public static ActionSequence Instance
		{
			get;
			private set;
		}

		public GameObject UndoBtn;

		#region UndoSequence
		List<IAction> _actions = new List<IAction>();

		bool _read = false;
		/// <summary>
		/// Only an AddUndo that follows ReadAction is recorded. Any other call is dropped.
		/// </summary>
		public void ReadAction()
		{
			_read = true;
		}

		bool _multi = false;
		/// <summary>
		/// Pushes an empty group. Each later ReadMultiAction lets exactly one following AddUndo go
		/// into the newest group.
		/// </summary>
		public void CreateMultiAction()
		{
			_actions.Add(new MultiUndo());
		}

		public void ReadMultiAction()
		{
			_multi = true;
		}

		public void AddUndo(IAction action)
		{
			if(_read)
			{
				_read = false;

				_actions.Add(action);
			}

			else
			{
				if(_multi)
				{	
					_multi = false;

					// Last() throws on an empty list, so CreateMultiAction must come before
					// ReadMultiAction.
					MultiUndo multi = _actions.Last() as MultiUndo;
					if(multi != null)
						multi.AddAction(action);
				}
			}

			CheckSequence();
		}

		public void Undo()
		{
			EntityBase.DeselectAll();

			if(_actions.Count > 0)
			{
				// The last step is removed by its index, taken before Perform (which may record
				// steps); Remove(act) would drop the first equal step instead.
				int last = _actions.Count - 1;
				IAction act = _actions[last];
				act.Perform();

				_actions.RemoveAt(last);
			}

			CheckSequence();
		}
		
		void CheckSequence()
		{
			if(_actions.Count > 0)
				UndoBtn.SetActive(true);
			else
				UndoBtn.SetActive(false);
		}

		#endregion

		/// <summary>
		/// Static, so it survives the scene reload started by Load. Awake reads it and then clears
		/// it, so a plain reset starts empty.
		/// </summary>
		static string LoadParams;
		
		void Awake()
		{
			Instance = this;

			if(!string.IsNullOrEmpty(LoadParams))
				GenerateDocumentFromJSON();

			LoadParams = null;

			CheckSequence();
		}

		/// <summary>
		/// Write in static string Load parameters and load the simulation scene.
		/// </summary>
		/// <param name="json">Json string to save or load.</param>
		public void Load(string json)
		{
			LoadParams = json;
			ResetSimulator();
		}

		void GenerateDocumentFromJSON()
		{
			Document_Scheme document = JsonUtility.FromJson<Document_Scheme>(LoadParams);

			if(document.Components != null)
			{
				foreach(Action_CreateComponent component in document.Components)
				{
					// Entities whose Id already exists are skipped. Components are rebuilt first,
					// then pins, then wires, the same order GenerateJSON writes them.
					if(!EntityBase.IsEntityExists(component.Id))
						component.Perform();
				}
			}

			if(document.Pins != null)
			{
				foreach(Action_CreatePin pin in document.Pins)
				{
					if(!EntityBase.IsEntityExists(pin.Id))
						pin.Perform();
				}
			}

			if(document.Wires != null)
			{
				foreach(Action_CreateWire wire in document.Wires)
				{
					if(EntityBase.IsEntityExists(wire.Id))
						continue;

					// The parts and pins above already joined their pins under new ids; the
					// saved wire takes the place of that copy.
					var copy = EntityBase.Objects.Find(o => o is Entity_Wire w &&
						((w.Pin1.Identifier == wire.P1 && w.Pin2.Identifier == wire.P2) || (w.Pin1.Identifier == wire.P2 && w.Pin2.Identifier == wire.P1)));
					if(copy != null)
						copy.Remove();
					wire.Perform();
				}
			}

			Camera.main.transform.position = document.ViewPos;
			Camera.main.orthographicSize = document.ViewZoom;
		}
		
		/// <summary>
		/// Generates JSON with the document data.
		/// </summary>
		/// <returns>The JSON.</returns>
		public string GenerateJSON()
		{
			List<Action_CreateComponent> component_data = new List<Action_CreateComponent>();
			foreach(EntityBase entity in EntityBase.Objects)
			{
				ComponentBase comp = entity as ComponentBase;
				if(comp != null)
				{
					component_data.Add(comp.GetObjectData());
				}
			}

			List<Action_CreatePin> pin_data = new List<Action_CreatePin>();
			foreach(EntityBase entity in EntityBase.Objects)
			{
				Entity_Pin comp = entity as Entity_Pin;
				// Fixed pins are not written to the pin list.
				if(comp != null && !(comp as Entity_FixedPin))
				{
					pin_data.Add(comp.GetObjectData());
				}
			}

			List<Action_CreateWire> wire_data = new List<Action_CreateWire>();
			foreach(EntityBase entity in EntityBase.Objects)
			{
				Entity_Wire comp = entity as Entity_Wire;
				if(comp != null)
				{
					wire_data.Add(comp.GetObjectData());
				}
			}

			Document_Scheme scheme = new Document_Scheme(Camera.main.transform.position, Camera.main.orthographicSize, component_data.ToArray(), pin_data.ToArray(), wire_data.ToArray());
			return JsonUtility.ToJson(scheme);
		}

		/// <summary>
		/// Quit this instance.
		/// </summary>
		public void Quit()
		{
			Application.Quit();
		}

		/// <summary>
		/// Trigger the reset function.
		/// </summary>
		public void ResetSimulator()
		{
			// Static entity state outlives the scene, so it is cleared before the reload.
			EntityBase.ClearStatic();
			Resources.UnloadUnusedAssets();

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
}
