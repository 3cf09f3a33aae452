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
		// The file key comes from a SaveLoadData component's Awake, in each scene that saves.
		SaveLoadData.cryptWord = null;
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

	/// <summary>The control of the last GUI pass with that text (any text for null), or null.</summary>
	public static GUI.Drawn Drawn(string text, string kind = null)
	{
		return GUI.drawn.FindLast(d => (text == null || d.text == text) && (kind == null || d.kind == kind));
	}

	/// <summary>Clicks the drawn control with that text, in the next frame.</summary>
	public static void Press(string text)
	{
		GUI.Drawn d = Drawn(text);
		Assert.True(d != null, "no control '" + text + "' on the screen");
		Input.Click(d.rect.x + d.rect.width / 2, Screen.height - (d.rect.y + d.rect.height / 2));
		Engine.Frame();
	}

	/// <summary>Holds the mouse at a fraction of the n-th drawn slider for one frame.</summary>
	public static void Slide(int n, float fraction)
	{
		GUI.Drawn d = GUI.drawn.FindAll(x => x.kind == "Slider")[n];
		Input.MouseButton(0, true, new Vector3(d.rect.x + Math.Min(d.rect.width * fraction, d.rect.width - 0.5f), Screen.height - (d.rect.y + d.rect.height / 2), 0));
		Engine.Frame();
		Input.MouseButton(0, false, Input.mousePosition);
	}

	/// <summary>The main camera, looking along +z from (0, 0, z): 5 units to half the screen's height.</summary>
	public static GameObject MainCamera(float z = -5)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, z);
		return cam;
	}

	/// <summary>Where the main camera shows a world point on the screen (y up).</summary>
	public static Vector2 ScreenOf(Vector3 world) { return new Vector2(512 + world.x * 384 / 5, 384 + world.y * 384 / 5); }

	/// <summary>One touch at a screen point (y up from the bottom), in the next frame; it begins unless told otherwise.</summary>
	public static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began, float dx = 0)
	{
		Input.touches = new[] { new UnityEngine.Touch(new Vector2(x, y), phase, new Vector2(dx, 0)) };
	}

	/// <summary>Sends a collision message from other to the object, as the engine's physics did.</summary>
	public static void Hit(GameObject go, string message, GameObject other, Vector3 velocity = default(Vector3))
	{
		go.SendMessage(message, new Collision(other, velocity, new ContactPoint(go.transform.position, Vector3.up)), SendMessageOptions.DontRequireReceiver);
	}

	public static GameObject Tagged(string name, string tag, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.tag = tag;
		return go;
	}

	/// <summary>Runs frames until done() holds (a real request may take a while); false after ten seconds.</summary>
	public static bool Until(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done())
		{
			if (DateTime.Now > end) return false;
			System.Threading.Thread.Sleep(2);
			Engine.Frame();
		}
		return true;
	}

	public static string Saved(string file) { return SaveLoadData.LoadDataFromFile("", file); }

	public static void Save(string file, string data) { SaveLoadData.SaveDataToFile("", file, data); }
}
