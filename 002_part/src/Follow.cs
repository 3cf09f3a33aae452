/*
 * Drives a camera in one of two modes picked by the static enabledBirdView flag: trailing a target
 * transform, or flying freely as an overhead view moved by touch drags, pinches and arrow or page
 * keys. Each Update builds a goal position and a look-at point, adds any drag offset in follow
 * mode, and eases both toward their goals with SmoothDamp. Start freezes time and Move, and a
 * chain of delayed calls restores time, lets Update run, then unfreezes Move.
 */
using System;

[Serializable]
public class Follow : UnityEngine.MonoBehaviour
{
	public Follow()
	{
		this.smoothTime = 0.3f;
		this.sensitivity = 1f;
		this.touchControlMax = 50;
		this.posXdiv = 5f;
		this.posYdiv = 3f;
		this.posXdiv2 = 5f;
		this.posYdiv2 = 3f;
		this.touch2time = 0.5f;
		this.allowMove = new UnityEngine.Vector2(1f, 0f);
		this.distanceFromBall = 20f;
		this.Velocity = UnityEngine.Vector3.zero;
		this.FocusVelocity = UnityEngine.Vector3.zero;
		this.touchControl = new UnityEngine.Vector2(0f, 0f);
		this.defaultPos = new UnityEngine.Vector3(0f, 20f, 0f);
		this.cameraFocusAct = new UnityEngine.Vector3(0f, 0f, 0f);
		// tan(π/6), about 0.577; the bird-view drag code uses y*CameraDeg*2 as the world height
		// that fills the screen.
		this.CameraDeg = UnityEngine.Mathf.Tan(0.5235988f);
		this.prevMousePosition = new UnityEngine.Vector2(0f, 0f);
		this.firstMove = true;
		this.rotate = 0.1f;
	}

	public virtual void Awake()
	{
		this.defaultY = this.transform.position.y;
		this.firstMove = true;
	}

	public virtual void Start()
	{
		// The camera starts at the overhead point, with time frozen until StartFunction runs 0.05
		// s of real time later.
		this.transform.position = this.birdView;
		this.cameraFocusAct = new UnityEngine.Vector3(this.birdView.x, 0f, this.birdView.z);
		UnityEngine.Time.timeScale = 0f;
		this.StartCoroutine(this.StartFunctionAfter(0.05f));
		Move.freeze = true;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Update()
	{
		// Until StartFunction2 clears firstMove the camera stays where Start put it.
		if (this.firstMove)
		{
			return;
		}
		
		// A one-shot request from other code: it is cleared here so it drops a fixed drag offset
		// only once.
		if (Follow.forceToUnfixed)
		{
			Follow.forceToUnfixed = false;
			this.cameraFix = false;
		}
		
		// Unity's object-to-bool conversion is false for a missing or destroyed target.
		if (this.target == false)
		{
			return;
		}
		
		UnityEngine.Vector3 position;
		UnityEngine.Vector3 focus;
		if (!Follow.enabledBirdView)
		{
			// focus is the look-at point. Dividing x and z shrinks the target's offset, so
			// with div 5 a ball at x=10 gives focus x=2.
			focus = new UnityEngine.Vector3(this.target.position.x / this.posXdiv2, this.target.position.y, this.target.position.z / this.posYdiv2);
			// With allowMove.x nonzero (default (1,0)) x and z track the scaled target minus a
			// tenth of Move.rotX and Move.rotZ; otherwise the fixed defaultPos is the goal.
			if (this.allowMove.x != 0f)
			{
				position = new UnityEngine.Vector3(this.target.position.x / this.posXdiv - Move.rotX / 10f, this.transform.position.y, this.target.position.z / this.posYdiv - Move.rotZ / 10f);
			}
			else
			{
				position = this.defaultPos;
			}
			
			// With the default allowMove.y of 0 the height stays at defaultPos.y, 20; otherwise it
			// rides distanceFromBall above the target.
			if (this.allowMove.y != 0f)
			{
				position.y = this.target.position.y + this.distanceFromBall;
			}
			else
			{
				position.y = this.defaultPos.y;
			}
			
			focus.y = this.target.position.y;
		}
		else
		{
			UnityEngine.Vector3 move = UnityEngine.Vector3.zero;
			if (UnityEngine.Input.touchCount == 1)
			{
				if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary)
				{
					UnityEngine.Vector2 deltaPosition = UnityEngine.Input.GetTouch(0).deltaPosition;
					// Example: a 960-pixel-high screen and the camera at y=20 give 20*0.577*2 ≈
					// 23.1 units, about 41.6 pixels per unit; the negation moves the camera
					// against the drag.
					float pixelsPerUnit = UnityEngine.Screen.height / (this.transform.position.y * this.CameraDeg * 2f);
					move = new UnityEngine.Vector3(-deltaPosition.x / pixelsPerUnit, 0f, -deltaPosition.y / pixelsPerUnit);
				}
			}
			
			if (UnityEngine.Input.touchCount == 2)
			{
				// touchZoomDelta keeps the last finger spread; zero means no pinch is tracked and
				// blocks the zoom step below.
				if (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Began)
				{
					UnityEngine.Vector2 spread = UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(0).position;
					this.touchZoomDelta = spread.magnitude;
				}
				
				if (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Ended)
				{
					this.touchZoomDelta = 0f;
				}
				
				if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Moved) && this.touchZoomDelta != 0f)
				{
					UnityEngine.Vector2 spread = UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(0).position;
					// Spreading the fingers lowers the camera: a spread going from 300 to 350
					// pixels gives y=(300-350)/10=-5. Storing the new spread keeps each frame to
					// its own change.
					float y = (this.touchZoomDelta - spread.magnitude) / 10f;
					move = new UnityEngine.Vector3(0f, y, 0f);
					this.touchZoomDelta = spread.magnitude;
				}
			}
			
