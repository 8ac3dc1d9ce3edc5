// Stand-in for the Unity player: boots the Boot scene, then reads commands one a line from standard
// input, each followed by one frame (see README.md). Log lines print as they come.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program {
	static void Main () {
		Driver.echo = true;
		string prefs = Environment.GetEnvironmentVariable ("UNITY_PREFS");
		if (string.IsNullOrEmpty (prefs)) {
			prefs = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".dungeon-prefs.json");
		}
		Driver.Reset (prefs);
		Driver.LoadScene ("Boot");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) {
				continue;
			}
			string arg = w.Length > 1 ? w[1] : null;
			string rest = w.Length > 2 ? w[2] : null;
			string print = null;
			try {
				switch (w[0]) {
				case "quit": return;
				case "click": Driver.Click (arg, rest); break;
				case "press": Driver.Press (arg); break;
				case "release": Driver.Release (arg); break;
				case "toggle": Driver.Click (arg); break;
				case "type": Driver.Type (arg, rest ?? ""); break;
				case "tap": Driver.Tap (); break;
				case "wait": Driver.Wait (float.Parse (arg, CultureInfo.InvariantCulture)); print = "screen"; break;
				case "screen": print = "screen"; break;
				case "world": print = "world"; break;
				default: Console.WriteLine ("unknown command: " + w[0]); continue;
				}
				Driver.Step (1);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
			// Map cells are BLOCK_SIZE apart once the Boot scene has set it.
			if (gameManager.block_size > 0) {
				Driver.cellSize = gameManager.block_size;
			}
			if (print == "screen") {
				Console.WriteLine (Driver.Screen ());
			} else if (print == "world") {
				Console.WriteLine (Driver.World ());
			}
		}
	}
}
