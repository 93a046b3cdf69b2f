// Stand-in for the studio's web server (a game's server: not rebuilt, a plain stand-in), listening on 127.0.0.1 only.
// It answers CheckCharacterServer's request with the bonus characters of a data file read at start, prints each
// analytics hit (GoogleAnalyticsHelper's /__utm.gif?...) and answers it with an empty 200; any other path is a 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public class StudioServer
{
	/// <summary>The end of the characters request's path (the game's URL names the game before it).</summary>
	public const string CharactersPath = "/manager/game.php";
	/// <summary>Each request received, as its path and query.</summary>
	public readonly List<string> Requests = new List<string>();
	public Action<string> Output = Console.WriteLine;
	/// <summary>The reply to the characters request (set from the data file by Start; tests may change it).</summary>
	public string Characters = "";
	HttpListener listener;

	/// <summary>The reply built from one "id available" a line ('#' starts a comment): {"arrObjInfo":[{"id":"4","available":"1"},...]}.</summary>
	public static string ReadCharacters(string dataFile)
	{
		var items = File.ReadAllLines(dataFile)
			.Select(l => l.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			.Where(w => w.Length >= 2)
			.Select(w => "{\"id\":\"" + w[0] + "\",\"available\":\"" + w[1] + "\"}");
		return "{\"arrObjInfo\":[" + string.Join(",", items) + "]}";
	}

	public void Start(int port, string dataFile)
	{
		Characters = ReadCharacters(dataFile);
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Output("studio server on http://127.0.0.1:" + port + "/, characters " + Characters);
		listener.BeginGetContext(Received, listener);
	}

	public void Stop()
	{
		if (listener != null) listener.Close();
		listener = null;
	}

	void Received(IAsyncResult result)
	{
		var l = (HttpListener)result.AsyncState;
		HttpListenerContext c;
		try { c = l.EndGetContext(result); l.BeginGetContext(Received, l); }
		catch (Exception) { return; } // stopped
		string request = c.Request.RawUrl;
		lock (Requests) Requests.Add(request);
		string path = c.Request.Url.AbsolutePath;
		byte[] body = new byte[0];
		bool characters = path.EndsWith(CharactersPath);
		if (characters) body = Encoding.UTF8.GetBytes(Characters);
		else if (path != "/__utm.gif") c.Response.StatusCode = 404;
		Output((characters ? "characters " : path == "/__utm.gif" ? "analytics " : "404 ") + request);
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}
}