			// Each held key adds one unit per frame on top of any touch step; PageUp lowers the
			// camera.
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.UpArrow))
			{
				move += new UnityEngine.Vector3(0f, 0f, 1f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow))
			{
				move += new UnityEngine.Vector3(1f, 0f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow))
			{
				move += new UnityEngine.Vector3(-1f, 0f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.DownArrow))
			{
				move += new UnityEngine.Vector3(0f, 0f, -1f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.PageUp))
			{
				move += new UnityEngine.Vector3(0f, -1f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.PageDown))
			{
				move += new UnityEngine.Vector3(0f, 1f, 0f);
			}
			
			if (move != UnityEngine.Vector3.zero)
			{
				UnityEngine.RaycastHit hit;
				float moveLength = move.magnitude;
				UnityEngine.Vector3 moveDirection = move.normalized;
				UnityEngine.Vector3 slideDirection = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 clampedMove = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 slide = UnityEngine.Vector3.zero;
				// The ray reaches one unit past the step, so the camera keeps a one-unit gap from
				// colliders.
				if (UnityEngine.Physics.Raycast(this.birdView, moveDirection, out hit, moveLength + 1f))
				{
					print("utkozes!!!");
					// The step stops one unit short of the hit and moveLength keeps the rest; a
					// hit closer than one unit gives a negative factor that backs the camera off.
					clampedMove = moveDirection * (hit.distance - 1f);
					moveLength -= hit.distance - 1f;
					// (z, y, -x) turns a horizontal normal 90 degrees about y; projecting the
					// leftover step onto it keeps only its part along the wall, so a head-on hit
					// leaves no slide.
					slideDirection = new UnityEngine.Vector3(hit.normal.z, hit.normal.y, -hit.normal.x);
					slide = UnityEngine.Vector3.Project(moveDirection * moveLength, slideDirection);
					slideDirection = slide.normalized;
					// A second ray from the clamped point shortens the slide to stop one unit
					// before anything in its path.
					if (UnityEngine.Physics.Raycast(this.birdView + clampedMove, slideDirection, out hit, moveLength + 1f))
					{
						print("utkozes2!!!");
						slide = slideDirection * (hit.distance - 1f);
						clampedMove += slide;
					}
					else
					{
						clampedMove += slide;
					}
					
					// clampedMove now holds the move up to the wall and the slide along it.
					move = clampedMove;
				}
			}
			
			// birdView persists as the free-flight point; the look-at point is straight below it
			// at y=0.
			this.birdView += move;
			position = this.birdView;
			focus = position;
			focus.y = 0f;
		}
		
		if (!Follow.enabledBirdView)
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer)
			{
				if (UnityEngine.Input.GetMouseButtonDown(1))
				{
					// Move stays frozen while the right button is held; releasing it resets the
					// offset and unfreezes Move.
					this.MouseControl = true;
					this.prevMousePosition = UnityEngine.Input.mousePosition;
					Move.freeze = true;
				}
				
				if (this.MouseControl)
				{
					UnityEngine.Vector2 mouseDelta = (UnityEngine.Vector2)UnityEngine.Input.mousePosition - this.prevMousePosition;
					// Mouse motion since last frame, times sensitivity, accumulates into
					// touchControl, each axis clamped to ±touchControlMax (default ±50).
					this.touchControl.x = this.touchControl.x + mouseDelta.x * this.sensitivity;
					this.touchControl.y = this.touchControl.y + mouseDelta.y * this.sensitivity;
					if (!(this.touchControl.x <= this.touchControlMax))
					{
						this.touchControl.x = this.touchControlMax;
					}
					
					if (!(this.touchControl.x >= -this.touchControlMax))
					{
						this.touchControl.x = -this.touchControlMax;
					}
					
					if (!(this.touchControl.y <= this.touchControlMax))
					{
						this.touchControl.y = this.touchControlMax;
					}
					
					if (!(this.touchControl.y >= -this.touchControlMax))
					{
						this.touchControl.y = -this.touchControlMax;
					}
					
					this.prevMousePosition = UnityEngine.Input.mousePosition;
				}
				
				if (UnityEngine.Input.GetMouseButtonUp(1))
				{
					this.touchControl = new UnityEngine.Vector2(0f, 0f);
					this.MouseControl = false;
					Move.freeze = false;
				}
			}
			else
			{
				// While the offset is fixed, a tap ending within touch2time (0.5 s) of the
				// previous one releases the fix; otherwise it restarts the timer.
				if (UnityEngine.Input.touchCount == 1 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended && this.cameraFix && !this.prevEventIsMove)
				{
					if (UnityEngine.Time.time - this.touchTimer < this.touch2time)
					{
						this.cameraFix = false;
					}
					else
					{
						this.touchTimer = UnityEngine.Time.time;
					}
				}
				
				if (UnityEngine.Input.touchCount > 0 && (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary))
				{
					UnityEngine.Vector2 deltaPosition = UnityEngine.Input.GetTouch(0).deltaPosition;
					this.touchControl.x = this.touchControl.x + deltaPosition.x * this.sensitivity;
					this.touchControl.y = this.touchControl.y + deltaPosition.y * this.sensitivity;
					if (!(this.touchControl.x <= this.touchControlMax))
					{
						this.touchControl.x = this.touchControlMax;
					}
					
					if (!(this.touchControl.x >= -this.touchControlMax))
					{
						this.touchControl.x = -this.touchControlMax;
					}
					
					if (!(this.touchControl.y <= this.touchControlMax))
					{
						this.touchControl.y = this.touchControlMax;
					}
					
					if (!(this.touchControl.y >= -this.touchControlMax))
					{
						this.touchControl.y = -this.touchControlMax;
					}
					
					// Lifting a second finger during a drag fixes the offset so it stays after the
					// fingers leave.
					if (UnityEngine.Input.touchCount == 2 && UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Ended)
					{
						this.cameraFix = true;
					}
				}
				else if (this.cameraFix == false)
				{
					// With no drag and no fix the offset returns to zero, so the camera eases back
					// to its follow goal.
					this.touchControl = new UnityEngine.Vector2(0f, 0f);
				}
			}
			
			// The offset moves the camera fully, the look-at point by a tenth, and lowers the
			// camera by (|offset|/5)²: an offset of (10,0) shifts x by 10, focus x by 1 and y down
			// by 4.
			position.x = position.x + this.touchControl.x;
			focus.x = focus.x + this.touchControl.x / 10f;
			position.z = position.z + this.touchControl.y;
			position.y = position.y - this.touchControl.magnitude / 5f * (this.touchControl.magnitude / 5f);
			focus.z = focus.z + this.touchControl.y / 10f;
		}
		
		UnityEngine.Vector3 worldUp = UnityEngine.Vector3.zero;
		
		if (!Follow.enabledBirdView)
		{
			worldUp = new UnityEngine.Vector3(0f, 20f, 100f);
		}
		
		// Velocity and FocusVelocity carry SmoothDamp's state between frames, one per goal, so
		// position and focus ease independently.
		this.transform.position = UnityEngine.Vector3.SmoothDamp(this.transform.position, position, ref this.Velocity, this.smoothTime);
		this.cameraFocusAct = UnityEngine.Vector3.SmoothDamp(this.cameraFocusAct, focus, ref this.FocusVelocity, this.smoothTime);
		this.transform.LookAt(this.cameraFocusAct, worldUp);
	}

	// Invoke counts scaled time, which stands still at timeScale 0, so this waits in real time.
	private System.Collections.IEnumerator StartFunctionAfter(float seconds)
	{
		float start = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup < start + seconds)
		{
			yield return null;
		}
		this.StartFunction();
	}

	/// <summary>
	/// Restores normal time after Start's freeze and sets a 0.01 s physics step; from here Invoke
	/// delays run on scaled time.
	/// </summary>
	public virtual void StartFunction()
	{
		UnityEngine.Time.timeScale = 1f;
		UnityEngine.Time.fixedDeltaTime = 0.01f;
		this.Invoke("StartFunction2", 2f);
	}

	/// <summary>
	/// Lets Update start moving the camera, then unfreezes Move one second later.
	/// </summary>
	public virtual void StartFunction2()
	{
		this.firstMove = false;
		this.Invoke("EnablePlaying", 1f);
	}

	public virtual void EnablePlaying()
	{
		Move.freeze = false;
	}

	public virtual void Main()
	{
	}

	public float smoothTime;

	public float sensitivity;

	public int touchControlMax;

	/// <summary>
	/// posXdiv and posYdiv shrink the target's x and z for the camera position; posXdiv2 and
	/// posYdiv2 do the same for the look-at point.
	/// </summary>
	public float posXdiv;

	public float posYdiv;

	public float posXdiv2;

	public float posYdiv2;

	public float touch2time;

	public UnityEngine.Transform target;

	public UnityEngine.Vector2 allowMove;

	public float distanceFromBall;

	public UnityEngine.Vector3 birdView;

	/// <summary>
	/// Static, so one flag switches every Follow camera between following and bird view.
	/// </summary>
	[NonSerialized]
	public static bool enabledBirdView;

	[NonSerialized]
	public static bool forceToUnfixed;
	
	private UnityEngine.Vector3 Velocity;

	private UnityEngine.Vector3 FocusVelocity;

	private float camX;

	private float camY;

	private UnityEngine.Vector2 touchControl;

	private float touchZoomDelta;

	private bool cameraFix;

	private float touchTimer;

	private UnityEngine.Vector3 defaultPos;

	private float defaultY;

	private bool prevEventIsMove;

	private UnityEngine.Vector3 cameraFocusAct;

	private float CameraDeg;

	private bool MouseControl;

	private UnityEngine.Vector2 prevMousePosition;

	private bool firstMove;

	public float rotate;
}
