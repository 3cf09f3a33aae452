// The host's part in the tests: a fresh engine with its own save folder, and scene objects made in code.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	public static void Fresh()
	{
		Engine.Reset();
		Debug.logged.Clear();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ball3d-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>A scene object with the given components, awake once made.</summary>
	public static GameObject Make(string name, params Type[] components)
	{
		GameObject go = null;
		Engine.Build(() =>
		{
			go = new GameObject(name);
			foreach (Type t in components) go.AddComponent(t);
		});
		return go;
	}

	public static string Saved(string file) { return SaveLoadData.LoadDataFromFile("", file); }

	public static void Save(string file, string data) { SaveLoadData.SaveDataToFile("", file, data); }
}
