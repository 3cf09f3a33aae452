/*
 * Runs a name-entry keyboard built from scene objects under /Keyboard, whose object names are the
 * keys. While getNameisDone and GamePoints.ScoreStored are both false, each frame a single touch
 * is raycast into the scene. Touching or dragging over a key lights it, and lifting the finger on
 * it applies the key to GamePoints.PlayerName; the shift light and the /Keyboard/Name text are
 * then refreshed. Once getNameisDone is true the keyboard is hidden and the result objects are
 * shown, one time only. The replay script reads the same flag to ignore touches until entry is
 * finished.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class getName : MonoBehaviour
{
    public GUISkin mySkin;

    public Texture2D GuiText;

    private object _guiRect;

    private iPhoneKeyboard keyboard;

    [NonSerialized]
    public static bool getNameisDone;

    private RaycastHit hit;

    private Ray ray;

    /// <summary>
    /// When on, the next letter keeps the case of the key's name; when off, the letter is
    /// lowercased.
    /// </summary>
    private bool shiftIsOn;

    /// <summary>
    /// Key lit by the last touch. It is switched off before the next hit is handled, so only one
    /// key is lit at a time.
    /// </summary>
    private Collider prevKey;

    /// <summary>
    /// Guards the hiding branch of Update so it runs only once.
    /// </summary>
    private bool keyboardShowed;

    public getName()
    {
        this.keyboardShowed = true;
    }

    static getName()
    {
        getNameisDone = false;
    }

    /// <summary>
    /// Turns shift on for an empty name so the first letter keeps its case, and shows the stored
    /// name.
    /// </summary>
    public virtual void Start()
    {
        if (GamePoints.PlayerName == string.Empty)
        {
            this.shiftIsOn = true;
        }
        GameObject nameObject = GameObject.Find("/Keyboard/Name");
        TextMesh nameText = nameObject.GetComponent(typeof(TextMesh)) as TextMesh;
        nameText.text = GamePoints.PlayerName;
        getNameisDone = true;
    }

    public virtual void Update()
    {
        if (!getNameisDone && !GamePoints.ScoreStored)
        {
            if (Input.touchCount == 1)
            {
                // Began and Moved only light a key and Ended commits it, so sliding a finger
                // across keys shows which one will be typed.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    this.ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                    Debug.DrawLine(this.ray.origin, this.ray.origin + this.ray.direction * 10f);
                    if (Physics.Raycast(this.ray.origin, this.ray.direction * 10f, out this.hit))
                    {
                        if (this.prevKey)
                        {
                            this.prevKey.renderer.enabled = false;
                        }
                        string name = this.hit.transform.name;
                        switch (name)
                        {
                            // ok finishes entry, and the next frame hides the keyboard.
                            case "ok":
                                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                                {
                                    getNameisDone = true;
                                    this.hit.collider.renderer.enabled = false;
                                }
                                else
                                {
                                    this.hit.collider.renderer.enabled = true;
                                    this.prevKey = this.hit.collider;
                                }
                                break;
                            case "del":
                                // del removes one character. Emptying the name turns shift back on
                                // for the next first letter.
                                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                                {
                                    if (GamePoints.PlayerName.Length > 0)
                                    {
                                        GamePoints.PlayerName = GamePoints.PlayerName.Substring(0, GamePoints.PlayerName.Length - 1);
                                    }
                                    this.hit.collider.renderer.enabled = false;
                                    if (GamePoints.PlayerName == string.Empty)
                                    {
                                        this.shiftIsOn = true;
                                    }
                                }
                                else
                                {
                                    this.hit.collider.renderer.enabled = true;
                                    this.prevKey = this.hit.collider;
                                }
                                break;
                            case "shift":
                                // shift toggles only on Ended. Its light is set from shiftIsOn
                                // further down, not through prevKey.
                                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                                {
                                    if (this.shiftIsOn)
                                    {
                                        this.shiftIsOn = false;
                                    }
                                    else
                                    {
                                        this.shiftIsOn = true;
                                    }
                                }
                                break;
                            case "space":
                                {
                                    // Appending is allowed while the name has at most 11
                                    // characters, so it can grow to 12: at length 11 a key adds
                                    // one more, and at 12 nothing happens. A space also turns
                                    // shift on so the next word keeps its case.
                                    if (GamePoints.PlayerName.Length <= 11)
                                    {
                                        if (Input.GetTouch(0).phase == TouchPhase.Ended)
                                        {
                                            GamePoints.PlayerName = RuntimeServices.op_Addition(GamePoints.PlayerName, " ");
                                            this.hit.collider.renderer.enabled = false;
                                            this.shiftIsOn = true;
                                        }
                                        else
                                        {
                                            this.hit.collider.renderer.enabled = true;
                                            this.prevKey = this.hit.collider;
                                        }
                                    }
                                    break;
                                }
                            // These scene objects are hit by the same rays but are not keys, so
                            // they are skipped.
                            case "Background":
                            case "HighScore":
                            case "Next":
                            case "Reaply":
                                break;
                            default:
                                {
                                    // Any other hit object is a character key. Its name is
                                    // appended, lowercased unless shift is on, and shift then
                                    // turns off, so a key named Q adds "q" without shift.
                                    if (GamePoints.PlayerName.Length <= 11)
                                    {
                                        if (Input.GetTouch(0).phase == TouchPhase.Ended)
                                        {
                                            if (!this.shiftIsOn)
                                            {
                                                GamePoints.PlayerName = RuntimeServices.op_Addition(GamePoints.PlayerName, this.hit.transform.name.ToLower());
                                            }
                                            else
                                            {
                                                GamePoints.PlayerName = RuntimeServices.op_Addition(GamePoints.PlayerName, this.hit.transform.name);
                                            }
                                            this.hit.collider.renderer.enabled = false;
                                            this.shiftIsOn = false;
                                        }
                                        else
                                        {
                                            this.hit.collider.renderer.enabled = true;
                                            this.prevKey = this.hit.collider;
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            // The shift object's light mirrors shiftIsOn every frame, whatever the touch did.
            GameObject shiftKey = GameObject.Find("/Keyboard/shift");
            if (this.shiftIsOn)
            {
                shiftKey.renderer.enabled = true;
            }
            else
            {
                shiftKey.renderer.enabled = false;
            }
            GameObject nameObject = GameObject.Find("/Keyboard/Name");
            TextMesh nameText = nameObject.GetComponent(typeof(TextMesh)) as TextMesh;
            nameText.text = GamePoints.PlayerName;
        }
        else if (getNameisDone && this.keyboardShowed)
        {
            // Hides every keyboard object and shows the next-level, stars, high score and replay
            // objects. Clearing keyboardShowed stops this from repeating.
            GameObject.Find("/Keyboard").SetActiveRecursively(false);
            GameObject.Find("/NextLevel").renderer.enabled = true;
            GameObject.Find("/Stars").renderer.enabled = true;
            GameObject.Find("/HighscoreText").renderer.enabled = true;
            GameObject.Find("/HiPosition").renderer.enabled = true;
            GameObject.Find("/ReaplyText").renderer.enabled = true;
            this.keyboardShowed = false;
        }
    }

    public virtual void Main()
    {
    }
}
