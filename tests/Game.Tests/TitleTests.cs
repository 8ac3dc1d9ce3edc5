/*
 * Checks the start-up sequence and the title screen. It covers the fiction notice, the three title
 * buttons, Continue without a save, and the cloud panel's refusal, its upload confirmation and its
 * offline error.
 */
using UnityEngine;
using Xunit;

public class TitleTests {
	const string Buttons = "UITitle/buttonobj/";

	[Fact]
	public void StartShowsNoticeThenTitle () {
		// Booted by hand rather than with GameFixture.Boot, so the notice can be seen at 2
		// seconds; 2 + 4 seconds matches Boot's 6-second wait to the title.
		Driver.Reset (GameFixture.NewPrefs ());
		Driver.LoadScene ("Boot");
		Driver.Wait (2);
		Assert.Contains ("gameManager/Canvas/Info: " + dataManager.findLocalText ("fiction"), Driver.Screen ());
		Driver.Wait (4);
		Assert.Equal ("Title", Driver.scene);
		foreach (string b in new[] { "buttonContinue", "buttonNewgame", "buttoncloud" }) {
			Assert.Contains ("[button] " + Buttons + b, Driver.Screen ());
		}
	}

	[Fact]
	public void ContinueWithoutSaveOnlyPlaysError () {
		GameFixture.Boot ();
		// The log is cleared after boot, so any error sound must come from Continue.
		Driver.Log.Clear ();
		Driver.Click (Buttons + "buttonContinue");
		Driver.Wait (4);
		Assert.Contains ("play error", Driver.Log);
		Assert.DoesNotContain ("play start", Driver.Log);
		Assert.Equal ("Title", Driver.scene);
		Assert.DoesNotContain ("UIDialog", Driver.Screen ());
	}

	[Fact]
	public void CloudRefusesEmptyIdAndAsksBeforeUpload () {
		GameFixture.Boot ();
		Driver.Click (Buttons + "buttoncloud");
		Driver.Step ();
		// A password with no id: upload plays the error sound and opens no dialog.
		Driver.Type ("UICloud(Clone)/pass", "secret");
		Driver.Log.Clear ();
		Driver.Click ("UICloud(Clone)/upload");
		Driver.Step ();
		Assert.Contains ("play error", Driver.Log);
		Assert.DoesNotContain ("UIDialog", Driver.Screen ());

		Driver.Type ("UICloud(Clone)/id", "alice");
		Driver.Click ("UICloud(Clone)/upload");
		Driver.Step ();
		string screen = Driver.Screen ();
		Assert.Contains ("[button] UIDialog(Clone)/Dialog/Yes", screen);
		Assert.Contains ("[button] UIDialog(Clone)/Dialog/No", screen);
		Assert.DoesNotContain ("Dialog/Ok", screen);
		Driver.Click ("UIDialog(Clone)/Dialog/No");
		Driver.Step ();
		Assert.DoesNotContain ("UIDialog", Driver.Screen ());
		Assert.Contains ("[button] UICloud(Clone)/upload", Driver.Screen ());
	}

	[Fact]
	public void CloudOfflineShowsNetworkError () {
		GameFixture.Boot ();
		// Offline is set after boot, so the title still loads and only the cloud press runs
		// offline.
		Driver.offline = true;
		Driver.Log.Clear ();
		Driver.Click (Buttons + "buttoncloud");
		Driver.Step ();
		Assert.Contains ("play error", Driver.Log);
		string screen = Driver.Screen ();
		Assert.Contains ("UIDialog(Clone)/Dialog/Title: ネットワークエラー", screen);
		Assert.Contains ("[button] UIDialog(Clone)/Dialog/Ok", screen);
		Assert.DoesNotContain ("UICloud", screen);
	}
}
