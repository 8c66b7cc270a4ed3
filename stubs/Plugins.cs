// Stand-ins for the plug-ins and services that the scripts use: SmartLocalization's LanguageManager (reads
// the language files shipped with src/), SIS's DBManager (billing: unpaid, only a test's own call records a
// purchase), GUI Animator (GEAnim, eGUIMove, GEAnimSystem: moving in shows, moving out hides), iTween
// (Hash, ValueTo, ColorTo), TouchControlsKit's InputManager (the on-screen DPad, a device: 0 unless the
// host sets it) and the ad service (Advertisement.Show records that an ad was shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization
{
	public class LanguageManager
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
		public static LanguageManager Instance { get; } = new LanguageManager();
		public event ChangeLanguageEventHandler OnChangeLanguage;
		Dictionary<string, string> texts;

		LanguageManager() { ChangeLanguage("en"); }

		public void ChangeLanguage(string languageCode)
		{
			texts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "lang", languageCode + ".txt"))
				.Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key) { return texts.TryGetValue(key, out var v) ? v : null; }
	}
}

namespace SIS
{
	public class DBManager : MonoBehaviour
	{
		static DBManager instance;
		static HashSet<string> purchases = new HashSet<string>();
		void Awake() { instance = this; }
		public static DBManager GetInstance() { return instance; }
		public void Init() { }
		public static void ClearAll() { purchases.Clear(); }
		public static bool isPurchased(string id) { return purchases.Contains(id); }
		/// <summary>For a test's own call only: nothing in the game or the example buys.</summary>
		public static void RecordPurchase(string id) { purchases.Add(id); }
	}
}

namespace TouchControlsKit
{
	public static class InputManager
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string controllerName, string axisName)
		{
			return axes.TryGetValue(controllerName + "." + axisName, out var v) ? v : 0;
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show() { Engine.shown.Add("ad"); }
	}
}

public enum eGUIMove { Self, SelfAndChildren }

public class GEAnimSystem
{
	public static GEAnimSystem Instance { get; } = new GEAnimSystem();
	public bool m_AutoAnimation;
}

public class GEAnim : MonoBehaviour
{
	public void MoveIn(eGUIMove move) { Move(move, true); }
	public void MoveOut(eGUIMove move) { Move(move, false); }
	void Move(eGUIMove move, bool show)
	{
		gameObject.SetActive(show);
		if (move == eGUIMove.SelfAndChildren)
			foreach (var c in transform.children.ToList()) c.GetComponent<GEAnim>()?.Move(move, show);
	}
}

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutCubic }
	float delay, time, elapsed;
	Action<float> apply;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Number(args, "from", 0), to = Number(args, "to", 1);
		Add(target, args, k => target.SendMessage((string)args["onupdate"], from + (to - from) * k));
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		var text = target.GetComponent<Text>();
		Color from = text.color, to = (Color)args["color"];
		Add(target, args, k => text.color = Color.Lerp(from, to, k));
	}

	static float Number(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	static void Add(GameObject target, Hashtable args, Action<float> apply)
	{
		var t = target.AddComponent<iTween>();
		t.delay = Number(args, "delay", 0);
		t.time = Number(args, "time", 1);
		t.apply = apply;
		t.oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float k = Math.Min((elapsed - delay) / time, 1);
		apply(k < 0.5f ? 4 * k * k * k : 1 - (float)Math.Pow(2 - 2 * k, 3) / 2);
		if (k < 1) return;
		if (oncomplete != null) SendMessage(oncomplete);
		Destroy(this);
	}
}
