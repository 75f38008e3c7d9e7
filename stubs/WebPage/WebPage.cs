// Stand-in for the web page hosting the game: Application.ExternalCall lands here. It records
// every call and prints what the game sends to console.log. It plays the page's side of the
// online account: it answers config requests, signs the player in when the game shows
// the login, keeps what SetState sends in WebPage.xml in the save folder (its server side) and
// hands it back on GetState, answers GetToken with a token signed by the host's signer, and fails
// on demand. Its replies reach the game's account object at the start of the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class WebPage
{
	/// <summary>Every call the game made, as "function(arg, arg...)".</summary>
	public static readonly List<string> calls = new List<string>();

	/// <summary>The config variables the page gives (an unknown one is answered empty).</summary>
	public static readonly Dictionary<string, string> config = new Dictionary<string, string>();

	/// <summary>The token checksum under the page's key; the host hands it (the game's own checksum).</summary>
	public static Func<string, string> sign;

	const string Member = "player";
	static List<Action> s_replies = new List<Action>();
	static int s_tokens;

	static WebPage()
	{
		Engine.onReset += () => { calls.Clear(); config.Clear(); s_replies.Clear(); s_tokens = 0; };
		Engine.onFrameStart += Deliver;
	}

	static string StatePath { get { return Path.Combine(PlayerPrefs.folder, "WebPage.xml"); } }

	/// <summary>An argument as the page receives it: its text (a list arrives as its type name).</summary>
	static string Format(object arg)
	{
		return arg == null ? "null" : arg.ToString();
	}

	public static void ExternalCall(string functionName, object[] args)
	{
		List<string> parts = new List<string>();
		foreach (object a in args) parts.Add(Format(a));
		string call = functionName + "(" + string.Join(", ", parts.ToArray()) + ")";
		calls.Add(call);
		if (functionName == "console.log") System.Console.WriteLine("[page] " + string.Join(" ", parts.ToArray()));

		switch (functionName)
		{
			case "legoAPI.GetConfigVariable":
				string value;
				config.TryGetValue(parts[0], out value);
				Reply("GetConfigVariableResponse", parts[0] + ";" + value);
				break;
			case "showLegoLogin":
				Reply("LoggedIn", Member);
				Reply("onLoggedIn", "signed in as " + Member);
				break;
			case "legoAPI.SetState":
				File.WriteAllText(StatePath, parts[0]);
				System.Console.WriteLine("[page] state kept");
				break;
			case "legoAPI.SetHighScore":
				System.Console.WriteLine("[page] high score " + parts[0] + " with token " + parts[1]);
				break;
			case "legoAPI.GetState":
				if (File.Exists(StatePath)) Reply("SetStateFromData", File.ReadAllText(StatePath));
				break;
			case "legoAPI.GetToken":
				string token = "t" + ++s_tokens;
				string checksum = sign == null ? string.Empty : sign(token);
				Reply("SetToken", "callback:" + parts[0] + ";data:" + parts[1] + ";token:" + token + ";checksum:" + checksum + ";");
				break;
		}
	}

	/// <summary>The page's service fails: it sends OnServiceFail.</summary>
	public static void Fail()
	{
		Reply("OnServiceFail", null);
	}

	static void Reply(string method, string value)
	{
		s_replies.Add(() =>
		{
			GameObject api = GameObject.Find("LegoAPI");
			if (api != null) api.SendMessage(method, value);
		});
	}

	static void Deliver()
	{
		List<Action> due = s_replies;
		s_replies = new List<Action>();
		foreach (Action reply in due) reply();
	}
}
