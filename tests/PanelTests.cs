/*
 * Drives the example's panels through text commands and checks what the host's "show" output and
 * the scene objects report. These panels are the component library, document storage, the boolean
 * evaluator, the document editor, the screenshot, the menu and the help pages. Small helpers turn
 * show output into label lists, document names or a truth table, so each test compares plain
 * strings. Each test relies on SceneTest to start a fresh scene with its own prefs file. Storage
 * state is read back only after the steps that save it have run.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using StbImageSharp;
using UnityEngine;
using UnityEngine.UI;
using VelsaVio.SWD;
using VelsaVio.UI;
using Xunit;

namespace Tests
{
	public class PanelTests : SceneTest
	{
		/// <summary>
		/// Collects every T component from all game objects EngineHost.Hierarchy(true) yields, in
		/// hierarchy order, so tests can count handles or reach list items.
		/// </summary>
		static T[] All<T>() { return EngineHost.Hierarchy(true).SelectMany(g => g.GetComponents<T>()).ToArray(); }

		/// <summary>
		/// Takes the rest of each "text Label: " line. "." stops at a newline, so each capture is
		/// exactly one label.
		/// </summary>
		static string[] Labels(string show) { return Regex.Matches(show, "text Label: (.*)").Select(m => m.Groups[1].Value).ToArray(); }

		/// <summary>
		/// Joins the first Text of each storage list row with commas, giving strings such as
		/// "one,two,Unnamed document".
		/// </summary>
		static string Names() { return string.Join(",", All<DocumentListItem>().Select(i => i.GetComponentInChildren<Text>(true).text)); }

		static void Save(string name) { Run("call DocumentStorage Show", "set DocumentStorage InputName " + name, "call DocumentStorage Save"); }

		/// <summary>Keys: a number is an operator, "<" backspace, else a variable; gives the truth table or "Error".</summary>
		static string Eval(string keys)
		{
			// Maps each space-separated key to a call. For example, "A 1 0 B" becomes AddVariable
			// A, AddOperator 1, AddOperator 0, AddVariable B, which builds A∧¬B. A "<" appends an
			// empty argument after Backspace.
			var o = Run(new[] { "call BooleanEvaluator Show", "call BooleanEvaluator ShowCalc", "call BooleanEvaluator Clear" }
				.Concat(keys.Split(' ').Select(k => "call BooleanEvaluator " + (char.IsDigit(k[0]) ? "AddOperator " : k == "<" ? "Backspace" : "AddVariable ") + (k == "<" ? "" : k)))
				.Concat(new[] { "call BooleanEvaluator Build", "show" }).ToArray());
			// The table's rows appear as literal backslash-n sequences, so the whole table sits on
			// the one captured show line.
			return o.Contains("text Expression: Error") ? "Error" : Regex.Match(o, "text TruthTable: (.*)").Groups[1].Value;
		}

		[Fact]
		public void StartupShowsTheRegisteredLibrary()
		{
			Assert.Empty(Labels(Run("show")));
			// Category 4 holds the five constant, clock, note and probe entries.
			Assert.Equal(new[] { "Clock", "Logic 0", "Logic 1", "Note", "Logic probe" },
				Labels(Run("call ComponentLibrary Sort 4", "call ComponentLibrary Show", "show")));
			// 31 handles matches the 31 entries placed one by one in PartTests.
			Assert.Equal(31, All<ComponentLibraryHandle>().Length);
		}

		[Fact]
		public void LibrarySortsByCategoryAndTurnsColumns()
		{
			Assert.Equal(new[] { "SR Flip-Flop", "JK Flip-Flop", "D Flip-Flop", "T Flip-Flop", "SR Latch" },
				Labels(Run("call ComponentLibrary Show", "call ComponentLibrary Sort 1", "show")));
			var grid = All<ComponentLibrary>()[0].Container;
			// Four columns in the starting 800 by 480 landscape screen, two once the screen turns
			// to portrait, and four again on turning back.
			Assert.Equal(4, grid.constraintCount);
			Run("screen 480 800");
			Assert.Equal(2, grid.constraintCount);
			Run("screen 800 480");
			Assert.Equal(4, grid.constraintCount);
		}

		[Fact]
		public void StorageSavesListsLoadsAndRemovesAfterConfirm()
		{
			// Entry 2 of category 0 is the AND gate and entry 3 is the OR gate. So "one" holds an
			// AND gate, "two" holds both gates, and the empty name is stored as "Unnamed
			// document".
			Place(0, 2, 400, 240);
			Save("one");
			Place(0, 3, 250, 100);
			Save("two");
			Save("");
			Assert.Equal("one,two,Unnamed document", Names());
			var c = All<DocumentListItem>().Select(i => i.GetComponent<Image>().color).ToArray();
			// Rows alternate colour: rows 0 and 2 match and row 1 differs.
			Assert.Equal(c[0], c[2]);
			Assert.NotEqual(c[0], c[1]);

			Run("call DocumentStorage Show", "call DocumentListItem#0 OnPointerClick", "wait 3");
			var o = Run("show");
			Assert.Contains("text Text: Load one?", o);
			// The OR gate is still on the board while the dialog waits, so nothing loads before
			// Confirm.
			Assert.Contains("part Device_Gate_Or", o);
			Run("call ConfirmDialog Confirm", "wait 2");
			o = Run("show");
			Assert.Contains("part Device_Gate_And", o);
			Assert.DoesNotContain("part Device_Gate_Or", o);

			Run("call DocumentStorage Show", "call DocumentListItem#1 OnRemoveClick", "wait 3");
			Assert.Contains("text Text: Remove two?", Run("show"));
			// Removal also waits for Confirm. Restarting the host on the same prefs file then
			// shows that the removal was stored.
			Assert.Equal("one,two,Unnamed document", Names());
			Run("call ConfirmDialog Confirm");
			Assert.Equal("one,Unnamed document", Names());
			Host.Start(Prefs);
			Assert.Equal("one,Unnamed document", Names());
		}

		[Fact]
		public void EvaluatorBuildsTruthTablesAndShowsErrors()
		{
			Assert.Equal(@"A | B | A∧¬B\n--+---+------\nF | F | False\nF | T | False\nT | F | True\nT | T | False", Eval("A 1 0 B"));
			// F is taken as a variable here, as its own column with F and T rows shows.
			Assert.Equal(@"A | F | A∧F\n--+---+------\nF | F | False\nF | T | False\nT | F | False\nT | T | True", Eval("A 1 F"));
			// The two backspaces drop F and then the ∧ operator, leaving A before the ∨ and B.
			Assert.Equal(@"A | B | A∨B\n--+---+------\nF | F | False\nF | T | True\nT | F | True\nT | T | True", Eval("A 1 F < < 2 B"));
			Assert.Equal("Error", Eval("A 1"));
			// The test expects the expression after an Error to show just the newly added
			// variable.
			Assert.Contains("text Expression: B\n", Run("call BooleanEvaluator AddVariable B", "show"));
		}

		/// <summary>
		/// Each case is judged on the table's last row, where every variable is True. For example,
		/// "T 2 T 1 0 T" gives T∨(T∧¬T) = True only if ∧ binds tighter than ∨. The last four cases
		/// expect Error.
		/// </summary>
		[Fact]
		public void ParserFollowsPrecedenceAndRejectsMalformedInput()
		{
			// 0 not, 1 and, 2 or, 3 xor, 4 impl, 5 eqiv, 6 (, 7 ), 8 nand, 9 nor; "0 T" is false
			foreach (var (keys, want) in new[] {
				("T 2 T 1 0 T", "True"), ("0 T 2 T", "True"), ("T 2 T 3 T", "True"), ("0 T 1 T 3 T", "True"), ("T 3 T 8 0 T", "False"),
				("T 9 T 3 T", "False"), ("T 2 T 4 0 T", "False"), ("0 T 4 0 T 4 0 T", "True"), ("0 T 4 T 5 0 T", "False"),
				("6 T 2 T 7 1 0 T", "False"), ("6 A", "Error"), ("A B", "Error"), ("7", "Error"), ("X", "Error") })
				Assert.True(want == Eval(keys).Split("\\n").Last(), keys);
		}

		[Fact]
		public void DocumentSavesToCodeAndLoadsBackInOrder()
		{
			var file = Path.GetTempFileName();
			using (var s = File.Create(file))
				new StbImageWriteSharp.ImageWriter().WritePng(new byte[24], 2, 3, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);
			Place(0, 2, 400, 240);
			Save("s");
			// Builds a title, a scheme chosen from the saved "s", an image whose first URL points
			// at a missing ".none" file, and a text converted to a table.
			var o = Run("call SWDEditorView NewDocument", "call SWDocumentEditor InsertText", "call SWD_UI_TextElement#0 OnPointerClick",
				"call SWDocumentEditor EditActiveText", "set SWD_TextEditor Input Title", "call SWD_TextEditor Apply",
				"call SWDocumentEditor InsertScheme", "call DocumentListItem#0 OnPointerClick", "call ConfirmDialog Confirm",
				"set SWDocumentEditor UrlInput file://" + file + ".none", "call SWDocumentEditor InsertImage",
				"set SWDocumentEditor UrlInput file://" + file, "call SWDocumentEditor InsertImage", "call SWDocumentEditor InsertText", "call SWD_UI_TextElement#1 OnPointerClick", "call SWDocumentEditor EditActiveText",
				"set SWD_TextEditor Input a bb\\nccc d", "call SWD_TextEditor Apply", "call SWDocumentEditor ConvertToTable",
				"call SWDocumentEditor Save", "show");
			File.Delete(file);
			// Cells are padded to the widest cell of each column: "ccc" makes the first column 3
			// wide plus a space, and "bb" makes the second 2 wide.
			Assert.Contains(@"text Text: a   | bb\n----+---\nccc | d", o);
			Assert.Contains("field Code: {", o);

			// Loaded twice: the second time over the first load's elements, from its own save.
			foreach (var first in new[] { true, false })
			{
				// The first pass only waits. The second saves first, so it reloads what the first
				// load produced.
				Run(first ? "wait 1" : "call SWDocumentEditor Save", "call SWDEditorView EditCode");
				var doc = SWDocumentEditor.Instance;
				Assert.Equal("Title", doc.TitlePlaceholder.GetComponentInChildren<SWD_UI_TextElement>().Text);
				var els = doc.GetComponentsInChildren<SWD_ElementBase>();
				// Only one image element exists, so the missing-file URL added none.
				Assert.Equal(new[] { "SWD_UI_SchemeElement", "SWD_UI_ImageElement", "SWD_UI_TextElement" }, els.Select(e => e.GetType().Name));
				Assert.Contains("Gate_And", ((SWD_UI_SchemeElement)els[0]).Scheme);
				Assert.Equal("Click to load scheme (s)", ((SWD_UI_TextElement)els[0]).Text);
				// Height 3 is the height of the PNG written above.
				Assert.Equal(3, ((SWD_UI_ImageElement)els[1]).Picture.sprite.texture.height);
				Assert.Equal("a   | bb\n----+---\nccc | d", ((SWD_UI_TextElement)els[2]).Text);
			}
		}

		[Fact]
		public void ScreenshotHasTheWatermarkTopRight()
		{
			var file = Path.GetTempFileName();
			Run("call SaveToPng GetPicture");
			var last = All<SaveToPng>()[0].Screenshot.sprite;
			Run("call SaveToPng GetPicture", "png SaveToPng Screenshot " + file);
			Assert.True(last == null && last.texture == null);
			var bytes = File.ReadAllBytes(file);
			File.Delete(file);
			var img = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlue);
			// Reading the same bytes as RGBA shows that every alpha byte is 255.
			Assert.True(ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha).Data.Where((b, i) => i % 4 == 3).All(a => a == 255));
			Assert.Equal((800, 480), (img.Width, img.Height));
			var bg = Camera.main.backgroundColor;
			var want = new[] { bg.r, bg.g, bg.b }.Select(f => f * 255).ToArray();
			Assert.Empty(Enumerable.Range(0, 800 * 480).Where(p =>
			{
				// The box covers columns 726–789 and rows 10–25 of 800-wide data, for example p =
				// 8726 → row 10, column 726. Those pixels must be white and all others the camera
				// background within 1. Take(3) limits any failure report to three pixels.
				bool mark = p % 800 >= 726 && p % 800 < 790 && p / 800 >= 10 && p / 800 < 26;
				return Enumerable.Range(0, 3).Any(i => System.Math.Abs(img.Data[p * 3 + i] - (mark ? 255 : want[i])) > 1);
			}).Take(3));
		}

		[Fact]
		public void MenuClosesOnlyOnAReleaseOutside()
		{
			var panel = EngineHost.Hierarchy(true).First(g => g.name == "MenuPanel");
			// A press and release at x 100 keep the panel open, and the same gesture at x 600
			// closes it.
			Run("call MenuPanel SetActive true", "move 100 240", "press 100 240", "release 100 240", "wait 2");
			Assert.True(panel.activeSelf);
			Run("move 600 240", "press 600 240", "release 600 240");
			Assert.False(panel.activeSelf);
		}

		[Fact]
		public void InfoShowsHelpDocumentWhoseSchemeLoads()
		{
			var doc = Run("call ComponentLibraryHandle#0 ShowInfo", "show");
			Assert.Contains("text Text: 2-bit Multiplexer", doc);
			Assert.Contains("Click to load scheme", doc);
			// The help page alone places no components until its scheme is clicked, and the click
			// then hides the editor view.
			Assert.Empty(All<VelsaVio.ComponentBase>());
			Assert.Contains("part Device_MUX ", Run("call SWD_UI_SchemeElement OnPointerClick", "wait 2", "show"));
			Assert.False(All<SWDEditorView>()[0].gameObject.activeSelf);
			foreach (var entry in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 24, 25 })
				Assert.Contains("Click to load scheme", Run("call ComponentLibraryHandle#" + entry + " ShowInfo", "show"));
		}
	}
}
