// Stand-in for the web page hosting the game: Application.ExternalCall lands here. It records
// every call and prints what the game sends to console.log.
using System.Collections.Generic;
using UnityEngine;

public static class WebPage
{
	/// <summary>Every call the game made, as "function(arg, arg...)".</summary>
	public static readonly List<string> calls = new List<string>();

	static WebPage()
	{
		Engine.onReset += calls.Clear;
	}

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
	}
}
