using System;

/// <summary>
/// Camera rig that chases the target ball, or in overhead mode moves freely. Mouse or touch offsets
/// pan it, clamped to plus or minus touchControlMax on each axis.
/// </summary>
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
		this.Velocity2 = UnityEngine.Vector3.zero;
		this.touchControl = new UnityEngine.Vector2(0f, 0f);
		this.defaultPos = new UnityEngine.Vector3(0f, 20f, 0f);
		this.cameraFocusAct = new UnityEngine.Vector3(0f, 0f, 0f);
		// Tangent of 30 degrees (0.5235988 rad), used to turn screen pixels into world units at
		// the camera's height.
		this.CameraDeg = UnityEngine.Mathf.Tan(0.5235988f);
		this.prevMousePosition = new UnityEngine.Vector2(0f, 0f);
		this.firstMove = true;
		this.rotate = 0.1f;
	}

	public virtual void Awake()
	{
		// defaultY is recorded but the update loop never reads it.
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
		// The ball stays frozen through the intro; EnablePlaying releases it about 3 s after
		// start.
		Move.freeze = true;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Update()
	{
		// No camera motion until StartFunction2 clears firstMove, so the opening overhead shot
		// holds still.
		if (this.firstMove)
		{
			return;
		}
		
		if (Follow.forceToUnfixed)
		{
			Follow.forceToUnfixed = false;
			this.cameraFix = false;
		}
		
		// Unity's bool conversion of a Transform is also false for a destroyed object, so this
		// covers both null and destroyed.
		if (this.target == false)
		{
			return;
		}
		
		UnityEngine.Vector3 position;
		UnityEngine.Vector3 position2;
		if (!Follow.enabledBirdView)
		{
			// position2 is the look-at focus. Dividing x and z shrinks the target's offset, so
			// with div 5 a ball at x=10 gives focus x=2.
			position2 = new UnityEngine.Vector3(this.target.position.x / this.posXdiv2, this.target.position.y, this.target.position.z / this.posYdiv2);
			if (this.allowMove.x != 0f)
			{
				// Move.rotX and rotZ tilt the camera position against the board's rotation, at a
				// tenth of their value.
				position = new UnityEngine.Vector3(this.target.position.x / this.posXdiv - Move.rotX / 10f, this.transform.position.y, this.target.position.z / this.posYdiv - Move.rotZ / 10f);
			}
			else
			{
				position = this.defaultPos;
			}
			
			if (this.allowMove.y != 0f)
			{
				position.y = this.target.position.y + this.distanceFromBall;
			}
			else
			{
				position.y = this.defaultPos.y;
			}
			
			position2.y = this.target.position.y;
		}
		else
		{
			UnityEngine.Vector3 a = UnityEngine.Vector3.zero;
			if (UnityEngine.Input.touchCount == 1)
			{
				if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary)
				{
					UnityEngine.Vector2 deltaPosition = UnityEngine.Input.GetTouch(0).deltaPosition;
					// Pixels per world unit at the current height. With a 1080 px screen and
					// height 20: 1080/(20*0.577*2) is about 46.8, so a 47 px drag moves the view
					// about 1 unit.
					float num = UnityEngine.Screen.height / (this.transform.position.y * this.CameraDeg * 2f);
					a = new UnityEngine.Vector3(-deltaPosition.x / num, 0f, -deltaPosition.y / num);
				}
			}
			
			if (UnityEngine.Input.touchCount == 2)
			{
				// The pinch distance is taken when the second finger lands. Zero means no pinch is
				// active, and the move step below then stays off.
				if (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Began)
				{
					UnityEngine.Vector2 vector = UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(0).position;
					this.touchZoomDelta = vector.magnitude;
				}
				
				if (UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Ended)
				{
					this.touchZoomDelta = 0f;
				}
				
				if ((UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Moved) && this.touchZoomDelta != 0f)
				{
					UnityEngine.Vector2 vector2 = UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(0).position;
					// Fingers moving apart give a negative y, so the camera drops and zooms in. A
					// 50 px spread lowers it 5 units.
					float y = (this.touchZoomDelta - vector2.magnitude) / 10f;
					a = new UnityEngine.Vector3(0f, y, 0f);
					this.touchZoomDelta = vector2.magnitude;
				}
			}
			
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.UpArrow))
			{
				a += new UnityEngine.Vector3(0f, 0f, 1f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow))
			{
				a += new UnityEngine.Vector3(1f, 0f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow))
			{
				a += new UnityEngine.Vector3(-1f, 0f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.DownArrow))
			{
				a += new UnityEngine.Vector3(0f, 0f, -1f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.PageUp))
			{
				a += new UnityEngine.Vector3(0f, -1f, 0f);
			}
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.PageDown))
			{
				a += new UnityEngine.Vector3(0f, 1f, 0f);
			}
			
			if (a != UnityEngine.Vector3.zero)
			{
				UnityEngine.RaycastHit hit;
				float num2 = a.magnitude;
				UnityEngine.Vector3 a2 = a.normalized;
				UnityEngine.Vector3 vector3 = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 vector4 = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 vector5 = UnityEngine.Vector3.zero;
				// The cast reaches 1 unit past the move so the camera halts 1 unit short of any
				// surface it hits.
				if (UnityEngine.Physics.Raycast(this.birdView, a2, out hit, num2 + 1f))
				{
					print("utkozes!!!");
					vector4 = a2 * (hit.distance - 1f);
					num2 -= hit.distance - 1f;
					// A horizontal tangent to the surface hit, from the normal (x,y,z) mapped to
					// (z,y,-x). The leftover motion is projected onto it so the camera slides
					// along the wall.
					vector3 = new UnityEngine.Vector3(hit.normal.z, hit.normal.y, -hit.normal.x);
					vector5 = UnityEngine.Vector3.Project(a2 * num2, vector3);
					vector3 = vector5.normalized;
					// A second cast along the slide direction stops the slide 1 unit before a
					// further obstacle.
					if (UnityEngine.Physics.Raycast(this.birdView + vector4, vector3, out hit, num2 + 1f))
					{
						print("utkozes2!!!");
						vector5 = vector3 * (hit.distance - 1f);
						vector4 += vector5;
					}
					else
					{
						vector4 += vector5;
					}
					
					// vector4 now holds the move up to the wall and the slide along it.
					a = vector4;
				}
			}
			
			this.birdView += a;
			position = this.birdView;
			position2 = position;
			position2.y = 0f;
		}
		
		if (!Follow.enabledBirdView)
		{
			// Right-mouse panning is read only in the editor and Windows players; every other
			// platform takes the touch branch.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer)
			{
				if (UnityEngine.Input.GetMouseButtonDown(1))
				{
					this.MouseControl = true;
					this.prevMousePosition = UnityEngine.Input.mousePosition;
					// Holding the right mouse button freezes the ball while the view is being
					// panned.
					Move.freeze = true;
				}
				
				if (this.MouseControl)
				{
					UnityEngine.Vector2 vector6 = (UnityEngine.Vector2)UnityEngine.Input.mousePosition - this.prevMousePosition;
					this.touchControl.x = this.touchControl.x + vector6.x * this.sensitivity;
					this.touchControl.y = this.touchControl.y + vector6.y * this.sensitivity;
					UnityEngine.Vector2 vector7 = this.touchControl;
					if (!(vector7.x <= this.touchControlMax))
					{
						this.touchControl.x = (float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector8 = this.touchControl;
					if (!(vector8.x >= -this.touchControlMax))
					{
						this.touchControl.x = -(float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector9 = this.touchControl;
					if (!(vector9.y <= this.touchControlMax))
					{
						this.touchControl.y = (float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector10 = this.touchControl;
					if (!(vector10.y >= -this.touchControlMax))
					{
						this.touchControl.y = -(float)this.touchControlMax;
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
					UnityEngine.Vector2 deltaPosition2 = UnityEngine.Input.GetTouch(0).deltaPosition;
					this.touchControl.x = this.touchControl.x + deltaPosition2.x * this.sensitivity;
					this.touchControl.y = this.touchControl.y + deltaPosition2.y * this.sensitivity;
					UnityEngine.Vector2 vector11 = this.touchControl;
					if (!(vector11.x <= this.touchControlMax))
					{
						this.touchControl.x = (float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector12 = this.touchControl;
					if (!(vector12.x >= -this.touchControlMax))
					{
						this.touchControl.x = -(float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector13 = this.touchControl;
					if (!(vector13.y <= this.touchControlMax))
					{
						this.touchControl.y = (float)this.touchControlMax;
					}
					
					UnityEngine.Vector2 vector14 = this.touchControl;
					if (!(vector14.y >= -this.touchControlMax))
					{
						this.touchControl.y = -(float)this.touchControlMax;
					}
					
					if (UnityEngine.Input.touchCount == 2 && UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Ended)
					{
						this.cameraFix = true;
					}
				}
				else if (this.cameraFix == false)
				{
					// With no drag and no pin, the pan offset snaps back to zero and the camera
					// recenters.
					this.touchControl = new UnityEngine.Vector2(0f, 0f);
				}
			}
			
			position.x = position.x + this.touchControl.x;
			position2.x = position2.x + this.touchControl.x / 10f;
			position.z = position.z + this.touchControl.y;
			// Height drops with the square of the offset over 5. At the 50 clamp on one axis that
			// is (50/5)^2 = 100 units.
			position.y = position.y - this.touchControl.magnitude / 5f * (this.touchControl.magnitude / 5f);
			position2.z = position2.z + this.touchControl.y / 10f;
		}
		
		UnityEngine.Vector3 worldUp = UnityEngine.Vector3.zero;
		
		if (!Follow.enabledBirdView)
		{
			// Outside overhead mode this vector is the LookAt up direction. In overhead mode a
			// zero up vector is passed.
			worldUp = new UnityEngine.Vector3(0f, 20f, 100f);
		}
		
		// Position and focus share smoothTime but keep separate velocities, since SmoothDamp keeps
		// its state in each ref.
		this.transform.position = UnityEngine.Vector3.SmoothDamp(this.transform.position, position, ref this.Velocity, this.smoothTime);
		this.cameraFocusAct = UnityEngine.Vector3.SmoothDamp(this.cameraFocusAct, position2, ref this.Velocity2, this.smoothTime);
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

	public virtual void StartFunction()
	{
		UnityEngine.Time.timeScale = 1f;
		// Physics step 0.01 s, so 100 fixed updates per second.
		UnityEngine.Time.fixedDeltaTime = 0.01f;
		this.Invoke("StartFunction2", 2f);
	}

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

	public float posXdiv;

	public float posYdiv;

	public float posXdiv2;

	public float posYdiv2;

	public float touch2time;

	public UnityEngine.Transform target;

	public UnityEngine.Vector2 allowMove;

	public float distanceFromBall;

	public UnityEngine.Vector3 birdView;

	[NonSerialized]
	public static bool enabledBirdView;

	[NonSerialized]
	public static bool forceToUnfixed;
	
	private UnityEngine.Vector3 Velocity;

	private UnityEngine.Vector3 Velocity2;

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
