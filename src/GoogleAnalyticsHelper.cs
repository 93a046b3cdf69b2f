/*
 * Sends usage events to Google Analytics by building a tracking-pixel URL from query parameters
 * and requesting it. Awake stores the singleton, keeps the object across scenes, configures
 * account and domain and logs a start event. Until Settings supplies a non-empty domain, every
 * send is dropped. The three-argument LogEvent sends only over a local-area connection; it fills
 * the page and category slots with fixed strings and passes the caller's category and action on as
 * action and label.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class GoogleAnalyticsHelper : MonoBehaviour
{
	static string accountid;
	static string studio = "GalbeLor";
	static string gameName = "99VidasOJogo";
	
	static string domain = string.Empty;
	
	/// <summary>
	/// Shared by all sends and cleared at the start of each one, so two sends must not overlap.
	/// </summary>
	private static Hashtable requestParams = new Hashtable();
	
	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(transform.gameObject);
		
		Settings("UA-XXXXXXXX-X", "http://www.gamestudio.example");
		LogEvent("Jogo_Iniciado", "Iniciado", 0);
	}
	// Singleton Pattern
	public static GoogleAnalyticsHelper instance;
	public static GoogleAnalyticsHelper Instance
	{
		get
		{
			return instance;
		}
	}
	
	public static string originalResolution;
	
	public static void Settings(string p_accountid, string p_domain)
	{
		domain = p_domain;
		accountid = p_accountid;
	}
	
	/// <summary>
	/// Logs an event to Google Analytics (category/action and optional: label, value)
	/// </summary>
	public static void LogEvent(string category, string action, int value)
	{
		// only send calls when connected to a web service else the game will lag
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
			LogEvent(studio, gameName, category, action, value);
	}
	
	/// <summary>
	/// With empty category and action no event fields are added, so only a page view is recorded;
	/// an empty page name becomes the loaded level's name.
	/// </summary>
	public static void LogPage(string page)
	{
		LogEvent(page, String.Empty, String.Empty, String.Empty, 0);
	}
	
	public static void LogEvent(string page, string category, string action, string opt_label, int opt_value)
	{
		if (domain.Length == 0)
		{
			return;
		}
		
		// rand and random serve both as cookie parts and as request and hit ids; date is whole
		// seconds since 1970 in local time.
		long rand = UnityEngine.Random.Range(10000000, 99999999);
		long random = UnityEngine.Random.Range(1000000000, 2000000000);
		long date = GetEpochTime();
		
		string equalsSign = "%3D";
		string pipe = "%7C";
		
		string cookie = rand + "." + random + "." + date + "." + date + "." + date + ".2" + WWW.EscapeURL(";") + WWW.EscapeURL("+");
		string cookie2 = "utmcsr" + equalsSign + "(direct)" + pipe + "utmccn" + equalsSign + "(direct)" + pipe + "utmcmd" + equalsSign + "(none)" + WWW.EscapeURL(";");
		string cookie_both = rand + "." + date + "2.2.2." + cookie2;
		
		if(page.Length == 0)
			page = Application.loadedLevelName;
		
		requestParams.Clear();
		
		requestParams.Add("utmwv", "4.6.5");
		requestParams.Add("utmn", random.ToString());
		requestParams.Add("utmhn", WWW.EscapeURL(domain));
		requestParams.Add("utmcs", "ISO-8859-1");
		requestParams.Add("utmsr", Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString());
		requestParams.Add("utmsc", "24-bit");
		requestParams.Add("utmul", "nl");
		requestParams.Add("utmje", "0");
		requestParams.Add("utmfl", "-");
		requestParams.Add("utmdt", WWW.EscapeURL(page));
		requestParams.Add("utmhid", random.ToString());
		requestParams.Add("utmr", "-");
		requestParams.Add("utmp", page);
		requestParams.Add("utmac", accountid);
		requestParams.Add("utmcc", "__utma" + equalsSign + cookie + "__utmz" + equalsSign + cookie_both);
		
		// Event fields are added only when both category and action are non-empty, and the value
		// appears only with a label, e.g. ("Menu","Open","Play",3) gives 5(Menu*Open*Play)(3).
		if(category.Length > 0 && action.Length > 0)
		{
			string utme = "5(" + category + "*" + action;
			
			if(opt_label.Length > 0)
			{
				utme += "*" + opt_label + ")(" + opt_value.ToString() + ")";
			}
			else
			{
				utme += ")";
			}
			
			requestParams.Add("utme", utme);
			requestParams.Add("utmt", "event");
		}
		
		ArrayList arr_params = new ArrayList();
		
		// Hashtable key order is not guaranteed, so the order of parameters in the URL can vary.
		foreach(string k in requestParams.Keys)
		{
			arr_params.Add(k + "=" + requestParams[k]);
		}
		
		string uri = "http://www.google-analytics.com/__utm.gif?" + string.Join("&", (string[])arr_params.ToArray(typeof(string)));
		
		// Blocks the calling thread until the request finishes or the deadline passes; the
		// response is never read.
		WWW www = new WWW(uri);
		var time = Time.realtimeSinceStartup + 10f; // 10 second timeout
		while(!www.isDone && Time.realtimeSinceStartup < time);
	}
	
	/// <summary>
	/// Counts whole seconds from the parsed 1970 start to the local time now; fractions of a second
	/// are dropped.
	/// </summary>
	static long GetEpochTime()
	{
		DateTime dtNow = DateTime.Now;
		DateTime epochStart = Convert.ToDateTime("1/1/1970 0:00:00 AM");
		TimeSpan elapsedTime = dtNow.Subtract(epochStart);
		long EpochTime = ((elapsedTime.Days * 24 + elapsedTime.Hours) * 60 + elapsedTime.Minutes) * 60 + elapsedTime.Seconds;
		
		return EpochTime;
	}
}
