/*
 * Builds a horizontal strip of level cards, one per entry in Levels, and scrolls it by touch so
 * that one card settles at world x = 100. CreateScene runs from Awake, reads each level's save
 * file for score and stars, and sets autoMove to the card the strip should glide to first. Each
 * frame, Update reads the static touch fields, clamps the scroll, eases toward autoMove, and
 * recomputes every card's depth, facing and visibility. It then raycasts from a fixed screen point
 * and refreshes the details panel whenever a different level comes under it. CheckHighScore polls
 * the HighScore result until it is done.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ControlLevelChooser : MonoBehaviour
{
	/// <summary>
	/// Scales the finger's x delta into world units of scroll for one frame.
	/// </summary>
	public float sensitivityX = 1f;

	public float sensitivityY = 1f;

	/// <summary>
	/// Each clone must carry a renderer and a ControlLoadLevel component, because CreateScene sets
	/// its texture and casts the GetComponent result directly.
	/// </summary>
	public GameObject itemPrefab;

	/// <summary>
	/// Smoothing time shared by the coasting decay and the snap toward x = 100.
	/// </summary>
	public float smoothTime = 0.01f;

	/// <summary>
	/// Entry i becomes the card named "Level" + (i + 1). Card lookups go through GameObject.Find by
	/// that name, so the names must be unique in the scene.
	/// </summary>
	public Level[] Levels;

	public Camera levelSelectCamera;

	public GameObject levelBigPic;

	public Material filledStar;

	public Material emptyStar;

	public GameObject lvl1locked;

	public GameObject lvl2locked;

	public GameObject lvl3locked;

	public GameObject lvlwait;

	private bool createFinish;

	/// <summary>
	/// The x shift applied to every card this frame. After release it also carries the coasting
	/// speed from one frame to the next.
	/// </summary>
	private float deltaX;

	private GameObject target;

	private GameObject target2;

	private GameObject target3;

	/// <summary>
	/// 1-based number of the card being eased to x = 100, where 0 means no card. NextItem and
	/// PrevItem adjust it.
	/// </summary>
	private int autoMove;

	/// <summary>
	/// True while a released swipe is still coasting.
	/// </summary>
	private bool freeMove;

	private Vector3 itemLocation;

	private Vector3 itemLocation2;

	/// <summary>
	/// Velocity state shared by both SmoothDamp calls in Update.
	/// </summary>
	private float xVelocity;

	private int multiply = 2;

	private float posZ;

	private int countLevel = 2;

	/// <summary>
	/// levelIndex of the level the panel currently shows. Setting it to -1 forces a full panel
	/// refresh.
	/// </summary>
	private int loadedLevelData = -1;

	/// <summary>
	/// Lets CreateScene treat only the first unsaved level after a saved one as reachable.
	/// </summary>
	private bool prevLevelisDone = true;

	[NonSerialized]
	public static int myTouchCount;

	[NonSerialized]
	public static string myTouchPhase = string.Empty;

	[NonSerialized]
	public static Vector2 myTouchdeltaPosition;

	/// <summary>
	/// When set, the panel is rebuilt on the next Update and the flag is cleared.
	/// </summary>
	[NonSerialized]
	public static bool ClearLoadedLevelData;

	[NonSerialized]
	public static bool ShowWaiting;

	/// <summary>
	/// Runs CreateScene here so that the cards exist before the first Update.
	/// </summary>
	public virtual void Awake()
	{
		countLevel = Levels.Length;
		lvl1locked.active = false;
		lvl2locked.active = false;
		lvl3locked.active = false;
		lvlwait.active = false;
		CreateScene();
	}

	public virtual void Start()
	{
		lvl1locked.active = false;
		lvl2locked.active = false;
		lvl3locked.active = false;
		lvlwait.active = false;
	}

	public virtual void OnGUI()
	{
	}

	public virtual void CreateScene()
	{
		// Cards are placed 15 units apart starting at x = 100. For example, level 3 goes to (3 -
		// 1) * 15 + 100 = 130.
		for (int levelNumber = 1; levelNumber <= countLevel; levelNumber++)
		{
			bool repairData = false;
			if (levelNumber == 1)
			{
				itemLocation = new Vector3(100f, 0f, 0f);
			}
			else
			{
				itemLocation = new Vector3((levelNumber - 1) * 15 + 100, 0f, 0f);
			}
			target2 = (GameObject)Instantiate(itemPrefab, itemLocation, transform.rotation);
			target2.name = "Level" + levelNumber;
			target2.renderer.material.mainTexture = Levels[levelNumber - 1].texture;
			// The card stays hidden until Update finds it within 20 units of x = 100.
			target2.renderer.enabled = false;
			ControlLoadLevel levelItem = (ControlLoadLevel)target2.GetComponent(typeof(ControlLoadLevel));
			levelItem.levelIndex = Levels[levelNumber - 1].level;
			levelItem.levelId = levelNumber - 1;
			levelItem.userScore = 0;
			levelItem.userStar = 0;
			// Each save file is split on '|', and its second part is split on ';', where field 2
			// holds the score and field 3 the stars. For example, "a|b;c;1200;2" gives a score of
			// 1200 and 2 stars.
			string savedData = SaveLoadData.LoadDataFromFile(GameSettings.ApplicationDir + "/../../Documents", "Level" + levelItem.levelIndex + ".dat");
			string[] savedParts = savedData.Split(new char[1] { '|' });
			if (!string.IsNullOrEmpty(savedData))
			{
				if (savedParts.Length > 1)
				{
					string[] scoreFields = savedParts[1].Split(new char[1] { ';' });
					if (scoreFields.Length > 2)
					{
						levelItem.userScore = UnityBuiltins.parseInt(scoreFields[2]);
					}
					else
					{
						repairData = true;
					}
					if (scoreFields.Length > 3)
					{
						levelItem.userStar = UnityBuiltins.parseInt(scoreFields[3]);
					}
					else
					{
						repairData = true;
					}
				}
				else
				{
					repairData = true;
				}
				// When the score or star field is missing, the file is rewritten from the
				// GamePoints backup values joined by '|' with a trailing 30.
				if (repairData)
				{
					string repairedData = "|" + GamePoints.Hs1_bak + "|" + GamePoints.Hs2_bak + "|" + GamePoints.Hs3_bak + "|" + GamePoints.Hs4_bak + "|" + GamePoints.Hs5_bak + "|" + GamePoints.Hs6_bak + "|" + GamePoints.Hs7_bak + "|" + GamePoints.Hs8_bak + "|" + GamePoints.Hs9_bak + "|" + GamePoints.Hs10_bak + "|30|";
					// The rewrite replaces the same file that was read above.
					SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "Level" + levelItem.levelIndex + ".dat", repairedData);
				}
				// A level with saved data counts as done and becomes the target, so the strip
				// opens at the last saved level.
				levelItem.enableLink = true;
				prevLevelisDone = true;
				autoMove = levelNumber;
			}
			else if (prevLevelisDone)
			{
				levelItem.enableLink = true;
				levelItem.userScore = 0;
				levelItem.userStar = 0;
				prevLevelisDone = false;
				autoMove = levelNumber;
			}
			else
			{
				levelItem.enableLink = false;
				levelItem.userScore = 0;
				levelItem.userStar = 0;
				prevLevelisDone = false;
			}
			levelItem.enableLink = true;
		}
		// Update does nothing with the strip until this flag is set.
		createFinish = true;
		print(autoMove);
	}

	public virtual void Update()
	{
		int noAutoMove = 0;
		if (createFinish)
		{
			float moveX = 0f;
			// A new touch cancels coasting and the auto-snap so the finger takes control.
			if (myTouchCount > 0 && myTouchPhase == "Began")
			{
				deltaX = 0f;
				autoMove = noAutoMove;
				freeMove = false;
				moveX = 0f;
			}
			else if (myTouchCount > 0 && (myTouchPhase == "Moved" || myTouchPhase == "Stationary"))
			{
				moveX = myTouchdeltaPosition.x * sensitivityX;
			}
			else if ((myTouchCount > 0 && myTouchPhase == "Ended") || freeMove)
			{
				// Once the coasting speed falls below 0.1, coasting stops and the card nearest x =
				// 100 (under 20 units away) becomes the target. For example, with cards at 96 and
				// 108 the one at 96 wins. Because the comparison is strict, the first card found
				// wins a tie.
				if (!(Mathf.Abs(deltaX) >= 0.1f))
				{
					freeMove = false;
					deltaX = 0f;
					float nearestDistance = 20f;
					for (int levelNumber = 1; levelNumber <= countLevel; levelNumber++)
					{
						target = GameObject.Find("Level" + levelNumber);
						if (!(Mathf.Abs(100 - target.transform.position.x) >= nearestDistance))
						{
							autoMove = levelNumber;
							nearestDistance = Mathf.Abs(100 - target.transform.position.x);
						}
					}
				}
				else
				{
					// Otherwise the remaining speed decays toward 0 and keeps moving the strip.
					freeMove = true;
					deltaX = Mathf.SmoothDamp(deltaX, 0f, ref xVelocity, smoothTime);
					moveX = deltaX;
				}
			}
			// Scrolling left may not carry the last card past x = 100. For example, with the last
			// card at 102 and moveX at -5, moveX becomes -2.
			if (!(moveX >= 0f))
			{
				target = GameObject.Find("Level" + countLevel);
				if (!(target.transform.position.x + moveX >= 100f))
				{
					moveX = 100f - target.transform.position.x;
				}
				deltaX = moveX;
			}
			else if (!(moveX <= 0f))
			{
				// Scrolling right may not carry the first card past x = 100.
				target = GameObject.Find("Level1");
				if (!(target.transform.position.x + moveX <= 100f))
				{
					moveX = 100f - target.transform.position.x;
				}
				deltaX = moveX;
			}
			else
			{
				deltaX = moveX;
			}
			// Only the target card is eased toward 100. Its actual step is then stored in deltaX,
			// so the loop below moves the other cards by the same amount and skips the target to
			// avoid shifting it twice.
			if (autoMove != 0)
			{
				target = GameObject.Find("Level" + autoMove);
				moveX = target.transform.position.x;
				float smoothedX = Mathf.SmoothDamp(target.transform.position.x, 100f, ref xVelocity, smoothTime);
				Vector3 position = target.transform.position;
				position.x = smoothedX;
				target.transform.position = position;
				deltaX = target.transform.position.x - moveX;
			}
			for (int levelNumber = 1; levelNumber <= countLevel; levelNumber++)
			{
				target = GameObject.Find("Level" + levelNumber);
				if (levelNumber != autoMove && deltaX != 0f)
				{
					float shiftedX = target.transform.position.x + deltaX;
					Vector3 shiftedPosition = target.transform.position;
					shiftedPosition.x = shiftedX;
					target.transform.position = shiftedPosition;
				}
				// Cards farther from x = 100 recede. For example, a card at x = 110 gets posZ 5
				// plus 10 * 10 * 0.005, so z = 5.5, while the centred card gets z = 5.
				if (Mathf.Abs(target.transform.position.x) <= 10f)
				{
					posZ = Mathf.Abs(target.transform.position.x) / 2f;
				}
				else
				{
					posZ = 5f;
				}
				float depthZ = posZ + (target.transform.position.x - 100f) * (target.transform.position.x - 100f) * 0.005f;
				Vector3 depthPosition = target.transform.position;
				depthPosition.z = depthZ;
				target.transform.position = depthPosition;
				// The up vector leans by the card's offset from 100, so cards away from the centre
				// tilt.
				target.transform.LookAt(new Vector3(target.transform.position.x, -5f, target.transform.position.z), new Vector3(100f - target.transform.position.x, 0f, -10f));
				// Only cards within 20 units of the centre are drawn.
				if (!(Mathf.Abs(100 - target.transform.position.x) >= 20f))
				{
					target.renderer.enabled = true;
				}
				else
				{
					target.renderer.enabled = false;
				}
			}
			RaycastHit hit;
			// The card hit by a ray of up to 20 units from screen point (128, 64) is treated as
			// the selected one.
			Ray ray = levelSelectCamera.ScreenPointToRay(new Vector2(128f, 64f));
			if (Physics.Raycast(ray.origin, ray.direction * 20f, out hit, 20f))
			{
				Debug.DrawRay(ray.origin, ray.direction * 10f, Color.yellow);
				if (hit.collider.tag == "scrollitem")
				{
					ControlLoadLevel levelItem = (ControlLoadLevel)hit.collider.gameObject.GetComponent(typeof(ControlLoadLevel));
					MainMenuControl.selectedLevelEnabled = levelItem.enableLink;
					// The panel is rebuilt only when the selected level changes, so the many Find
					// calls run once per selection.
					if (loadedLevelData != levelItem.levelIndex)
					{
						TextMesh textMesh = null;
						loadedLevelData = levelItem.levelIndex;
						MainMenuControl.selectedLevel = levelItem.levelIndex;
						MainMenuControl.highScoreAvailable = false;
						// The high-score text stays hidden until CheckHighScore, first called 0.5
						// s later, sees the result.
						HighScore.HighScoreGet(levelItem.levelIndex);
						GameObject.Find("text_MoreScore").renderer.enabled = false;
						GameObject.Find("text_HighScore").renderer.enabled = false;
						GameObject.Find("text_HighScore_Result").renderer.enabled = false;
						Invoke("CheckHighScore", 0.5f);
						levelBigPic.renderer.material.mainTexture = Levels[levelItem.levelId].texture;
						textMesh = (TextMesh)GameObject.Find("text_LevelName").GetComponent(typeof(TextMesh));
						textMesh.text = "Level " + levelItem.levelIndex + ": " + Levels[levelItem.levelId].name;
						GamePoints.PlayerLevel = "Level" + levelItem.levelIndex;
						GamePoints.LevelPoints = 0;
						MainMenuControl.selectedLevelName = "Level " + levelItem.levelIndex + ": " + Levels[levelItem.levelId].name;
						textMesh = (TextMesh)GameObject.Find("text_Login").GetComponent(typeof(TextMesh));
						textMesh.text = "Enter: Level " + (levelItem.levelIndex - 1);
						// text_Login ends up showing the second '|' part of the description, or
						// nothing when the description has only one part.
						string[] descriptionParts = Levels[levelItem.levelId].description.Split(new char[1] { '|' });
						textMesh.text = string.Empty + descriptionParts[0];
						if (descriptionParts.Length > 1)
						{
							textMesh.text = string.Empty + descriptionParts[1];
						}
						else
						{
							textMesh.text = string.Empty;
						}
						textMesh = (TextMesh)GameObject.Find("text_YourScore_Result").GetComponent(typeof(TextMesh));
						if (levelItem.userScore > 0)
						{
							textMesh.text = string.Empty + MainMenuControl.FormatScore(levelItem.userScore);
						}
						else
						{
							textMesh.text = " - ";
						}
						GameObject.Find("menu_play/text_Star1").renderer.material = emptyStar;
						GameObject.Find("menu_play/text_Star2").renderer.material = emptyStar;
						GameObject.Find("menu_play/text_Star3").renderer.material = emptyStar;
						// Stars fill in order. For example, userStar 2 fills Star1 and Star2 and
						// leaves Star3 empty.
						if (levelItem.userStar > 0)
						{
							GameObject.Find("menu_play/text_Star1").renderer.material = filledStar;
							if (levelItem.userStar > 1)
							{
								GameObject.Find("menu_play/text_Star2").renderer.material = filledStar;
								if (levelItem.userStar > 2)
								{
									GameObject.Find("menu_play/text_Star3").renderer.material = filledStar;
								}
							}
						}
						textMesh = (TextMesh)GameObject.Find("text_Status2").GetComponent(typeof(TextMesh));
						if (levelItem.enableLink)
						{
							textMesh.text = "Access allowed";
						}
						else
						{
							textMesh.text = "Access denied";
						}
						textMesh = (TextMesh)GameObject.Find("text_Status3").GetComponent(typeof(TextMesh));
						textMesh.text = string.Empty;
						textMesh = (TextMesh)GameObject.Find("text_Status4").GetComponent(typeof(TextMesh));
						textMesh.text = string.Empty;
					}
					// This check runs every frame rather than only when the selection changes, so
					// for levels 11 and up without the level pack it overrides the status text set
					// above and blocks selection.
					if (levelItem.levelIndex >= 11 && !GameStore.levelPack)
					{
						lvl1locked.active = true;
						MainMenuControl.selectedLevelEnabled = false;
						TextMesh statusText = (TextMesh)GameObject.Find("text_Status2").GetComponent(typeof(TextMesh));
						statusText.text = "Access denied";
						statusText = (TextMesh)GameObject.Find("text_Status3").GetComponent(typeof(TextMesh));
						statusText.text = "You have to purchase the Level Pack";
						statusText = (TextMesh)GameObject.Find("text_Status4").GetComponent(typeof(TextMesh));
						statusText.text = "to get this level";
					}
					else
					{
						lvl1locked.active = false;
						lvl2locked.active = false;
						lvl3locked.active = false;
					}
				}
				else
				{
					// When nothing tagged "scrollitem" is under the ray, no level is selectable.
					MainMenuControl.selectedLevelEnabled = false;
				}
			}
			else
			{
				MainMenuControl.selectedLevelEnabled = false;
			}
		}
		// This runs even before CreateScene has finished.
		if (ClearLoadedLevelData)
		{
			loadedLevelData = -1;
			ClearLoadedLevelData = false;
		}
		if (ShowWaiting)
		{
			lvlwait.active = true;
		}
		else
		{
			lvlwait.active = false;
		}
	}

	public virtual void CheckHighScore()
	{
		if (HighScore.resultIsDone)
		{
			string[] resultLines = HighScore.resultData.Split(new char[1] { '\n' });
			if (resultLines[0] == "error=-1;" && resultLines.Length > 2)
			{
				MainMenuControl.highScoreAvailable = true;
				GameObject.Find("text_MoreScore").renderer.enabled = true;
				GameObject.Find("text_HighScore").renderer.enabled = true;
				GameObject.Find("text_HighScore_Result").renderer.enabled = true;
				TextMesh resultText = (TextMesh)GameObject.Find("text_HighScore_Result").GetComponent(typeof(TextMesh));
				string[] topEntry = resultLines[1].Split(new char[1] { ';' });
				resultText.text = string.Empty + MainMenuControl.FormatScore(UnityBuiltins.parseInt(topEntry[2]));
			}
		}
		else
		{
			Invoke("CheckHighScore", 0.5f);
		}
	}

	/// <summary>
	/// The target is clamped to countLevel, the last card.
	/// </summary>
	public virtual void NextItem()
	{
		autoMove++;
		if (autoMove > countLevel)
		{
			autoMove = countLevel;
		}
	}

	/// <summary>
	/// The target can drop to 0, which turns the auto-snap off.
	/// </summary>
	public virtual void PrevItem()
	{
		autoMove--;
		if (autoMove < 0)
		{
			autoMove = 0;
		}
	}
}
