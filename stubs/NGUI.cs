// Stand-in for the NGUI library: labels, a tween and the language file, drawing nothing.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class UILabel : Component
{
	string label;
	Color tint;

	public string text { get { return label; } set { label = value; Debug.Log(gameObject.name + ": " + value); } }
	public Color color { get { return tint; } set { tint = value; Debug.Log(gameObject.name + (value.a > 0 ? " visible" : " invisible")); } }
}

public class UITweener : Component
{
	public bool playing;

	public void Reset() { playing = false; }
	public void Play(bool forward) { playing = true; Debug.Log(gameObject.name + " tween plays"); }
}

// Reads "KEY = value" lines from the language file beside the built program.
public class Localization
{
	public static Localization instance = new Localization();
	System.Collections.Generic.Dictionary<string, string> values = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "English.txt"))
		.Select(l => l.Split(" = ", 2)).ToDictionary(kv => kv[0], kv => kv[1]);

	public string Get(string key) { return values.TryGetValue(key, out var value) ? value : key; }
}
