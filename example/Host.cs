// The host's part, in place of the Unity player: registers the scene builders, runs frames, takes typed
// commands and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Start()
	{
		Scenes.Register();
		Engine.Start("Menu");
		Engine.Step();
	}

	static void Frames(int count) { for (int i = 0; i < count && !Engine.quit; i++) Engine.Step(); }

	static float Number(string[] words, int i, float otherwise)
	{
		return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : otherwise;
	}

	/// <summary>click NAME | key KEY [frames] | dpad AXIS VALUE [frames] | wait SECONDS | gui LABEL | slider NAME VALUE</summary>
	public static void Do(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length < 2) return;
		int loads = Engine.loads;
		switch (w[0])
		{
			case "click":
				if (!Engine.Click(w[1])) Engine.shown.Add("no button to click: " + w[1]);
				Engine.Step();
				break;
			case "key":
				Engine.Hold(w[1], (int)Number(w, 2, 1));
				Frames((int)Number(w, 2, 1));
				break;
			case "dpad":
				InputManager.axes["DPad0." + w[1]] = Number(w, 2, 0);
				Frames((int)Number(w, 3, 1));
				InputManager.axes.Clear();
				break;
			case "wait":
				Frames((int)(Number(w, 1, 0) / Engine.step));
				break;
			case "gui":
				Engine.GuiClick(string.Join(" ", w.Skip(1)));
				Engine.Step();
				break;
			case "slider":
				Engine.Named(w[1]).GetComponent<Slider>().value = Number(w, 2, 0);
				break;
		}
		// A new scene is shown after its first frame, when its Start methods have run.
		if (Engine.loads != loads) Engine.Step();
	}

	public static string Screen()
	{
		var lines = new List<string> { "== " + Application.loadedLevelName + (Time.timeScale == 1 ? "" : "  (time x" + Time.timeScale.ToString("0.###") + ")") };
		lines.AddRange(Engine.Visible<Text>().Where(t => t.text != "").Select(t => "  " + t.name + ": " + t.text));
		lines.Add("  buttons: " + string.Join(" ", Engine.Visible<Button>().Select(b => "[" + b.name + (b.interactable ? "" : " (off)") + "]")));
		if (Engine.gui.Count > 0) lines.Add("  gui: " + string.Join(" ", Engine.gui));
		var player = GameObject.FindWithTag("Player");
		if (player) lines.Add("  helicopter at " + player.transform.position);
		lines.AddRange(Engine.shown.Select(s => "  shown: " + s));
		Engine.shown.Clear();
		if (Engine.quit) lines.Add("  (the program ends)");
		return string.Join(Environment.NewLine, lines) + Environment.NewLine;
	}

	static void Main()
	{
		// The links server stand-in listens where http_proxy points WWW, when that is this machine.
		var proxy = Environment.GetEnvironmentVariable("http_proxy");
		if (proxy != null && new Uri(proxy).IsLoopback) LinksServer.Start(System.IO.Path.Combine(AppContext.BaseDirectory, "site"), new Uri(proxy).Port);
		Start();
		Console.Write(Screen());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Do(line);
			Console.Write(Screen());
		}
	}
}
