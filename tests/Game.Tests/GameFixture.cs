// Shared helpers: boot the game as the Unity player does. Engine state is static: no parallel runs.
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameFixture {
	// A prefs file (the save) in a new temp folder.
	public static string NewPrefs () {
		return Path.Combine (Directory.CreateTempSubdirectory ("game").FullName, "prefs.json");
	}

	// A fresh save unless one is given, and the same random draws each run; ends on the title screen.
	public static void Boot (string prefsFile = null) {
		Driver.Reset (prefsFile ?? NewPrefs ());
		Random.InitState (1);
		Driver.LoadScene ("Boot");
		Driver.Wait (6);
		Driver.cellSize = gameManager.block_size;
	}

	// The next rewarded video: none ready when Failed, else one that ends with that result (Boot resets it).
	public static void Ad (ShowResult result) {
		Advertisement.testReady = result != ShowResult.Failed;
		Advertisement.testResult = result;
	}

	// Boot, New game, the story's Next and a tap on the tutorial: ends in Town1 with UIPlayer.
	public static void NewGame (string prefsFile = null) {
		Boot (prefsFile);
		Driver.Click ("UITitle/buttonobj/buttonNewgame");
		Driver.Wait (3);
		Driver.Click ("UIStory/Next");
		Driver.Wait (2);
		Driver.Tap ();
		Driver.Wait (1);
	}
}
