/// <summary>
/// Moves a caption through states once per frame: the object rises until its y reaches the visible
/// height, then the caption object scrolls rightward and wraps around, and a lowering state moves
/// the object back to the hidden height. Update dispatches on captionState, and each movement
/// method sets the next state itself when its target is reached. Start must run before SetText,
/// because Start caches the TextMesh.
/// </summary>
[System.Serializable]
public class ControlScrollingText : UnityEngine.MonoBehaviour
{
    public ControlScrollingText() {
        // Heights are world units, so at moveSpeed 1 the rise from the hidden -6 to the visible -4
        // takes about two seconds.
        this.visibleYPos = -4.0F;
        this.hiddenYPos = -6.0F;
        this.moveSpeed = 1;
        this.captionStartXPos = -6.0F;
        this.captionEndXPos = 6.0F;
        this.scrollSpeed = 1.0F;
        // CAPTION_DOWN is never assigned, so it keeps its default 0, which differs from these
        // three values.
        this.CAPTION_BRING_UP = 1;
        this.CAPTION_UP = 2;
        this.CAPTION_BRING_DOWN = 3;
        this.captionState = this.CAPTION_BRING_UP;
        this.defaultColor = new UnityEngine.Color(1F, 1F, 1F, 1F);
    }
    
    private float visibleYPos;
    
    private float hiddenYPos;
    
    public int moveSpeed;
    
    private float captionStartXPos;
    
    private float captionEndXPos;
    
    public float scrollSpeed;
    
    public UnityEngine.GameObject captionGameObject;
    
    public UnityEngine.Bounds bounds;
    
    public UnityEngine.Color[] colors;
    
    private UnityEngine.TextMesh textMesh;
    
    private int CAPTION_DOWN;
    
    private int CAPTION_BRING_UP;
    
    private int CAPTION_UP;
    
    private int CAPTION_BRING_DOWN;
    
    private int captionState;
    
    private UnityEngine.Color defaultColor;
    
    public virtual void Start()
    {
        // Sets the caption's material to opaque white before any text is shown.
        this.captionGameObject.renderer.material.color = this.defaultColor;
        this.textMesh = (UnityEngine.TextMesh)this.captionGameObject.GetComponent("TextMesh");
    }
    
    public virtual void Update()
    {
        int state = this.captionState;
        if (state == this.CAPTION_BRING_UP)
        {
            this.BringUpText();
        }
        else
        {
            if (state == this.CAPTION_UP)
            {
                this.UpdateScroll();
            }
            else
            {
                if (state == this.CAPTION_BRING_DOWN)
                {
                    this.BringDownText();
                }
                else
                {
                    // In the down state nothing moves and Update stays idle; any other value only
                    // prints a message.
                    if (state == this.CAPTION_DOWN)
                    {
                    }
                    else
                    {
                        UnityEngine.MonoBehaviour.print("caption state undefined!");
                    }
                }
            }
        }
    }
    
    public virtual void UpdateScroll()
    {
        UnityEngine.Bounds textBounds = this.captionGameObject.renderer.bounds;
        float curXPos = this.captionGameObject.transform.position.x;
        // Wraps once the caption's left edge (centre minus half its rendered width) reaches
        // captionEndXPos. For a text 4 units wide and an end of 6, this happens when the centre
        // reaches 8, and the centre is reset to -6 + 2 = -4 so the left edge starts at
        // captionStartXPos.
        if ((curXPos - (textBounds.size.x / 2)) >= this.captionEndXPos)
        {
            UnityEngine.Vector3 position = this.captionGameObject.transform.position;
            position.x = this.captionStartXPos + (textBounds.size.x / 2);
            this.captionGameObject.transform.position = position;
        }
        else
        {
            // Scaling by frame time makes scrollSpeed a rate in units per second, whatever the
            // frame rate.
            curXPos += (UnityEngine.Time.deltaTime * this.scrollSpeed);
            UnityEngine.Vector3 position = this.captionGameObject.transform.position;
            position.x = curXPos;
            this.captionGameObject.transform.position = position;
        }
    }
    
    public virtual void BringUpText()
    {
        float curYPos = this.transform.position.y;
        // Y is not clamped, so the last step can carry it slightly past visibleYPos; the switch to
        // scrolling happens on the following frame.
        if (curYPos < this.visibleYPos)
        {
            curYPos += (UnityEngine.Time.deltaTime * this.moveSpeed);
            UnityEngine.Vector3 position = this.transform.position;
            position.y = curYPos;
            this.transform.position = position;
        }
        else
        {
            this.captionState = this.CAPTION_UP;
        }
    }
    
    public virtual void BringDownText()
    {
        float curYPos = this.transform.position.y;
        if (curYPos > this.hiddenYPos)
        {
            curYPos -= (UnityEngine.Time.deltaTime * this.moveSpeed);
            UnityEngine.Vector3 position = this.transform.position;
            position.y = curYPos;
            this.transform.position = position;
        }
        else
        {
            // Lowering ends in the down state, after which Update does nothing further.
            this.captionState = this.CAPTION_DOWN;
        }
    }
    
    public virtual void SetText(string text)
    {
        // Throws a NullReferenceException if called before Start has cached textMesh.
        this.textMesh.text = text;
    }
    
    public virtual void ResetText()
    {
    }
    
    public virtual void AddText(string text, int colorIndex)
    {
    }
    
    public virtual void Main()
    {
    }
}
