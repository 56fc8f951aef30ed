/*
 * Drives the circuit editor through scripted pointer, touch, scroll and call commands, then reads
 * back its "show" listing of parts, pins, wires and camera. Helpers build a fixed two-part
 * circuit, tap twice to drop a free pin, undo, and pick listing lines by prefix. The tests cover
 * wiring through free pins and wire nodes, refused wires, moving with and without ruler snap, and
 * undo order. They also cover multiselect rotate and remove, pan, zoom, save and reload, and touch
 * input.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Logic 1 at 250,240 (out 282,240); NOT at 450,240 (in 418,240, out 482,240).</summary>
	public class CoreTests : SceneTest
	{
		static void TwoParts() { Place(4, 28, 250, 240); Place(0, 8, 450, 240); }

		/// <summary>
		/// Two press-release pairs at one point on empty canvas, then 15 frames, drop a free pin
		/// there.
		/// </summary>
		static void DoubleTap(int x, int y) { Run($"move {x} {y}", $"press {x} {y}", $"release {x} {y}", $"press {x} {y}", $"release {x} {y}", "wait 15"); }

		static void Undo() { Run("call ActionSequence Undo", "wait 3"); }

		/// <summary>
		/// Sorting makes lists comparable whatever order objects are listed in; the prefix "p"
		/// catches both part and pin lines.
		/// </summary>
		static string[] Lines(string kind) { return Run("show").Split('\n').Where(l => l.StartsWith(kind)).OrderBy(l => l).ToArray(); }

		static string[] Circuit() { return Lines("p").Concat(Lines("wire")).Concat(Lines("camera")).ToArray(); }

		static string Not(int pin) { return Pin(Part("Device_Gate_Not"), pin).state; }

		[Fact]
		public void FreePinPassesSignalAndUndoTakesChainApart()
		{
			TwoParts();
			Assert.Equal("UNDEFINED", Not(0));
			Assert.Equal("UNDEFINED", Not(1));
			DoubleTap(350, 100);
			// The camera starts at 0,0 with size 1.5 on the 800x480 screen, so a pixel is
			// 2*1.5/480 = 0.00625 units: 350,100 maps to (350-400)*0.00625 = -0.31 and
			// (100-240)*0.00625 = -0.88.
			Assert.EndsWith("at -0.31,-0.88 screen 350.00,100.00 UNDEFINED", Lines("pin Entity_Pin ").Single());
			// Wires Logic 1's output to the free pin, then the pin to the NOT's input; the pin
			// passes HIGH through.
			Drag(282, 240, 350, 100);
			Drag(350, 100, 418, 240);
			Assert.EndsWith("HIGH", Lines("pin Entity_Pin ").Single());
			Assert.Equal(new[] { "HIGH", "LOW" }, new[] { Not(0), Not(1) });
			// Each undo takes one step back: the second wire, the first wire, then the free pin,
			// leaving the two placed parts.
			Undo();
			Assert.Single(Lines("wire"));
			Assert.Equal("UNDEFINED", Not(0));
			Undo();
			Assert.Empty(Lines("wire"));
			Assert.EndsWith("UNDEFINED", Lines("pin Entity_Pin ").Single());
			Undo();
			Assert.Empty(Lines("pin "));
			Assert.Equal(2, Lines("part ").Length);
		}

		[Fact]
		public void SamePairIsRefusedWithoutUndoStep()
		{
			TwoParts();
			Drag(282, 240, 418, 240);
			var wire = Lines("wire").Single();
			// Reversed, repeated and open-ended drags add no wire and no undo step: the second
			// undo below already removes the placed NOT.
			Drag(418, 240, 282, 240);
			Drag(282, 240, 418, 240);
			Drag(282, 240, 600, 400);
			Assert.Equal(new[] { wire }, Lines("wire"));
			Undo();
			Assert.Empty(Lines("wire"));
			Undo();
			Assert.Empty(Lines("wire"));
			Assert.StartsWith("part Device_Logic_1 ", Lines("part ").Single());
		}

		[Fact]
		public void PressOnWireSplitsItThroughDraggedNodeAndUndoRejoins()
		{
			TwoParts();
			Drag(282, 240, 418, 240);
			var wire = Lines("wire").Single();
			Assert.Equal(new[] { "HIGH", "LOW" }, new[] { Not(0), Not(1) });
			// Pressing the wire at its midpoint 350,240 and dragging makes a wire node and splits
			// the wire into Logic 1 to node and node to NOT.
			Drag(350, 240, 360, 300);
			var node = Lines("pin Entity_WireNode ").Single();
			Assert.EndsWith("screen 360.00,300.00 HIGH", node);
			var id = node.Split(' ')[2];
			var l1 = Pin(Part("Device_Logic_1"), 0).id;
			var wires = Lines("wire").Select(l => l.Substring(l.IndexOf(" from "))).OrderBy(l => l);
			Assert.Equal(new[] { $" from {id} to {Pin(Part("Device_Gate_Not"), 0).id}", $" from {l1} to {id}" }.OrderBy(l => l), wires);
			Assert.Equal(new[] { "HIGH", "LOW" }, new[] { Not(0), Not(1) });
			Undo();
			Assert.Empty(Lines("pin "));
			Assert.Equal(new[] { wire }, Lines("wire"));
			Assert.Equal("HIGH", Not(0));
		}

		[Fact]
		public void DragMovesPartSnapsInRulerModeAndUndoMovesBack()
		{
			Place(0, 8, 450, 240);
			// A 53,23 pixel drag moves the part by 0.33,0.14 units, from 0.31,0 to 0.64,0.14, and
			// its input pin from 418 to 471.
			Drag(450, 240, 503, 263);
			Assert.Contains("at 0.64,0.14 screen 503.00,263.00 ", Part("Device_Gate_Not"));
			Assert.Equal("471.00", Pin(Part("Device_Gate_Not"), 0).x);
			Undo();
			Assert.Contains("at 0.31,0.00 ", Part("Device_Gate_Not"));
			Assert.Equal("418.00", Pin(Part("Device_Gate_Not"), 0).x);
			Run("call Main SwitchRulerMode");
			// In ruler mode the same drag ends at 0.60,0.10, which is 400+0.6/0.00625 = 496 and
			// 240+0.1/0.00625 = 256 on screen.
			Drag(450, 240, 503, 263);
			Assert.Contains("at 0.60,0.10 screen 496.00,256.00 ", Part("Device_Gate_Not"));
			Undo();
			Assert.Contains("at 0.31,0.00 ", Part("Device_Gate_Not"));
		}

		[Fact]
		public void UndoTakesTheLastOfEqualSteps()
		{
			Place(0, 8, 450, 240);
			Drag(450, 240, 450, 340);
			Drag(450, 340, 450, 240);
			Drag(450, 240, 450, 340);
			// Equal moves stay separate undo steps, newest first: 340 back to 240, then 240 back
			// to 340.
			Undo();
			Assert.Contains(" screen 450.00,240.00 ", Part("Device_Gate_Not"));
			Undo();
			Assert.Contains(" screen 450.00,340.00 ", Part("Device_Gate_Not"));
		}

		[Fact]
		public void SelectRotateRemoveAndOneUndoBringsAllBack()
		{
			TwoParts();
			DoubleTap(350, 100);
			Drag(282, 240, 350, 100);
			Drag(350, 100, 418, 240);
			Run("call Main SwitchMultiselect");
			// Selects the NOT, the free pin, the first wire at its midpoint and Logic 1's output
			// pin; only the NOT turns.
			Tap(450, 240);
			Tap(350, 100);
			Tap(316, 170);
			Tap(282, 240);
			Run("call Main RotateObject", "wait 3");
			var not = Part("Device_Gate_Not");
			Assert.Contains(" angle 90 ", not);
			Assert.Equal(("450.00", "272.00", "HIGH"), (Pin(not, 0).x, Pin(not, 0).y, Pin(not, 0).state));
			Assert.Equal(("450.00", "208.00", "LOW"), (Pin(not, 1).x, Pin(not, 1).y, Pin(not, 1).state));
			Assert.Contains(" angle 0 ", Part("Device_Logic_1"));
			// Rotate true turns the other way: 90 to 0, then 0 to 270; two RotateObject calls then
			// go 270 to 90, matching the earlier listing.
			Run("call Device_Gate_Not Rotate true", "wait 3");
			var back = Part("Device_Gate_Not");
			Assert.Contains(" angle 0 ", back);
			Assert.Equal(("418.00", "240.00", "HIGH"), (Pin(back, 0).x, Pin(back, 0).y, Pin(back, 0).state));
			Run("call Device_Gate_Not Rotate true", "wait 3");
			Assert.Contains(" angle 270 ", Part("Device_Gate_Not"));
			Run("call Main RotateObject", "call Main RotateObject", "wait 3");
			Assert.Equal(not, Part("Device_Gate_Not"));
			var before = Circuit();
			Run("call Main RemoveObject", "wait 3");
			// "part Device_Logic_1 " is 20 characters; the single p line shows the NOT, the free
			// pin and both wires are gone, and one undo restores them all.
			Assert.Equal(new[] { "part Device_Logic_1 " }, Lines("p").Select(l => l.Substring(0, 20)));
			Assert.Empty(Lines("wire"));
			Assert.Contains(":out:HIGH@282.00,240.00", Part("Device_Logic_1"));
			Undo();
			Assert.Equal(before, Circuit());
		}

		[Fact]
		public void PanZoomAndSaveReloadKeepCircuitAndView()
		{
			TwoParts();
			Drag(282, 240, 418, 240);
			Drag(350, 240, 350, 300);
			DoubleTap(600, 100);
			Run("call Main SwitchMultiselect");
			Tap(450, 240);
			Run("call Main RotateObject", "call Main SwitchMultiselect");
			// Dragging empty canvas by 50,-20 pixels moves the camera by -0.31,0.13, so Logic 1 at
			// 250,240 shows at 300,220.
			Drag(600, 400, 650, 380);
			Assert.EndsWith("camera at -0.31,0.13 size 1.50", Lines("camera").Single());
			Assert.Contains(" screen 300.00,220.00 ", Part("Device_Logic_1"));
			Run("scroll 0.5", "wait 3");
			Assert.Equal("camera at -0.31,0.13 size 1.00", Lines("camera").Single());
			var before = Circuit();
			// Seven lines: two parts, the wire node, the free pin, two wires and the camera.
			Assert.Equal(7, before.Length);
			// Saves as core, reopens the list, loads its first entry and confirms; the reload
			// keeps every line and hides undo.
			Run("call DocumentStorage Show", "set DocumentStorage InputName core", "call DocumentStorage Save",
				"call DocumentStorage Show", "call DocumentListItem#0 OnPointerClick", "call ConfirmDialog Confirm", "wait 5");
			Assert.Equal(before, Circuit());
			Assert.Contains("undo hidden", Run("show"));
		}

		[Fact]
		public void MovingTouchHoldsFocusAsTheMouseDoes()
		{
			Place(0, 8, 450, 240);
			UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;
			try
			{
				void Touch(UnityEngine.TouchPhase phase, int x, int y)
				{
					UnityEngine.Input.SetTouches(new UnityEngine.Touch { position = new UnityEngine.Vector2(x, y), phase = phase });
					Run($"move {x} {y}");
				}
				// A tap on empty canvas, then at once a wire dragged from the NOT's input and dropped
				// there: the finger held the pin, so the second release makes no free pin.
				Touch(UnityEngine.TouchPhase.Began, 600, 100);
				Touch(UnityEngine.TouchPhase.Ended, 600, 100);
				Touch(UnityEngine.TouchPhase.Began, 418, 240);
				Touch(UnityEngine.TouchPhase.Moved, 600, 100);
				Touch(UnityEngine.TouchPhase.Ended, 600, 100);
				Assert.Empty(Lines("pin "));
				Assert.Empty(Lines("wire"));
			}
			finally
			{
				// Platform and touches are static and outlive the test, so they are put back here.
				UnityEngine.Input.SetTouches();
				UnityEngine.Application.platform = UnityEngine.RuntimePlatform.LinuxPlayer;
			}
		}

		[Fact]
		public void PinchZoomsOutWithinBoundsOnTouch()
		{
			UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;
			try
			{
				// The fingers close from 240 px apart to 200: the size grows by 40 * 0.05 / 3.
				UnityEngine.Input.SetTouches(new UnityEngine.Touch { position = new UnityEngine.Vector2(300, 240), deltaPosition = new UnityEngine.Vector2(20, 0) },
					new UnityEngine.Touch { position = new UnityEngine.Vector2(500, 240), deltaPosition = new UnityEngine.Vector2(-20, 0) });
				Run("wait 1");
				// Each frame adds 0.67: 1.50 becomes 2.17, then 2.83; three more frames leave it
				// at 2.83.
				Assert.EndsWith("size 2.17", Lines("camera").Single());
				Run("wait 1");
				Assert.EndsWith("size 2.83", Lines("camera").Single());
				Run("wait 3");
				Assert.EndsWith("size 2.83", Lines("camera").Single());
			}
			finally
			{
				UnityEngine.Input.SetTouches();
				UnityEngine.Application.platform = UnityEngine.RuntimePlatform.LinuxPlayer;
			}
		}
	}
}
