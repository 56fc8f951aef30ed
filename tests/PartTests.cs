/*
 * Places library parts on the board, wires them by dragging between pin positions, and reads each
 * part's show line to check pin states, lit colours and reserved settings. Two small parsers
 * reduce a show line to one letter per pin state, or to a 1/0 string of lit and unlit segments.
 * Taps on switches drive the circuits, and pulses come from tapping a switch twice. Undo, save,
 * reset and load are checked through the same show output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using VelsaVio.UI;
using Xunit;

namespace Tests
{
	public class PartTests : SceneTest
	{
		/// <summary>
		/// Keeps the first letter of each pin state in pin order, so ":in:HIGH" then ":out:LOW"
		/// gives "HL".
		/// </summary>
		static string St(string l) => string.Concat(Regex.Matches(l, @":(?:in|out):(\w)").Select(m => m.Groups[1].Value));

		/// <summary>
		/// Reads #FF0000 as lit (1) and #404040 as unlit (0), in order of appearance.
		/// </summary>
		static string Lit(string l) => string.Concat(Regex.Matches(l, "#(FF0000|404040)").Select(m => m.Groups[1].Value[0] == 'F' ? "1" : "0"));

		[Fact]
		public void EveryEntryPlacesItsPart()
		{
			var parts = "MUX:8 DEMUX:8 Gate_And:3 Gate_Or:3 Gate_Nand:3 Gate_Xor:3 Gate_Nor:3 Gate_Xnor:3 Gate_Not:2 Gate3_And:4 Gate3_Or:4 Gate3_Nand:4 Gate3_Nor:4 FlipFlop_SR:5 FlipFlop_JK:7 FlipFlop_D:6 FlipFlop_T:6 Latch_SR:4 Button:1 Switch:1 LED:1 SevenSegment:4 Audio:1 Vibr:1 Chip_7447:11 Chip_7490:7 Clock:1 Logic_0:1 Logic_1:1 Note:0 Frequency:8".Split(' ');
			for (int i = 0; i < 31; i++)
			{
				// The global index picks the category: 0–12 are category 0, 13–17 category 1,
				// 18–23 category 2, 24–25 category 3 and the rest category 4. For example, i = 14
				// is the JK flip-flop with 7 pins.
				Place(i < 13 ? 0 : i < 18 ? 1 : i < 24 ? 2 : i < 26 ? 3 : 4, i, 400, 240);
				var l = Run("show").Split('\n').Where(s => s.StartsWith("part ")).ToArray();
				var e = parts[i].Split(':');
				Assert.StartsWith("part Device_" + e[0] + " ", l.Single());
				Assert.Equal(e[1], St(l[0]).Length + "");
				// Undo removes the part, so the next pass still finds a single part line.
				Run("call ActionSequence Undo");
			}
		}

		[Fact]
		public void AndGateLightsLedOnlyWhileSwitchOn()
		{
			Place(0, 2, 400, 240);
			Place(4, 28, 250, 280);
			Place(2, 19, 250, 180);
			Place(2, 20, 550, 240);
			var and = Part("Device_Gate_And");
			// Logic 1 drives one AND input and the switch the other, so the LED follows the
			// switch.
			Wire(Pin(Part("Device_Logic_1"), 0), Pin(and, 0));
			Wire(Pin(Part("Device_Switch"), 0), Pin(and, 1));
			Wire(Pin(and, 2), Pin(Part("Device_LED"), 0));
			Assert.Contains("#404040", Part("Device_LED"));
			Tap(250, 180);
			Assert.Contains("#FF0000", Part("Device_LED"));
			Tap(250, 180);
			Assert.Contains("#404040", Part("Device_LED"));
		}

		[Fact]
		public void ClockThroughTFlipFlopShowsOnProbe()
		{
			Place(4, 26, 100, 400);
			Place(4, 28, 100, 320);
			Place(1, 16, 250, 380);
			Place(4, 30, 600, 300);
			var t = Part("Device_FlipFlop_T");
			var p = Part("Device_Frequency");
			Wire(Pin(Part("Device_Logic_1"), 0), Pin(t, 0));
			Wire(Pin(Part("Device_Clock"), 0), Pin(t, 2));
			Wire(Pin(t, 4), Pin(p, 0));
			Wire(Pin(t, 5), Pin(p, 7));
			// The tap opens the clock's picker, and its setting shows up as "reserved 2".
			Tap(100, 400);
			Run("call Frequency_Picker SetFrequency 2", "wait 150");
			Assert.Contains(" reserved 2 ", Part("Device_Clock"));
			for (int i = 0; i < 2; i++)
			{
				p = Part("Device_Frequency");
				Assert.InRange(float.Parse(Regex.Match(p, @"""([\d.]+)Hz""").Groups[1].Value), .9f, 1.1f);
				// The probe shows "80" while its pin 0 is high and "01" otherwise. The T output
				// halves the clock, so the probe reads about 1 Hz and pin 0 flips within 25 waits.
				Assert.Contains((Pin(p, 0).state == "HIGH" ? "\"80\"" : "\"01\"") + " #", p);
				Run("wait 25");
				Assert.NotEqual(Pin(p, 0).state, Pin(Part("Device_Frequency"), 0).state);
			}
		}

		[Fact]
		public void JkFlipFlopSetsResetsAndTogglesOnClock()
		{
			Place(2, 19, 100, 400);
			Place(2, 19, 100, 320);
			Place(2, 19, 100, 240);
			Place(1, 14, 300, 320);
			var jk = Part("Device_FlipFlop_JK");
			for (int i = 0; i < 3; i++)
				Wire(Pin(Part("Device_Switch", i), 0), Pin(jk, new[] { 0, 1, 3 }[i]));
			// Skips the five input pins to read the two outputs.
			string Q() => St(Part("Device_FlipFlop_JK"))[5..];
			// Two taps switch the clock on and off again, one full pulse.
			void Clk() { Tap(100, 240); Tap(100, 240); }
			Tap(100, 400);
			// The test expects "LH" before the first pulse and "HL" after it, with only J on. With
			// only K on a pulse gives "LH", and with both on each pulse flips the outputs.
			Assert.Equal("LH", Q());
			Clk();
			Assert.Equal("HL", Q());
			Tap(100, 400);
			Tap(100, 320);
			Clk();
			Assert.Equal("LH", Q());
			Tap(100, 400);
			Clk();
			Assert.Equal("HL", Q());
			Clk();
			Assert.Equal("LH", Q());
		}

		[Fact]
		public void MuxAndDemuxFollowAddressAndEnable()
		{
			Place(4, 27, 100, 300);
			Place(4, 28, 100, 180);
			Place(0, 0, 300, 300);
			Place(0, 1, 550, 300);
			Place(2, 19, 250, 120);
			Place(2, 19, 400, 120);
			Place(2, 19, 300, 440);
			// These drags start from fixed pin positions. Two data inputs go to Logic 0 and two to
			// Logic 1, the demux input goes to Logic 1, and both address switches feed both parts.
			Drag(268, 324, 132, 300);
			Drag(268, 276, 132, 300);
			Drag(268, 308, 132, 180);
			Drag(268, 292, 132, 180);
			Drag(518, 300, 132, 180);
			Drag(292, 258.4, 282, 120);
			Drag(542, 258.4, 282, 120);
			Drag(308, 258.4, 432, 120);
			Drag(558, 258.4, 432, 120);
			Drag(300, 341.6, 332, 440);
			Drag(550, 341.6, 332, 440);
			void Is(char y, string q)
			{
				Assert.Equal(y, St(Part("Device_MUX"))[7]);
				Assert.Equal(q, St(Part("Device_DEMUX"))[4..]);
			}
			// Switch 250,120 moves the selection from output 0 to output 1 and switch 400,120 by
			// two more, so both on select output 3. The switch at 300,440 turns every demux output
			// low.
			Is('L', "HLLL");
			Tap(250, 120);
			Is('H', "LHLL");
			Tap(400, 120);
			Is('L', "LLLH");
			Tap(250, 120);
			Is('H', "LLHL");
			Tap(300, 440);
			Is('L', "LLLL");
		}

		[Fact]
		public void CounterDrivesDecoderAndDisplay()
		{
			Place(2, 19, 100, 400);
			Place(2, 19, 100, 300);
			Place(2, 19, 100, 200);
			Place(3, 25, 250, 300);
			Place(3, 24, 450, 380);
			Place(2, 21, 450, 180);
			Drag(132, 400, 218, 316);
			Drag(132, 300, 218, 300);
			Drag(132, 200, 218, 284);
			for (int i = 0; i < 4; i++)
			{
				// Each pass wires counter output i to decoder input i and decoder output i to the
				// display, with pins 16 and 12.8 apart.
				Drag(282, 324 - 16 * i, 418, 404 - 16 * i);
				Drag(418, 199.2 - 12.8 * i, 282, 324 - 16 * i);
			}
			void Is(string q, string seg)
			{
				Assert.Equal(q, St(Part("Device_Chip_7490"))[3..]);
				// Decoder outputs are active low, so L counts as a lit segment and should match
				// the display's lit pattern.
				Assert.Equal(seg, string.Concat(St(Part("Device_Chip_7447"))[4..].Select(c => c == 'L' ? '1' : '0')));
				Assert.Equal(seg, Lit(Part("Device_SevenSegment")));
			}
			void Clk() { Tap(100, 400); Tap(100, 400); }
			Is("LLLL", "1111110");
			Clk();
			Is("HLLL", "0110000");
			Tap(100, 200);
			// Switch 100,200 forces the count to 9 ("HLLH" here). After it is released, one pulse
			// wraps the count to 0, two more reach 2, and switch 100,300 clears it.
			Is("HLLH", "1111011");
			Tap(100, 200);
			Clk();
			Is("LLLL", "1111110");
			Clk();
			Clk();
			Assert.Equal("LHLL", St(Part("Device_Chip_7490"))[3..]);
			Tap(100, 300);
			Assert.Equal("LLLL", St(Part("Device_Chip_7490"))[3..]);
		}

		[Fact]
		public void LedTapOpensColourPickerAndUndoRestores()
		{
			Place(2, 20, 400, 240);
			Tap(400, 240);
			Assert.NotNull(Object.FindObjectOfType<Color_Picker>());
			Run("call ColorPickerColor#1 OnPointerClick");
			// Colour #1 is stored as #00FF00, and Undo brings back the starting #FF0000.
			Assert.Contains(" reserved #00FF00 ", Part("Device_LED"));
			Run("call ActionSequence Undo");
			Assert.Contains(" reserved #FF0000 ", Part("Device_LED"));
		}

		[Fact]
		public void AudioPlaysAtSliderFrequencyWhileHigh()
		{
			Place(2, 22, 400, 240);
			Place(2, 19, 200, 240);
			Drag(232, 240, 368, 240);
			Tap(400, 240);
			Run("set AnalogFrequencyPicker FrequencySlider 880");
			// While the switch drives the input high, the source plays a tone clip named after the
			// slider value. Switching off stops it.
			Tap(200, 240);
			var a = Object.FindObjectOfType<AudioSource>();
			Assert.True(a.isPlaying);
			Assert.Equal("Tone880Hz", a.clip.name);
			Tap(200, 240);
			Assert.False(a.isPlaying);
		}

		[Fact]
		public void ReloadKeepsColourFrequencyAndNote()
		{
			Place(2, 20, 200, 300);
			Place(4, 26, 400, 300);
			Place(4, 29, 600, 300);
			Tap(200, 300);
			Run("call ColorPickerColor#2 OnPointerClick");
			Tap(400, 300);
			Run("call Frequency_Picker SetFrequency 5", "call Device_Note set_ReservedField some: text", "call DocumentStorage Show",
				"set DocumentStorage InputName c", "call DocumentStorage Save", "call ActionSequence ResetSimulator", "call DocumentStorage Show", "call DocumentListItem OnPointerClick", "call ConfirmDialog Confirm", "wait 5");
			// After saving as "c", resetting and loading back, the LED colour, clock setting and
			// note text all survive.
			Assert.Contains(" reserved #0000FF ", Part("Device_LED"));
			Assert.Contains(" reserved 5 ", Part("Device_Clock"));
			Assert.Contains(" reserved some: text pins shows \"some: text\"", Part("Device_Note"));
		}
	}
}
