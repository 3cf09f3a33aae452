/*
 * Shows a row of items (textured planes or supplied GameObjects) under renderSceneParent, where
 * one item faces a dedicated camera that renders into a RenderTexture shown on renderTargetObject.
 * Every item has two pose holders: currentTransforms holds the layout for selectedIndex and
 * nextTransforms the layout for targetIndex, both filled by the calculateTransforms delegate.
 * MoveImages blends the items between the two layouts by movementTime, from 0 to 1. Update drives
 * either a timed step started by MoveTo, MovePrev, MoveNext or the arrow keys, or a mouse drag
 * that scrubs movementTime. Once a step completes, next poses are copied into current and the
 * target becomes the selection. Awake's setupScene creates the light that the Init methods later
 * enable, so setup runs before either Init method.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoverFlow : MonoBehaviour
{
    private const string shaderName = "Particles/VertexLit Blended";
    /// <summary>
    /// Displayed items; index i here matches index i in both pose holder arrays.
    /// </summary>
    private GameObject[] texturePlanes;
    /// <summary>
    /// Empty GameObjects whose local pose is the layout facing selectedIndex; MoveImages lerps from
    /// these.
    /// </summary>
    private Transform[] currentTransforms;
    /// <summary>
    /// Empty GameObjects whose local pose is the layout facing targetIndex; a finished step copies
    /// them into currentTransforms.
    /// </summary>
    private Transform[] nextTransforms;
    private int selectedIndex;
    private int targetIndex;    
    /// <summary>
    /// Blend factor for MoveImages: 0 shows the selectedIndex layout, 1 the targetIndex layout.
    /// </summary>
    private float movementTime;
    /// <summary>
    /// Steps queued while an auto move runs, kept within -1..1 by MovePrev and MoveNext and used up
    /// one at a time by AutoMovementUpdate.
    /// </summary>
    private int autoTargetDifference;

  
	/// <summary>
	/// Fills each Transform with the pose its item takes when item facingIndex faces the camera;
	/// can be replaced through CalculateTransforms.
	/// </summary>
	public delegate void CalculateTransformsFn(Transform[] transforms, int facingIndex);
    private CalculateTransformsFn calculateTransforms;

    public GameObject renderSceneParent;
    public GameObject cameraObject;
    private Camera renderCamera;
    private RenderTexture renderTexture;
    private Material renderMaterial;
    private Light renderLight;
    public GameObject renderTargetObject;

    /// <summary>
    /// The camera sits at local z = -renderCameraDistance under renderSceneParent, and the light
    /// sits one unit further back.
    /// </summary>
    public float renderCameraDistance = 2.1f;
    /// <summary>
    /// Size of the RenderTexture, used only when the target material does not already carry one.
    /// </summary>
    private int renderTextureWidth = 256;
    private int renderTextureHeight = 128;
    
    /// <summary>
    /// Items within this many indices of the selection are shown and animated.
    /// </summary>
    private int visibleNeighbour = 2; 
    
    /// <summary>
    /// Auto moves advance movementTime by scrollSpeed per second, so at 1.0 one step takes one
    /// second.
    /// </summary>
    public float scrollSpeed = 1.0f;

    /// <summary>
    /// Read by the mouse drag path as the movementTime change per pixel of horizontal drag; at
    /// 0.005, a 200 pixel drag completes one step.
    /// </summary>
    public float touchScrollSpeed = 0.005f;

    private bool useTouch;

    private bool autoMove;
    private Vector3 lastInputPos;
    private Vector3 deltaInput;
    private bool mouseDown;
    private Touch touch;

    //egyes input fazisai
    private enum InputPhase { Begin, Move, End, Cancel };
    /// <summary>
    /// End waits for a press on the target, Begin picks a direction on the next frame, Move scrubs,
    /// and Cancel ignores input until release.
    /// </summary>
    private InputPhase inputPhase = InputPhase.End;

    /// <summary>
    /// Starts at -1 so the first Update always runs CheckVisibility.
    /// </summary>
    private int lastSelected = -1;

    private enum Direction { Left, Right };
    
    /// <summary>
    /// Right targets selectedIndex + 1 and Left targets selectedIndex - 1.
    /// </summary>
    Direction moveDirection = Direction.Right;

    // PlugIn egyedi beallitasok
    public float sideDistance = 1.0f;
    /// <summary>
    /// Gap in local x on each side of the facing item; sideDistance is the spacing between the
    /// other items.
    /// </summary>
    public float centerDistance = 4.0f;
    /// <summary>
    /// Used only by CalcMovementTime, which scales a drag delta by this factor and caps the result
    /// at maxSpeed.
    /// </summary>
    public float inputMultiplier = 3.2f;
    public float maxSpeed = 0.2f;
    /// <summary>
    /// Shader looked up by name for the material of every plane built by CreateTexturePlanes.
    /// </summary>
    private string texturePlaneShaderName = "Diffuse";
    /// <summary>
    /// x and y become the local x and z scale of every pose, since a Plane lies in its local XZ
    /// plane.
    /// </summary>
    private Vector2 texturePlaneScale;

    void Awake()
    {
        // The layout function must be set before setupScene and the Init methods, which call it
        // through the delegate.
        calculateTransforms = DefualtCalcTransforms;

        useTouch = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        // Only logs; setupScene below still parents the camera and light to renderSceneParent, so
        // it has to be assigned.
        if (renderSceneParent == null)
        {
            Debug.Log("A rendererSceneParent nincs beallitva! (hol legyen renderelve a jelenet?)");
        }       
        setupScene();

    }

    void Update()
    {
        // Auto moves and drag input exclude each other: while autoMove is set, the mouse is not
        // read at all.
        if (autoMove)
        {
            if (selectedIndex != targetIndex)
            {               
                AutoMovementUpdate();
            }
        }
        else
        {
            MouseInputUpdate();
        }
        
        

        // Visibility is recomputed once per change of selection, not every frame.
        if (lastSelected != selectedIndex)
        {
            CheckVisibility();
            lastSelected = selectedIndex;
        }

        // Keys act on release; during an auto move they queue a follow-up step instead.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            MovePrev();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            MoveNext();
        }
    }

    private void MouseInputUpdate()
    {
        
        // mouseDown follows the left button across frames so the drag keeps working even when the
        // pointer leaves the target.
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
        }

        if (mouseDown)
        {
            switch (inputPhase)
            {
                case InputPhase.Begin:
                    // lastInputPos was taken on the press frame in End, so this delta is the
                    // motion since that frame.
                    deltaInput = Input.mousePosition - lastInputPos;
                    lastInputPos = Input.mousePosition;
                    inputPhase = InputPhase.Move;

                    if (deltaInput.x < 0)
                        moveDirection = Direction.Left;
                    else
                        moveDirection = Direction.Right;
                    
                    // At an end of the row the other neighbour is tried; with a single item
                    // neither exists, and input is cancelled until release.
                    if (!InputSetNextTarget(moveDirection))
                    {
                        moveDirection = moveDirection == Direction.Left ? Direction.Right : Direction.Left;
                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }
                    break;

                case InputPhase.Move:

                    deltaInput = Input.mousePosition - lastInputPos;
                    lastInputPos = Input.mousePosition;
                    // The step is complete, so the target becomes the selection and scrubbing goes
                    // on toward the next item in the same direction. InputSetNextTarget resets
                    // movementTime to 0.
                    if (movementTime >= 1.0f)
                    {
                        selectedIndex = targetIndex;
                        CopyTransforms(nextTransforms, currentTransforms);
                        
                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }
                    else if (movementTime < 0)
                    {
                        // Dragged back past the start, so the direction flips and the neighbour on
                        // the other side becomes the target, letting the drag continue past
                        // selectedIndex.
                        movementTime = 0;
                        moveDirection = moveDirection == Direction.Right ? Direction.Left : Direction.Right;
                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }

                    // Progress is signed by direction: with Right a leftward drag raises
                    // movementTime, and with Left a rightward drag does. For example, Right with a
                    // -40 pixel frame delta adds 0.005 * 40 = 0.2.
                    float movement = touchScrollSpeed;

                    if (moveDirection == Direction.Right)
                        movement *= -deltaInput.x;
                    else
                        movement *= deltaInput.x;

                    movementTime += movement;
                    MoveImages(movementTime, currentTransforms, nextTransforms);
                    break;

                case InputPhase.End:
                    lastInputPos = Input.mousePosition;
                    // A press counts only if it lands on the render target's collider; otherwise
                    // the phase stays End.
                    if (IsPosOnTarget(lastInputPos))
                    {
                        inputPhase = InputPhase.Begin;
                    }
                    break;

                case InputPhase.Cancel:
                    break;
            }
        }
        else
        {
            // On release, a partly done step eases back toward the selected layout over the
            // following frames.
            inputPhase = InputPhase.End;
            ScrollBackToLast();
        }

    }
       
    /// <summary>
    /// Runs the same state machine as MouseInputUpdate, driven by the first touch instead of the
    /// mouse.
    /// </summary>
    private void TouchInputUpdate()
    {
        if (Input.touchCount > 0)
        {
            switch (inputPhase)
            {
                case InputPhase.Begin:

                    deltaInput = touch.deltaPosition;
                    inputPhase = InputPhase.Move;

                    if (deltaInput.x < 0)
                        moveDirection = Direction.Left;
                    else
                        moveDirection = Direction.Right;

                    if (!InputSetNextTarget(moveDirection))
                    {
                        moveDirection = moveDirection == Direction.Left ? Direction.Right : Direction.Left;
                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }
                    break;

                case InputPhase.Move:

                    deltaInput = touch.deltaPosition;
                    if (movementTime >= 1.0f)
                    {
                        selectedIndex = targetIndex;
                        CopyTransforms(nextTransforms, currentTransforms);

                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }
                    else if (movementTime < 0)
                    {
                        movementTime = 0;
                        moveDirection = moveDirection == Direction.Right ? Direction.Left : Direction.Right;
                        if (!InputSetNextTarget(moveDirection))
                            inputPhase = InputPhase.Cancel;
                    }

                    // Fixed factor of 0.01 per unit of horizontal touch delta; touchScrollSpeed is
                    // not used here.
                    float movement = 0.01f;

                    if (moveDirection == Direction.Right)
                        movement *= -deltaInput.x;
                    else
                        movement *= deltaInput.x;

                    movementTime += movement;
                    MoveImages(movementTime, currentTransforms, nextTransforms);
                    break;

                case InputPhase.End:
                    // A new interaction starts only on a touch in its Began phase, and only if it
                    // hits the target.
                    if (Input.touches[0].phase == TouchPhase.Began)
                    {
                        touch = Input.touches[0];
                        lastInputPos = Input.touches[0].position;
                        if (IsPosOnTarget(lastInputPos))
                        {
                            inputPhase = InputPhase.Begin;
                        }
                    }
                    break;

                case InputPhase.Cancel:
                    break;
            }
        }
        else
        {            
            inputPhase = InputPhase.End;
            ScrollBackToLast();
        }
    }

    /// <summary>
    /// Eases movementTime toward 0, so the items fall back onto currentTransforms. Each frame it
    /// subtracts movementTime squared, clamped to 0.005..0.015. For example, 0.5 gives 0.25, capped
    /// to 0.015, leaving 0.485; 0.05 gives 0.0025, raised to 0.005.
    /// </summary>
    private void ScrollBackToLast()
    {
        if (movementTime > 0.0f)
        {
            // Resetting the target narrows MoveImages' update range to items near the selection.
            targetIndex = selectedIndex;
            float diff = movementTime * movementTime;
            diff = Mathf.Min(diff, 0.015f);
            movementTime -= Mathf.Max(diff, 0.005f);
            if (movementTime < 0)
            {
                movementTime = 0;
            }
            MoveImages(movementTime, currentTransforms, nextTransforms);
        }
    }

    private void AutoMovementUpdate()
    {
        // Frame-rate independent: progress grows with elapsed time.
        movementTime += Time.deltaTime * scrollSpeed;
        if (movementTime < 1)
        {
            MoveImages(movementTime, currentTransforms, nextTransforms);
        }
        else
        {
            // Snaps to exactly 1 so the items end precisely on the target poses before those poses
            // are committed.
            MoveImages(1.0f, currentTransforms, nextTransforms);
            selectedIndex = targetIndex;
            CopyTransforms(nextTransforms, currentTransforms);
            movementTime = 0;
            autoMove = false;

            // autoMove is already false, so MovePrev and MoveNext here start a fresh MoveTo for
            // the queued step.
            if (autoTargetDifference < 0)
            {
                autoTargetDifference++;
                MovePrev();
            }
            else if (autoTargetDifference > 0)
            {
                autoTargetDifference--;
                MoveNext();
            }
        }
    }

    /// <summary>
    /// Casts from the main camera through a screen point. If nothing is hit, hit.transform is null
    /// and the result is false.
    /// </summary>
    private bool IsPosOnTarget(Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(ray, out hit);
        return (hit.transform == renderTargetObject.transform);
    }

    /// <summary>
    /// At rest, starts one step back unless item 0 is selected. During a move, it queues a step
    /// back or cancels a queued forward step.
    /// </summary>
    public void MovePrev()
    {
        if (!autoMove)
        {
            if (selectedIndex > 0)
            {
                MoveTo(selectedIndex - 1);
            }
        }
        else if (autoTargetDifference > -1)
        {
            autoTargetDifference--;
        }
    }

    /// <summary>
    /// Mirror of MovePrev: steps forward unless the last item is selected, or queues one step
    /// during a move.
    /// </summary>
    public void MoveNext()
    {
        if (!autoMove)
        {
            if (selectedIndex < texturePlanes.Length - 1)
            {
                MoveTo(selectedIndex + 1);
            }
        }
        else if (autoTargetDifference < 1)
        {
            autoTargetDifference++;
        }
    }

    /// <summary>
    /// The current index and out-of-range indices are ignored. A distant index is reached in a
    /// single blend rather than item by item.
    /// </summary>
    public void MoveTo(int index)
    {
        if (selectedIndex == index)
            return;

        if (index >= texturePlanes.Length || index < 0)
            return;

        movementTime = 0.0f;
        targetIndex = index;
        // Only the target layout is computed here; currentTransforms still holds the selected
        // layout, and Update then animates between the two.
        calculateTransforms(nextTransforms, targetIndex);

        autoMove = true;
    }

    /// <summary>
    /// Returns false without changing any state when the neighbour in that direction does not
    /// exist.
    /// </summary>
    bool InputSetNextTarget(Direction direction)
    {
        int index = (direction == Direction.Left) ? selectedIndex - 1 : selectedIndex + 1;
               
        if (index >= texturePlanes.Length || index < 0)
        {
            Debug.Log("CoverFlow::InputSetNextTarget got invalid index:" + index);
            return false;
        }

        movementTime = 0;
        targetIndex = index;
        calculateTransforms(nextTransforms, targetIndex);

        return true;
    }

    void InputChangeDirection()
    {
        // Reverses a step in place: the arrays swap and the factor is mirrored, so the displayed
        // pose is unchanged. For example, 0.3 becomes 0.7.
        movementTime = 1.0f - movementTime;
        Transform[] temp = currentTransforms;
        currentTransforms = nextTransforms;
        nextTransforms = temp;

        moveDirection = moveDirection == Direction.Left ? Direction.Right : Direction.Left;
    }
    
    void CheckVisibility()
    {
        if (texturePlanes == null)
        {
            return;
        }

        for (int i = 0; i < texturePlanes.Length; i++)
        {
            // Only items within visibleNeighbour (2) of the selection are rendered. MoveImages
            // updates those and the ones near the target, which come into view after the step.
            if (Mathf.Abs(selectedIndex - i) <= visibleNeighbour)
            {
                texturePlanes[i].renderer.enabled = true;              
            }
            else
            {
                texturePlanes[i].renderer.enabled = false;             
            }
        }
    }

    void setupScene()
    {
        // A RenderTexture already on the target material is reused; any other texture there is a
        // placeholder and is replaced.
        if (renderTargetObject.renderer.material.mainTexture is RenderTexture)
        {
            renderTexture = (renderTargetObject.renderer.material.mainTexture as RenderTexture);
        }
        else
        {
            renderTexture = new RenderTexture(renderTextureWidth, renderTextureHeight, 16);
            renderTargetObject.renderer.material.mainTexture = renderTexture;
        }

        // Without a supplied camera, one is built that renders into the texture with a transparent
        // black clear. Depth -1 makes it render before cameras with higher depth.
        if (cameraObject == null)
        {
            cameraObject = new GameObject("MoreGames/RenderCamera");
            cameraObject.transform.parent = renderSceneParent.transform;
            cameraObject.transform.localPosition = new Vector3(0, 0, -renderCameraDistance);
            cameraObject.transform.forward = new Vector3(0, 0, 1);
            cameraObject.transform.up = Vector3.up;
            renderCamera = cameraObject.AddComponent<Camera>();
            renderCamera.targetTexture = renderTexture;
            renderCamera.clearFlags = CameraClearFlags.SolidColor;
            renderCamera.backgroundColor = new Color(0, 0, 0, 0);

            print("rendercamera alpha: " + renderCamera.backgroundColor.a);

            renderCamera.depth = -1;
        }
        else
        {
            // A supplied camera is placed the same way and must already have a Camera component.
            cameraObject.transform.parent = renderSceneParent.transform;
            cameraObject.transform.localPosition = new Vector3(0, 0, -renderCameraDistance);
            cameraObject.transform.forward = new Vector3(0, 0, 1);
            cameraObject.transform.up = Vector3.up;

            renderCamera = cameraObject.GetComponent<Camera>();
            renderCamera.targetTexture = renderTexture;
        }
                
        GameObject rl = new GameObject("MoreGames/RenderLight");
        rl.transform.parent = renderSceneParent.transform;
        rl.transform.localPosition = new Vector3(0, 0, -renderCameraDistance - 1.0f);
        renderLight = rl.AddComponent<Light>();
        renderLight.type = LightType.Spot;
        renderLight.color = Color.white;
        renderLight.range = 20.0f;
        renderLight.intensity = 0.5f;
        renderLight.shadows = LightShadows.None;
        // The light stays inactive until an Init method has built the items.
        renderLight.gameObject.active = false;
    }
    
    //hivhato fuggveny
    public void InitWithTextures(List<Texture2D> textures, Vector2 texturePlaneScale)
    {
        this.texturePlaneScale = texturePlaneScale;
        // Destroy takes effect at the end of the frame, and the arrays are replaced right after.
        DestroyPoseHolders();
        currentTransforms = new Transform[textures.Count];
        nextTransforms = new Transform[textures.Count];
        for (int i = 0; i < textures.Count; i++)
        {
            // Holders are created at the scene root; the default layout function parents them
            // under renderSceneParent.
            currentTransforms[i] = new GameObject().transform;
            nextTransforms[i] = new GameObject().transform;
        }

        //jelenlegi transform lista beallitasa
        calculateTransforms(currentTransforms, 0);
            
        // Planes start in the layout where item 0 faces the camera.
        CreateTexturePlanes(textures, currentTransforms); 
        CheckVisibility();
        renderLight.gameObject.active = true;

    }

    public void InitWithGameObjects(List<GameObject> gameObjects, Vector2 goScale)
    {
        this.texturePlaneScale = goScale;
        DestroyPoseHolders();
        currentTransforms = new Transform[gameObjects.Count];
        nextTransforms = new Transform[gameObjects.Count];
        for(int i = 0; i < gameObjects.Count; i++)
        {
            currentTransforms[i] = new GameObject().transform;
            nextTransforms[i] = new GameObject().transform;
        }
        
        //jelenlegi transform lista beallitasa
        calculateTransforms(currentTransforms, 0);
        
        //eredeti itemek törlése
        if (texturePlanes != null)
        {
            foreach (GameObject plane in texturePlanes)
                Destroy(plane);
        }

        // The caller's objects themselves become the items, reparented and posed like the holders
        // for facing index 0.
        texturePlanes = new GameObject[gameObjects.Count];
        for (int i = 0; i < gameObjects.Count; i++)
        {
            GameObject go = gameObjects[i];
            go.transform.parent = currentTransforms[i].parent;
            go.transform.localPosition = currentTransforms[i].localPosition;
            go.transform.localRotation = currentTransforms[i].localRotation;
            go.transform.localScale = currentTransforms[i].localScale;
            texturePlanes[i] = go; 
        }
        CheckVisibility();
        renderLight.gameObject.active = true;
    }
       
    /// <summary>
    /// Lays the items out along local x so the facing item lands at x = 0. With sideDistance 1,
    /// centerDistance 4 and facingIndex 2, offset is -4: items 0 and 1 go to -4 and -3, item 2 to
    /// 0, and items 3 and 4 to 3 and 4. In general, neighbours sit at ±(centerDistance/2 + k *
    /// sideDistance).
    /// </summary>
    void DefualtCalcTransforms(Transform[] transforms, int facingIndex)
    {
       
	    // feltetezzuk h a camera egyenesen, balra nezi a kulso texturakat
        float offset = -(facingIndex * sideDistance + centerDistance / 2.0f); //kezdeti pozicio
        Quaternion targetRotation = new Quaternion();
        Vector3 targetPosition = new Vector3(offset,0,0);

        for (int i = 0; i < transforms.Length; i++)
        {

            Transform target = transforms[i];
            target.parent = renderSceneParent.transform;

            if (i < facingIndex)
            {
                // A Plane shows its local +Y, so pointing up along camera.right turns items left
                // of the facing one toward the centre.
                targetRotation.SetLookRotation(-cameraObject.transform.up,cameraObject.transform.right);
                target.localPosition = targetPosition;
            }
            else if (i == facingIndex)
            {
                // Up along -camera.forward turns the facing item toward the camera; the two
                // half-gaps of centerDistance put it at the centre of its gap.
                targetRotation.SetLookRotation(-cameraObject.transform.up,-cameraObject.transform.forward);
                targetPosition.x += centerDistance/2.0f;
                target.localPosition = targetPosition;
                targetPosition.x += centerDistance/2.0f;
            }
            else if(i > facingIndex)
            {
                // Up along -camera.right turns items on the right toward the centre.
                targetRotation.SetLookRotation(-cameraObject.transform.up,-cameraObject.transform.right);
                target.localPosition = targetPosition;
            }
            
            //mindenki tavola
            targetPosition.x += sideDistance;

            target.localRotation = targetRotation;
            target.localScale = new Vector3(texturePlaneScale.x, 1, texturePlaneScale.y);

        }
    }
    /// <summary>
    /// Position and scale are lerped and rotation uses Quaternion.Lerp, all per item. Items far
    /// from both the selection and the target keep their old pose.
    /// </summary>
    void MoveImages(float time, Transform[] current, Transform[] next)
    {
        for (int i = 0; i < current.Length; i++)
        {
            if (Mathf.Abs(selectedIndex - i) <= visibleNeighbour || Mathf.Abs(targetIndex - i) <= visibleNeighbour)
            {
                texturePlanes[i].transform.localPosition = Vector3.Lerp(current[i].localPosition, next[i].localPosition, time);
                texturePlanes[i].transform.localRotation = Quaternion.Lerp(current[i].localRotation, next[i].localRotation, time);
                texturePlanes[i].transform.localScale = Vector3.Lerp(current[i].localScale, next[i].localScale, time);
            }
        }
    }


    /// <summary>
    /// Converts a drag delta to progress relative to the width of the target's bounds, clamped to
    /// ±maxSpeed. For example, width 2 and delta 0.5 give 0.5 / 2 * 3.2 = 0.8, capped to 0.2.
    /// </summary>
    float CalcMovementTime(float delta)
    {
        if (delta > 0)
            return Mathf.Min(delta / renderTargetObject.renderer.bounds.size.x * inputMultiplier, maxSpeed);

        return Mathf.Max(delta / renderTargetObject.renderer.bounds.size.x * inputMultiplier, -maxSpeed);
    }	
    void CreateTexturePlanes(List<Texture2D> textures, Transform[] transforms)
    {
        if (texturePlanes != null)
        {
            // Each plane's material was made for it below, so it goes with the plane.
            foreach (GameObject plane in texturePlanes)
            {
                Destroy(plane.renderer.material);
                Destroy(plane);
            }
        }

        texturePlanes = new GameObject[textures.Count];
        for (int i = 0; i < textures.Count; i++)
        {

            // Each texture gets its own Plane primitive, posed like its holder.
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
            go.transform.parent = transforms[i].parent;
            go.transform.localPosition = transforms[i].localPosition;
            go.transform.localRotation = transforms[i].localRotation;
            go.transform.localScale = transforms[i].localScale;
            texturePlanes[i] = go;

            Material texturePlaneMaterial = new Material(Shader.Find(texturePlaneShaderName));
            texturePlaneMaterial.mainTexture= textures[i];
            // A dark grey main colour, which the Diffuse shader multiplies with the texture.
            texturePlaneMaterial.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            go.renderer.material = texturePlaneMaterial;

            
        }

    }
    /// <summary>
    /// A re-init replaces the pose holders of the previous item list.
    /// </summary>
    void DestroyPoseHolders()
    {
        // There is nothing to destroy before the first Init. Both holder arrays always have the
        // same length.
        if (currentTransforms == null)
            return;

        for (int i = 0; i < currentTransforms.Length; i++)
        {
            Destroy(currentTransforms[i].gameObject);
            Destroy(nextTransforms[i].gameObject);
        }
    }

    void CopyTransforms(Transform[] source, Transform[] destination)
    {
        // A length mismatch is only logged; the copy still runs over the source length.
        if (source.Length != destination.Length)
        {
            Debug.Log("CoverFlow::CopyTransforms source and destination length doesn't match!");
        }

        for (int i = 0; i < source.Length; i++)
        {
            destination[i].localPosition = source[i].localPosition;
            destination[i].localScale = source[i].localScale;
            destination[i].localRotation = source[i].localRotation;
        }
    }

    //setterek es getterek
    public CalculateTransformsFn CalculateTransforms
    {
        get { return calculateTransforms; }
        set { calculateTransforms = value; }
    }

    public GameObject CameraObject
    {
        get { return cameraObject; }
    }

    public GameObject RenderSceneParent
    {
        get { return renderSceneParent; }
    }

    /// <summary>
    /// During a drag this changes each time the blend reaches 1.
    /// </summary>
    public int SelectedIndex
    {
        get { return selectedIndex; }
    }
}
