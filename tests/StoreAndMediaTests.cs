/*
 * Checks the level-pack store, the story screen, the music playlist and the rating prompts. The
 * store test moves the purchase menu through its states, which are hidden, shown, waiting for the
 * product, buying and bought, using messages and recorded StoreKit calls. The music and story
 * tests run time forward and read clip names, volumes and animation speed. The rating tests store
 * a launch count in viewed.ball, while the lite version's test serves its web link from a local
 * proxy.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class LevelPackTests
{
	[Fact]
	public void BuyMenuRequestsThePackOnlyWhenPaymentsArePossible()
	{
		Host.Fresh();
		MenuScene.ClearStatics();
		GameObject store = Host.Make("GameStore", typeof(SaveLoadData), typeof(GameStore), typeof(BuyLevelMenu));
		Engine.Frame();
		// The menu stays hidden until it receives the Show message.
		Assert.Null(Host.Drawn("Level Packs"));
		store.SendMessage("Show");
		Engine.Frame();
		string caption = "Level Pack - 0.99$\n Unlocks every level and\n disables ads.";
		// When payments are not allowed, the button makes no store call and the menu stays up.
		Host.Press(caption);
		Engine.Frame();
		Assert.Empty(StoreKitBinding.calls);
		Assert.NotNull(Host.Drawn("Level Packs"));
		StoreKitBinding.paymentsAllowed = true;
		Host.Press(caption);
		Engine.Frame();
		// Once payments are allowed, the same press requests the product data and switches the
		// menu to its waiting text.
		Assert.Equal("requestProductData " + GameStore.LevelPackId, StoreKitBinding.calls[0]);
		Assert.NotNull(Host.Drawn("Waiting for purchase"));
		// A dot more every 250 GUI passes.
		Engine.Run(5f);
		Assert.NotNull(Host.Drawn("Waiting for purchase."));
		StoreKitProduct product = new StoreKitProduct();
		product.productIdentifier = GameStore.LevelPackId;
		store.SendMessage("SetGameStoreProduct", product, SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		// When the requested product arrives, the purchase request is sent and the menu closes,
		// but the pack stays locked until the purchase message comes.
		Assert.Equal("purchaseProduct " + GameStore.LevelPackId + " 1", StoreKitBinding.calls[1]);
		Assert.Null(Host.Drawn("Level Packs"));
		Assert.False(GameStore.levelPack);
		ControlLevelChooser.ShowWaiting = true;
		// The purchase unlocks both pack flags, clears the chooser's waiting state and saves all
		// five flags as TRUE.
		store.SendMessage("PurchasedProduct", GameStore.LevelPackId, SendMessageOptions.DontRequireReceiver);
		Assert.True(GameStore.levelPack && GameStore.megaPack);
		Assert.False(ControlLevelChooser.ShowWaiting);
		Assert.Equal("lvlPack1=TRUE|lvlPack2=TRUE|lvlPack3=TRUE|levelPack=TRUE|megapack=TRUE|", Host.Saved("purchaseditems.dat"));
		store.SendMessage("Show");
		Engine.Frame();
		// The Back button hides the menu again.
		Host.Press("Back");
		Engine.Frame();
		Assert.Null(Host.Drawn("Level Packs"));
	}
}

public class StoryTests
{
	[Fact]
	public void TakeStartsEasesPlaysBoxSoundsAndAClickReturns()
	{
		Host.Fresh();
		GameSettings.soundVolume = 100;
		GameObject story = Host.Make("Story", typeof(Animation), typeof(AudioSource), typeof(StoryScreenControl));
		story.animation.AddClip("Take 001", 60);
		story.tag = "MainCamera";
		story.AddComponent<Camera>();
		StoryScreenControl s = story.GetComponent<StoryScreenControl>();
		s.sounds = new[] { new AudioClip("one", 1), new AudioClip("two", 1) };
		// The Take 001 clip starts about two seconds in: it is not playing at 1.9 seconds and is
		// playing by 2.1 seconds.
		Engine.Run(1.9f);
		Assert.False(story.animation.isPlaying);
		Engine.Run(0.2f);
		Assert.True(story.animation.isPlaying);
		Engine.Run(2f);
		// Two seconds after it starts, the clip's speed has eased down to between 0.02 and 0.025.
		Assert.InRange(story.animation["Take 001"].speed, 0.02f, 0.025f);
		// A box named box_sound_02, set 5 units ahead of the camera, plays sounds[1], the clip
		// named two, once.
		GameObject box = Host.Make("box_sound_02", typeof(Collider));
		box.transform.position = new Vector3(0, 0, 5);
		Engine.Run(0.5f);
		Assert.Single(story.audio.oneShots);
		Assert.Equal("two", story.audio.oneShots[0].name);
		// A one-digit suffix or the word music instead of sound returns 0.
		Assert.Equal(0, s.CheckObjectIsSound("box_sound_2"));
		Assert.Equal(0, s.CheckObjectIsSound("box_music_02"));
		// Any click sets the target level to Menu and loads the Loading scene.
		Input.Click(10, 10);
		Engine.Frame();
		Assert.Equal("Menu", ControlLoading.levelId);
		Assert.Equal("Loading", Application.loadedLevelName);
	}
}

public class MusicTests
{
	[Fact]
	public void PlaylistFollowsTheSceneAndFadesBetweenSets()
	{
		Host.Fresh();
		GameSettings.musicVolume = 64;
		GameSettings.isPaused = false;
		Engine.LoadNow("Menu");
		GameObject music = Host.Make("Music(Clone)", typeof(AudioSource), typeof(MusicControl));
		MusicControl c = music.GetComponent<MusicControl>();
		c.menuMusics = new[] { new AudioClip("menu1", 1), new AudioClip("menu2", 1) };
		c.levelMusics = new[] { new AudioClip("level1", 10) };
		// The music volume of 64 becomes 0.64. Each menu clip lasts 1 second, so menu1 plays at
		// 0.5 seconds, menu2 at 1.1 seconds, and menu1 again at 2.1 seconds.
		Engine.Run(0.5f);
		Assert.Equal("menu1", music.audio.clip.name);
		Engine.Run(0.6f);
		Assert.Equal("menu2", music.audio.clip.name);
		Engine.Run(1f);
		Assert.Equal("menu1", music.audio.clip.name);
		Assert.InRange(music.audio.volume, 0.6f, 0.64f);
		// Moving to a level keeps the menu clip playing while its volume drops; the level clip
		// plays by 1.5 seconds and is back near 0.64 two seconds later.
		Engine.LoadNow("Level2");
		Engine.Frame();
		Assert.Equal("menu1", music.audio.clip.name);
		Assert.True(music.audio.volume < 0.64f);
		Engine.Run(1.5f);
		Assert.Equal("level1", music.audio.clip.name);
		Engine.Run(2f);
		Assert.InRange(music.audio.volume, 0.6f, 0.64f);
	}
}

public class RatingTests
{
	/// <summary>
	/// Stores the launch count from before this launch and then starts RatingControl in the Menu
	/// scene for one frame, which counts the current launch.
	/// </summary>
	static GameObject Prompt(int viewedBefore)
	{
		Host.Fresh();
		RatingControl.ratingActive = false;
		Host.Make("Saver", typeof(SaveLoadData));
		Host.Save("viewed.ball", "viewed=" + viewedBefore);
		Engine.LoadNow("Menu");
		GameObject r = Host.Make("Rating(Clone)", typeof(RatingControl));
		Engine.Frame();
		return r;
	}

	[Fact]
	public void ThirdLaunchAsksAndYesOpensTheGamePage()
	{
		Prompt(2);
		// The count goes from 2 to 3, and the prompt appears at this third launch.
		Assert.Equal("viewed=3", Host.Saved("viewed.ball"));
		Assert.NotNull(Host.Drawn("Do You like this game?"));
		Engine.Frame();
		Assert.True(RatingControl.ratingActive);
		Host.Press("Yes");
		Engine.Run(0.3f);
		Assert.Equal(RatingControl.HTTP_GAME, Engine.opened[0]);
		Assert.False(RatingControl.ratingActive);
		Assert.Null(Host.Drawn("Do You like this game?"));
		// The answer is kept, so later launches no longer ask.
		Assert.Equal("viewed=101", Host.Saved("viewed.ball"));
	}

	[Fact]
	public void PromptOnlyAtItsCountsAndAResumeCounts()
	{
		GameObject r = Prompt(3);
		Assert.Null(Host.Drawn("Do You like this game?"));
		for (int i = 0; i < 5; i++) r.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		// A count of 3 becomes 4 with no prompt; each of the five resumes adds one, giving 9, and
		// the sixth resume reaches 10, which shows the prompt again.
		Assert.Equal("viewed=9", Host.Saved("viewed.ball"));
		r.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Do You like this game?"));
		Host.Press("No");
		Engine.Frame();
		Assert.Null(Host.Drawn("Do You like this game?"));
		// On the score screen it waits for the name entry.
		Prompt(24);
		Engine.LoadNow("_Score");
		getName.getNameisDone = false;
		Engine.Frame();
		Assert.Null(Host.Drawn("Do You like this game?"));
		getName.getNameisDone = true;
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Do You like this game?"));
	}

	[Fact]
	public void LiteVersionKeepsOnlyAWebLinkAndResetsForTests()
	{
		foreach (string answer in new[] { "https://store.example/game", "javascript:alert(1)" })
		{
			// A local listener on a free port stands as the HttpClient proxy, so the script's web
			// request receives the answer body from this test.
			TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
			proxy.Start();
			IWebProxy before = HttpClient.DefaultProxy;
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
			bool served = false;
			System.Threading.Tasks.Task.Run(() =>
			{
				using (TcpClient client = proxy.AcceptTcpClient())
				{
					NetworkStream stream = client.GetStream();
					stream.Read(new byte[4096], 0, 4096);
					// The answer is sent as a complete HTTP response with a matching
					// Content-Length, and the connection is then closed.
					byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer);
					stream.Write(reply, 0, reply.Length);
				}
				served = true;
			});
			try
			{
				Host.Fresh();
				RatingControl_Lite.HTTP_GAME = "";
				Host.Make("Saver", typeof(SaveLoadData));
				Host.Make("Rating", typeof(RatingControl_Lite));
				Engine.Frame();
				Assert.True(Host.Until(() => served));
				// The pause gives the reply time to reach the script before the frames run that
				// apply it.
				System.Threading.Thread.Sleep(300);
				Engine.Run(0.1f);
				// Only an answer starting with https is kept as the link; any other answer leaves
				// HTTP_GAME empty.
				Assert.Equal(answer.StartsWith("https") ? answer : "", RatingControl_Lite.HTTP_GAME);
			}
			finally
			{
				HttpClient.DefaultProxy = before;
				proxy.Stop();
			}
		}
		Assert.Equal("viewed=1", Host.Saved("viewed.ball"));
		Assert.NotNull(Host.Drawn("viewed: 2 , False"));
		// The test button sets the shown count back to 1.
		Host.Press("Reset for test");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("viewed: 1 , False"));
	}
}
