// The cloud save screen against the save-data server stand-in, started on a free loopback port.
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class CloudTests {
	const string Cloud = "UICloud(Clone)/";
	/// <summary>
	/// Shared by StartServer and OpenCloud, so OpenCloud points the game at whichever port the last
	/// StartServer chose, even after that server is disposed.
	/// </summary>
	static int port;

	// A new server with an empty folder on a free port.
	static SaveServer StartServer () {
		// Port 0 lets the system pick a free loopback port, and the listener is stopped at once so
		// the save server can bind that same number.
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop ();
		return new SaveServer (port, Directory.CreateTempSubdirectory ("saves").FullName);
	}

	// From the title, with savedata.example pointed at the server.
	static void OpenCloud () {
		// WWW sends every URL through Driver.MapUrl, so the game's requests to savedata.example
		// reach the local server instead.
		Driver.hosts ["savedata.example"] = "http://127.0.0.1:" + port;
		Driver.Click ("UITitle/buttonobj/buttoncloud");
		Driver.Step ();
	}

	// Types the login, presses the button and Yes; returns the screen with the answer, then closes it.
	static string Send (string button, string id, string pass) {
		Driver.Type (Cloud + "id", id);
		Driver.Type (Cloud + "pass", pass);
		Driver.Click (Cloud + button);
		Driver.Click ("UIDialog(Clone)/Dialog/Yes");
		// The step after Yes lets the request's answer dialog appear before the screen is read,
		// and Ok then closes it so the next Send starts clean.
		Driver.Step ();
		string screen = Driver.Screen ();
		Driver.Click ("UIDialog(Clone)/Dialog/Ok");
		Driver.Step ();
		return screen;
	}

	[Fact]
	public void UploadStoresPlayDataAndKeepsLogin () {
		string prefs = GameFixture.NewPrefs ();
		GameFixture.NewGame (prefs);
		GameFixture.Boot (prefs);
		using (StartServer ()) {
			OpenCloud ();
			Assert.Contains ("アップロードが完了しました", Send ("upload", "hero1", "pw"));
			Assert.Contains ("play equip", Driver.Log);
		}
		// Booting again from the same prefs after the server is gone shows that the id and
		// password typed earlier were kept with those prefs.
		GameFixture.Boot (prefs);
		OpenCloud ();
		Assert.Contains ("[input] " + Cloud + "id: hero1\n[input] " + Cloud + "pass: pw", Driver.Screen ());
	}

	[Fact]
	public void DownloadReplacesPlayDataThenContinuePlaysIt () {
		string prefs = GameFixture.NewPrefs ();
		GameFixture.NewGame (prefs);
		// The gold is saved before the upload so the uploaded data carries 1234, which the
		// download later has to bring back.
		gameManager.playData.gold = 1234;
		dataManager.SavePlaydata ();
		GameFixture.Boot (prefs);
		using (StartServer ()) {
			OpenCloud ();
			Send ("upload", "hero1", "pw");
			// A boot without the prefs starts from empty data, so the later 1234 can only come
			// from the download.
			GameFixture.Boot ();
			OpenCloud ();
			// The download button only appears once gameManager.downloaddata is set, so the screen
			// is left and reopened after setting it.
			Assert.DoesNotContain ("button_download", Driver.Screen ());
			Driver.Click (Cloud + "back");
			gameManager.downloaddata = true;
			OpenCloud ();
			Assert.Contains ("ダウンロードが完了しました", Send ("button_download", "hero1", "pw"));
		}
		Assert.Equal (1234, dataManager.LoadPlaydata ().gold);
		Driver.Click (Cloud + "back");
		Driver.Click ("UITitle/buttonobj/buttonContinue");
		Driver.Wait (4);
		Assert.Equal ("Dungeon", Driver.scene);
		Assert.Contains ("1234 G", Driver.Screen ());
	}

	[Fact]
	public void ServerRefusalsShowTheirErrorAndNoServerOnlyLogs () {
		GameFixture.Boot ();
		gameManager.downloaddata = true;
		using (StartServer ()) {
			OpenCloud ();
			// An id the server has never seen gets an ERROR dialog with an Ok button rather than a
			// success message.
			string screen = Send ("button_download", "nobody", "pw");
			Assert.Contains ("UIDialog(Clone)/Dialog/Info: ERROR", screen);
			Assert.Contains ("[button] UIDialog(Clone)/Dialog/Ok", screen);
			Assert.Contains ("play error", Driver.Log);
			Send ("upload", "hero1", "pw");
			// The upload just before creates hero1, so the wrong password here is refused.
			Assert.Contains ("Dialog/Info: ERROR", Send ("upload", "hero1", "bad"));

			// With an empty id no request is made: only an error is logged and no dialog opens.
			Driver.Type (Cloud + "id", "");
			Driver.Log.Clear ();
			Driver.Click (Cloud + "button_download");
			Driver.Step ();
			Assert.Contains ("play error", Driver.Log);
			Assert.DoesNotContain ("UIDialog", Driver.Screen ());
		}
		// The server is disposed by now, so the upload goes to a port with nothing listening; the
		// connecting text shows until the step, then the failure is only logged.
		Driver.Type (Cloud + "id", "hero1");
		Driver.Click (Cloud + "upload");
		Driver.Click ("UIDialog(Clone)/Dialog/Yes");
		Assert.Contains (Cloud + "connecting/Text", Driver.Screen ());
		Driver.Step ();
		Assert.Contains (Driver.Log, line => line.StartsWith ("www Error:"));
		Assert.DoesNotContain ("connecting", Driver.Screen ());
		Assert.DoesNotContain ("UIDialog", Driver.Screen ());
	}
}
