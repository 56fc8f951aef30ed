using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test starts the example's own scene, with player prefs in a file of its own.</summary>
	public abstract class SceneTest : IDisposable
	{
		protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

		protected SceneTest() { Host.Start(Prefs); }

		public void Dispose() { File.Delete(Prefs); }

		/// <summary>Runs example commands; nothing may throw.</summary>
		protected static string Run(params string[] commands)
		{
			var output = Host.Run(commands);
			Assert.DoesNotContain("Exception", output);
			return output;
		}

		/// <summary>Long-presses library entry N of the category and drops the part at screen X Y.</summary>
		protected static void Place(int category, int entry, float x, float y)
		{
			Run("call ComponentLibrary Show", "call ComponentLibrary Sort " + category, "call ComponentLibraryHandle#" + entry + " OnPointerDown",
				"wait 25", $"move {x} {y}", $"release {x} {y}", "wait 15");
		}

		/// <summary>The show line of the Nth part of that type.</summary>
		protected static string Part(string type, int n = 0)
		{
			return Run("show").Split('\n').Where(l => l.StartsWith("part " + type + " ")).ElementAt(n);
		}

		/// <summary>Pin I of a part's show line: its id, its state and its screen position.</summary>
		protected static (string id, string state, string x, string y) Pin(string partLine, int i)
		{
			var m = Regex.Matches(partLine, @"(\w{8}):(?:in|out):(\w+)@([\d.-]+),([\d.-]+)")[i];
			return (m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value);
		}

		/// <summary>Drags the pointer from one screen point to another: a wire from a pin, a move, or a pan.</summary>
		protected static string Drag(object x1, object y1, object x2, object y2)
		{
			return Run(FormattableString.Invariant($"move {x1} {y1}"), FormattableString.Invariant($"press {x1} {y1}"),
				FormattableString.Invariant($"move {x2} {y2}"), FormattableString.Invariant($"release {x2} {y2}"), "wait 15");
		}

		protected static string Wire((string id, string state, string x, string y) from, (string id, string state, string x, string y) to)
		{
			return Drag(from.x, from.y, to.x, to.y);
		}

		/// <summary>A press and release without a drag at the screen point.</summary>
		protected static void Tap(object x, object y)
		{
			var p = FormattableString.Invariant($"{x} {y}");
			Run("move " + p, "press " + p, "release " + p, "wait 15");
		}
	}
}
