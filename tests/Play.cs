using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the program, with its own save folder, as the README starts it.</summary>
public abstract class Play : IDisposable
{
	readonly string data = Directory.CreateTempSubdirectory().FullName;

	// Nothing listens there: the links server runs only where a test starts it.
	static Play() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9"); }

	protected Play()
	{
		Application.persistentDataPath = data;
		SIS.DBManager.ClearAll();
		Host.Start();
	}

	protected static void Do(params string[] commands) { foreach (var c in commands) Host.Do(c); }
	protected static GameObject Named(string name) { return Engine.Named(name); }
	protected static string Text(string name) { return Named(name).GetComponent<Text>().text; }
	protected static bool Shows(string name) { return Named(name) != null && Named(name).activeInHierarchy; }
	protected static GameController Game { get { return GameController.instance; } }

	public virtual void Dispose() { Directory.Delete(data, true); }
}
