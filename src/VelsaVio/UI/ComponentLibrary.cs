/*
 * Fills a palette of component entries and turns a click on one into a request to place that
 * component. OnUiInit finds the "Components" container, creates each entry from the ComponentBox
 * prefab in Resources, and then filters the grid to one category. Each entry stores the prefab
 * name it will create. Clicking an entry hides this view and passes that name to
 * Main.CreateComponent. The grid has two columns in portrait and four in landscape.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VelsaVio.UI
{
	//Component menu/library
	public class ComponentLibrary : UI_View
	{
		/// <summary>
		/// Its constraintCount sets the column count for the current orientation.
		/// </summary>
		public GridLayoutGroup Container;

		//LIBRARY
		//component transform to generate components
		private Transform ComponentBox;
		private Dictionary<int, System.Type> Components = new Dictionary<int, System.Type>();
		//all elements holder
		private List<ComponentLibraryHandle> component_library = new List<ComponentLibraryHandle>();

		/// <summary>
		/// Takes an int so UI events can pass the enum position, which is cast directly to
		/// ComponentType.
		/// </summary>
		public void Sort(int type)
		{
			Sort((ComponentType)type);
		}

		//sort elements by type
		public void Sort(ComponentType type)
		{
			// Hides entries of every other type, so only one category shows at a time.
			foreach(ComponentLibraryHandle comp in component_library)
			{
				if(comp.Type != type)
					comp.gameObject.SetActive(false);
				else
					comp.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// ComponentBox must be set before this runs, which OnUiInit does first. pict names the
		/// sprite in Resources, prefab the object to create, and swd an optional example document
		/// given to the entry.
		/// </summary>
		public void RegisterComponent(ComponentType type, string name, string pict, string prefab, string swd = null)
		{
			//get prefab
			GameObject gui = Instantiate(Resources.Load<GameObject>("ComponentBox"));

			//parent transform
			gui.transform.SetParent(ComponentBox);
			// Reset because SetParent keeps the new entry's world scale.
			gui.transform.localScale = Vector3.one;

			//typed object
			ComponentLibraryHandle handle = gui.GetComponent<ComponentLibraryHandle>();

			//set its events
			handle.CreateElementEvent += OnCreateElement;

			//init it with typed values
			handle.Init(type, name, Resources.Load<Sprite>(pict), swd);

			//set prefab
			handle.Prefab = prefab;

			// Kept in the list so Sort can show or hide it later.
			component_library.Add(handle);
		}

		protected override void OnUiInit()
		{
			// Found by name, so the scene needs an object called "Components".
			ComponentBox = GameObject.Find("Components").transform;

			// Entries are parented one after another, so they appear in this order; a null swd
			// gives an entry no example document.
			RegisterComponent(ComponentType.Gates, "2-bit Multiplexer", "MUX", "MUX", "example_mux");
			RegisterComponent(ComponentType.Gates, "2-bit Demultiplexer", "DEMUX", "DEMUX", "example_demux");

			RegisterComponent(ComponentType.Gates, "AND gate", "gate_and", "Gate_And", "example_and");
			RegisterComponent(ComponentType.Gates, "OR gate", "gate_or", "Gate_Or", "example_or");
			RegisterComponent(ComponentType.Gates, "NAND gate", "gate_nand", "Gate_Nand", "example_nand");
			RegisterComponent(ComponentType.Gates, "XOR gate", "gate_xor", "Gate_Xor", "example_xor");
			RegisterComponent(ComponentType.Gates, "NOR gate", "gate_nor", "Gate_Nor", "example_nor");
			RegisterComponent(ComponentType.Gates, "XNOR gate", "gate_xnor", "Gate_Xnor", "example_xnor");
			RegisterComponent(ComponentType.Gates, "NOT gate", "gate_not", "Gate_Not", "example_not");

			RegisterComponent(ComponentType.Gates, "AND gate 3", "gate3_and", "Gate3_And", null);
			RegisterComponent(ComponentType.Gates, "OR gate 3", "gate3_or", "Gate3_Or", null);
			RegisterComponent(ComponentType.Gates, "NAND gate 3", "gate3_nand", "Gate3_Nand", null);
			RegisterComponent(ComponentType.Gates, "NOR gate 3", "gate3_nor", "Gate3_Nor", null);

			RegisterComponent(ComponentType.Latches, "SR Flip-Flop", "flipflop_sr", "FlipFlop_SR", null);
			RegisterComponent(ComponentType.Latches, "JK Flip-Flop", "flipflop_jk", "FlipFlop_JK", null);
			RegisterComponent(ComponentType.Latches, "D Flip-Flop", "flipflop_d", "FlipFlop_D", null);
			RegisterComponent(ComponentType.Latches, "T Flip-Flop", "flipflop_t", "FlipFlop_T", null);
			RegisterComponent(ComponentType.Latches, "SR Latch", "latch_sr", "Latch_SR", null);

			RegisterComponent(ComponentType.IO, "Button", "device_button_off", "Device_Button", null);
			RegisterComponent(ComponentType.IO, "Switch", "device_switch_on", "Input_Switch", null);
			RegisterComponent(ComponentType.IO, "LED", "icon_led", "LED", null);
			RegisterComponent(ComponentType.IO, "BCD to 7-Segment decoder", "7seg", "SevenSegment", null);
			RegisterComponent(ComponentType.IO, "Audio", "Audio", "Audio", null);
			RegisterComponent(ComponentType.IO, "Vibration", "vibr_indication", "Vibr", null);

			RegisterComponent(ComponentType.Chip, "BCD to 7-segment decoder/driver", "chip_7447", "Device_Chip_7447", "example_7447");
			RegisterComponent(ComponentType.Chip, "Decade counter", "chip_7490", "Device_Chip_7490", "example_7490");
			
			RegisterComponent(ComponentType.Misc, "Clock", "device_clock_icon", "Device_Clock", null);
			RegisterComponent(ComponentType.Misc, "Logic 0", "logic_0", "Device_Logic_0", null);
			RegisterComponent(ComponentType.Misc, "Logic 1", "logic_1", "Device_Logic_1", null);
			RegisterComponent(ComponentType.Misc, "Note", "note", "Note", null);
			RegisterComponent(ComponentType.Misc, "Logic probe", "frequency_icon", "Frequency", null);

			
			// Starts by showing only the gates.
			Sort(ComponentType.Gates);
		}
		
		private void OnCreateElement(object sender, System.EventArgs e)
		{
			// The library closes before the component is created; Main is looked up by type on
			// every click.
			Hide();
			Object.FindObjectOfType<Main>().CreateComponent((sender as ComponentLibraryHandle).Prefab);
		}
		
		protected override void OnPortrait ()
		{
			Container.constraintCount = 2;
		}
		
		protected override void OnLandscape ()
		{
			Container.constraintCount = 4;
		}
	}
}
