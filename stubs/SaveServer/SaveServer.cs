// Stands in for the save-data server that UICloud posts to: an HTTP server on 127.0.0.1 with the two
// pages /datamanager/upload.php and download.php, keeping each name's password and play data in a folder.
// Run: dotnet run --project stubs/SaveServer -- [PORT] [FOLDER]   (default 8787, ~/.dungeon-saveserver)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class SaveServer : IDisposable
{
	// The access code and game id that the UICloud prefab sends.
	public const string ACCESSPASS = "ACCESS-0000";
	public const string GAMEID = "dungeon";

	readonly HttpListener listener = new HttpListener();
	readonly string file;
	readonly Dictionary<string, string[]> saves;	// name -> { password, play data }

	public SaveServer(int port, string folder)
	{
		Directory.CreateDirectory(folder);
		file = Path.Combine(folder, "saves.json");
		saves = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); }
			catch (Exception) { return; }
			string answer = Answer(c.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
			if (answer == null) c.Response.StatusCode = 404;
			else c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
			c.Response.Close();
		}
	}

	// One request at a time (Serve's one thread). NEWRESIST or UPDATED for an upload, <DOWNLOAD> and the data for a download, or an ERROR text.
	string Answer(string page, NameValueCollection form)
	{
		if (page != "/datamanager/upload.php" && page != "/datamanager/download.php") return null;
		if (form["ACCESSPASS"] != ACCESSPASS || form["GAMEID"] != GAMEID) return "ERROR01\nWrong access code";
		saves.TryGetValue(form["NAME"], out string[] save);
		if (save != null && save[0] != form["PASS"]) return "ERROR02\nWrong password";
		if (page == "/datamanager/download.php") return save == null ? "ERROR03\nNo data for this name" : "<DOWNLOAD>" + save[1];
		saves[form["NAME"]] = new[] { form["PASS"], form["PLAYDATA"] };
		File.WriteAllText(file, JsonSerializer.Serialize(saves));
		return save == null ? "NEWRESIST" : "UPDATED";
	}

	public void Dispose() { listener.Close(); }

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
		string folder = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon-saveserver");
		using (new SaveServer(port, folder))
		{
			Console.WriteLine("Save-data server on http://127.0.0.1:" + port + "/, keeping the saves in " + folder);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
