// Shared helpers: boot the game as the Unity player does. Engine state is static: no parallel runs.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameFixture {
	// A prefs file (the save) in a new temp folder.
	public static string NewPrefs () {
		return Path.Combine (Directory.CreateTempSubdirectory ("game").FullName, "prefs.json");
	}

	// A fresh save unless one is given; ends on the title screen.
	public static void Boot (string prefsFile = null) {
		Driver.Reset (prefsFile ?? NewPrefs ());
		Driver.LoadScene ("Boot");
		Driver.Wait (6);
		Driver.cellSize = gameManager.block_size;
	}
}
