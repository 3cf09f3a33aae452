/*
 * Tests the scrolling news ticker and the more-games carousel, which both read records from a news
 * file. That file is either the bundled one or a copy kept in last_cache under the persistent data
 * path, which is fetched again when the stored download date is old (four days in these tests) and
 * left alone when it is today. The ticker tests check the slide-in, the scroll speed, the
 * wrap-around, the Up and Down messages, and how cached files, pictures and bad file names are
 * handled. The carousel tests check record parsing, key and drag navigation, which planes are
 * shown and the store link. A last test checks that interstitials are requested on Awake and on
 * Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class NewsTickerTests
{
	/// <summary>
	/// The cache folder that the ticker and the carousel read from and download into.
	/// </summary>
	static string Cache { get { return Path.Combine(Application.persistentDataPath, "last_cache"); } }

	/// <summary>
	/// Builds a main camera and a news bar at y -6. The download url is assigned inside the
	/// Engine.Build callback right after AddComponent, so it is already set when the component
	/// begins.
	/// </summary>
	static ControlNewsScroll Ticker(string url)
	{
		Host.Make("Main Camera", typeof(Camera));
		GameObject bar = Host.Make("News");
		bar.transform.position = new Vector3(0, -6, 0);
		ControlNewsScroll news = null;
		Engine.Build(() => { news = bar.AddComponent<ControlNewsScroll>(); news.downloadUrl = url; });
		return news;
	}

	/// <summary>
	/// Returns the text of the last label drawn, which is the ticker's line.
	/// </summary>
	static string Shown() { return GUI.drawn.FindLast(d => d.kind == "Label").text; }

	/// <summary>
	/// Writes a 33-byte file made of fixed header bytes with w and h stored in one byte each. Sizes
	/// above 255 would wrap, but the sizes used here (64, 32 and 8) fit.
	/// </summary>
	static void Png(string path, int w, int h)
	{
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
		png[19] = (byte)w;
		png[23] = (byte)h;
		File.WriteAllBytes(path, png);
	}

	[Fact]
	public void BundledNewsComesUpScrollsAndHides()
	{
		Host.Fresh();
		// A last download dated today stops the ticker from fetching, and the url points at a port
		// nothing serves, so the bundled news is shown.
		PlayerPrefs.SetString("LastDownloadDate", DateTime.Today.ToString());
		ControlNewsScroll news = Ticker("http://127.0.0.1:1/news");
		Engine.Frame();
		Assert.Equal("Welcome to the labyrinth! Roll on, new levels are on their way.", Shown());
		Engine.Run(0.5f);
		// The bar rises from -6 by about 2 units a second: near -5 after 0.5 s, and it stops at
		// -4.
		Assert.InRange(news.transform.position.y, -5.1f, -4.9f);
		Engine.Run(1f);
		Assert.Equal(-4f, news.transform.position.y);
		GUI.Drawn label = GUI.drawn.FindLast(d => d.kind == "Label");
		// The label's width is 10 units per character.
		Assert.Equal(Shown().Length * 10, label.rect.width);
		// At scrollSpeed 200 the label moves 200 units left each second, so it sits near x -198
		// after one second.
		news.scrollSpeed = 200;
		Engine.Run(1f);
		float x = GUI.drawn.FindLast(d => d.kind == "Label").rect.x;
		Assert.InRange(x, -201f, -195f);
		// Once the label has left on the left, it wraps back in beyond x 300 and keeps the same
		// speed.
		Engine.Run(3.5f);
		x = GUI.drawn.FindLast(d => d.kind == "Label").rect.x;
		Assert.True(x > 300);
		Engine.Run(1f);
		Assert.InRange(GUI.drawn.FindLast(d => d.kind == "Label").rect.x, x - 201f, x - 195f);
		// Down hides the ticker; Up brings it back.
		news.SendMessage("Down");
		Engine.Frame();
		Assert.Empty(GUI.drawn);
		news.SendMessage("Up");
		Engine.Frame();
		Assert.NotEmpty(GUI.drawn);
		// No download happened, so nothing was cached.
		Assert.Empty(Directory.Exists(Cache) ? Directory.GetFiles(Cache) : new string[0]);
	}

	[Fact]
	public void StaleCacheIsReplacedFromTheServer()
	{
		// A temporary site folder served by GameServer holds news with three moregame records: one
		// whose picture is absent, one with rock.png, and one whose file name points outside the
		// folder.
		string site = Path.Combine(Path.GetTempPath(), "ball3d-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(site, "news"));
		File.WriteAllText(Path.Combine(site, "news", "news.txt"),
			"news = <t>^4Fresh^- news</t>\n[moregame]\n{\nname = <t>Gone</t>\nfilename = gone\n}\n[moregame]\n{\nname = <t>Rock Roll</t>\nfilename = rock\n}\n[moregame]\n{\nname = <t>Bad</t>\nfilename = ../../outside\n}\n");
		Png(Path.Combine(site, "news", "rock.png"), 64, 32);
		using (GameServer server = new GameServer(site))
		{
			Host.Fresh();
			Directory.CreateDirectory(Cache);
			File.WriteAllText(Path.Combine(Cache, "news.txt"), "news = <t>Cached news</t>\n");
			Png(Path.Combine(Cache, "old.png"), 8, 8);
			// A download date four days old starts a refresh, yet this ticker still shows the
			// cached text; the fetched news appears only in a ticker created afterwards.
			PlayerPrefs.SetString("LastDownloadDate", DateTime.Today.AddDays(-4).ToString());
			Ticker(server.Url + "news");
			Engine.Frame();
			Assert.Equal("Cached news", Shown());
			// After one frame, the stored date is already today.
			Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("LastDownloadDate", "none"));
			Assert.True(Host.Until(() => Debug.logged.Contains("save image: rock")));
			// The missing picture is not cached.
			Assert.Equal(new[] { "news.txt", "rock.png" }, Array.ConvertAll(Directory.GetFiles(Cache), Path.GetFileName).OrderBy());
			// The ../../outside name is rejected with a logged error, and no file is written
			// beside the data folder.
			Assert.Contains("ControlNewsScroll::DownloadNews invalid image file name: ../../outside", Debug.logged);
			Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "outside.png")));
			// A new scene and a new ticker read the refreshed cache.
			Engine.LoadNow("Menu");
			Ticker(server.Url + "news");
			Engine.Frame();
			Assert.Equal("Fresh news", Shown());
			// Within three days nothing is fetched; a server error stops the download.
			System.Threading.Thread.Sleep(200);
			Engine.Run(0.2f);
			Assert.Single(Debug.logged.FindAll(l => l == "save image: rock"));
			// With an old date again and a path the server lacks, the test waits for the logged
			// download error.
			PlayerPrefs.SetString("LastDownloadDate", DateTime.Today.AddDays(-4).ToString());
			Ticker(server.Url + "missing");
			Assert.True(Host.Until(() => Debug.logged.Exists(l => l.StartsWith("ControlNewsScroll::DownloadNews error:"))));
		}
	}
}

static class Sorting
{
	/// <summary>
	/// Sorts file names ordinally in place and returns the same array, so the cache listing can be
	/// compared in a set order.
	/// </summary>
	public static string[] OrderBy(this string[] a) { Array.Sort(a, StringComparer.Ordinal); return a; }
}

public class MoreGamesTests
{
	/// <summary>
	/// Builds the carousel: a render target with a 4 by 4 texture and a 4 by 2 collider, a
	/// CoverFlow whose scene sits 100 units up, and ControlMoreGames with title and description
	/// meshes. maxChars sets the description's line width.
	/// </summary>
	static ControlMoreGames Games(int maxChars = 40)
	{
		ControlMoreGames games = null;
		Engine.Build(() =>
		{
			Host.MainCamera();
			GameObject target = new GameObject("RenderTarget");
			target.AddComponent<Renderer>().material.mainTexture = new Texture2D(4, 4);
			target.AddComponent<Collider>().size = new Vector3(4, 2, 1);
			CoverFlow flow = new GameObject("CoverFlow").AddComponent<CoverFlow>();
			flow.renderSceneParent = new GameObject("Scene");
			flow.renderSceneParent.transform.position = new Vector3(0, 100, 0);
			flow.renderTargetObject = target;
			games = new GameObject("MoreGames").AddComponent<ControlMoreGames>();
			games.coverFlow = flow;
			games.titleText = new GameObject("Title").AddComponent<TextMesh>();
			games.descriptionText = new GameObject("Description").AddComponent<TextMesh>();
			games.descriptionMaxCharPerLine = maxChars;
		});
		Engine.Frame();
		return games;
	}

	/// <summary>
	/// The carousel's image planes, found by their name.
	/// </summary>
	static GameObject[] Images() { return Array.FindAll(Engine.Objects, g => g.name == "MoreGames_Image"); }

	/// <summary>
	/// Presses the left button at screen centre, waits two frames, moves the pointer by dx each
	/// frame for the given number of frames, releases, and lets a second pass. The total distance
	/// decides whether the selection moves: 3 x -20 is -60, 8 x -40 is -320.
	/// </summary>
	static void Drag(float dx, int frames)
	{
		Input.MouseButton(0, true, new Vector3(512, 384, 0));
		Engine.Frame();
		Engine.Frame();
		for (int i = 0; i < frames; i++)
		{
			Input.mousePosition = Input.mousePosition + new Vector3(dx, 0, 0);
			Engine.Frame();
		}
		Input.MouseButton(0, false, Input.mousePosition);
		Engine.Run(1f);
	}

	[Fact]
	public void BundledGamesFlowByKeysAndOpenTheirLink()
	{
		Host.Fresh();
		ControlMoreGames games = Games();
		// With no cache, the three bundled records are used and the first is selected.
		Assert.Equal(3, Images().Length);
		Assert.Equal("Tower Drop", games.titleText.text);
		Assert.Equal("Guide a marble down twisting towers.\nForty levels in three worlds.", games.descriptionText.text);
		Texture t = Images()[0].renderer.material.mainTexture;
		Assert.Equal(64, t.width);
		Assert.Equal(new Vector2(1, -1), (Vector2)Images()[0].renderer.material.mainTextureScale);
		// The carousel camera draws into a new texture on the target, over a clear background.
		Camera camera = games.coverFlow.CameraObject.camera;
		Assert.Same(camera.targetTexture, GameObject.Find("RenderTarget").renderer.material.mainTexture);
		Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
		// Three right taps from index 0 stop at 2, the last of the three records.
		Input.Tap(KeyCode.RightArrow);
		Engine.Frame();
		Input.Tap(KeyCode.RightArrow);
		Engine.Frame();
		Input.Tap(KeyCode.RightArrow);
		Engine.Run(2.5f);
		Assert.Equal(2, games.coverFlow.SelectedIndex);
		Assert.Equal("Sky Hop", games.titleText.text);
		Input.Tap(KeyCode.LeftArrow);
		Engine.Run(1.1f);
		Assert.Equal("Maze Walker", games.titleText.text);
		// With 40 characters per line, the description breaks at spaces, and each broken line
		// keeps its trailing space.
		Assert.Equal("Find the way out before the walls move \nagain, collect keys and open the \ngates of each maze.", games.descriptionText.text);
		// OpenSelectedLink opens the selected record's store link.
		games.OpenSelectedLink();
		Assert.Equal("https://apps.example/maze-walker", Engine.opened[0]);
	}

	[Fact]
	public void CachedGamesDragCommitOrScrollBackAndShowNeighboursOnly()
	{
		Host.Fresh();
		string cache = Path.Combine(Application.persistentDataPath, "last_cache");
		Directory.CreateDirectory(cache);
		string records = "";
		for (int i = 0; i < 5; i++)
		{
			// Five records, with only game 0 lacking a description; each has sprite_pos 0 0 32 16
			// and a copied picture named g0.png to g4.png.
			records += "[moregame]\n{\nname = <t>Game " + i + "</t>\n" + (i > 0 ? "description = <t>Number " + i + "</t>\n" : "") + "filename = g" + i + "\nsprite_pos = 0 0 32 16\n}\n";
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "first_cache", "sky_hop.png"), Path.Combine(cache, "g" + i + ".png"));
		}
		File.WriteAllText(Path.Combine(cache, "news.txt"), records);
		ControlMoreGames games = Games();
		// Pictures load over several frames, so the test waits for plane 2's texture.
		Assert.True(Host.Until(() => Images()[2].renderer.material.mainTexture != null));
		Assert.Equal(new Vector2(0.5f, -0.5f), (Vector2)Images()[2].renderer.material.mainTextureScale);
		// With index 0 selected, plane 2 is shown and loaded while plane 3 is neither; after the
		// move to index 1, plane 3 appears as well.
		Assert.Null(Images()[3].renderer.material.mainTexture);
		Assert.False(Images()[3].renderer.enabled);
		Assert.True(Images()[2].renderer.enabled);
		// The 60-unit drag falls back to index 0; the 320-unit drag commits to index 1.
		Drag(-20, 3);
		Assert.Equal(0, games.coverFlow.SelectedIndex);
		Drag(-40, 8);
		Assert.Equal(1, games.coverFlow.SelectedIndex);
		Assert.Equal("Game 1", games.titleText.text);
		Assert.True(Images()[3].renderer.enabled);
		Assert.True(Host.Until(() => Images()[3].renderer.material.mainTexture != null));
		// A key step brings the next plane into view in its slot beside the neighbour.
		Input.Tap(KeyCode.RightArrow);
		Engine.Run(1.1f);
		Assert.True(Images()[4].renderer.enabled);
		Assert.Equal(4f, Images()[4].transform.localPosition.x, 3);
	}

	[Fact]
	public void GameRecordRules()
	{
		Host.Fresh();
		// Two records come back even though the second has no closing brace. A's three-number
		// sprite_pos is logged as an error and left at zeros, and B's itunes_link value becomes
		// storeLink.
		ControlMoreGames.MoreGameInfo[] infos = ControlMoreGames.ProcessGameInfo(
			"[moregame]\n{\nname = <t>A</t>\ncolour = red\nsprite_pos = 1 2 3\n}\n[moregame]\n{\nname = B\nsprite_pos = 4 5 6 7\nitunes_link = <t>https://b.example</t>\n");
		Assert.Equal(2, infos.Length);
		Assert.Equal("A", infos[0].name);
		Assert.Equal(new[] { 0, 0, 0, 0 }, infos[0].spritePos);
		Assert.Equal(new[] { 4, 5, 6, 7 }, infos[1].spritePos);
		Assert.Equal("https://b.example", infos[1].storeLink);
		Assert.Contains("ControlMoreGames::ProcessNews error", Debug.logged);
		// A new list hides the far items and replaces the old poses; a single item cannot be dragged.
		ControlMoreGames games = Games();
		List<GameObject> four = new List<GameObject>();
		for (int i = 0; i < 4; i++) four.Add(GameObject.CreatePrimitive(PrimitiveType.Quad));
		// Of four quads, the fourth (three past the selection) is hidden.
		games.coverFlow.InitWithGameObjects(four, new Vector2(0.3f, -0.2f));
		Assert.False(four[3].renderer.enabled);
		// A one-item list replaces the four. Dragging then asks for index 1, which is logged as
		// invalid, and the selection stays at 0.
		games.coverFlow.InitWithGameObjects(new List<GameObject> { GameObject.CreatePrimitive(PrimitiveType.Quad) }, new Vector2(0.3f, -0.2f));
		Drag(-40, 6);
		Assert.Equal(0, games.coverFlow.SelectedIndex);
		Assert.Contains("CoverFlow::InputSetNextTarget got invalid index:1", Debug.logged);
		Assert.Equal(2, Array.FindAll(Engine.Objects, g => g.name == "New Game Object").Length);
	}
}

public class AdTests
{
	[Fact]
	public void InterstitialsAreAskedForOnAwakeAndStart()
	{
		Host.Fresh();
		ChartboostHandler.shown.Clear();
		Host.Make("LevelAd", typeof(CallInterstitialOnAwake));
		Assert.Equal(new[] { "level" }, ChartboostHandler.shown);
		GameObject menu = Host.Make("MenuAd", typeof(MenuInterstitial), typeof(AdHandler));
		Engine.Frame();
		Assert.Equal(new[] { "level", "menu" }, ChartboostHandler.shown);
		UnityEngine.Object.Destroy(menu);
		Engine.Frame();
		Assert.Null(GameObject.Find("MenuAd"));
	}
}
