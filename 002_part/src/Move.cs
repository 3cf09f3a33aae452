/*
 * Turns input into a force on this rigidbody, kept in static rotX, rotY and rotZ, which Respawn
 * zeroes. Update fills them from arrow keys, space and mouse drag in the Windows editor, Windows
 * player and OSX editor, and from the accelerometer everywhere else. FixedUpdate pushes with them
 * only while touching a "palya" or "scrollitem" collider, or within TimeCheckInAir of leaving one.
 * While freeze is set, it only sleeps the rigidbody.
 */
using System;
using UnityEngine;

[Serializable]
public class Move : MonoBehaviour
{
    public float smoothTime = 0.3f;
    public float RotationSpeed = 0.05f;
    public float TimeCheckInAir = 0.1f;
    /// <summary>
    /// Set when space is released; the next desktop Update zeroes rotX and rotZ and clears it,
    /// which drops all accumulated push at once.
    /// </summary>
    public static bool pressedSpace;
    public float rotLimit = 100f;
    public float rotForce = 1f;
    public static float rotX;
    public static float rotY;
    public static float rotZ;
    public static float rotLimit2 = 100f;
    public static string actCam = "Standard";
    private Vector3 point;
    private bool onGround = true;
    private float startTimeInAir;
    private Vector3 prevPos;
    private Vector3 prevPos2;
    private Vector3 prevVelocity;
    public Transform TPScamera;
    public static RuntimePlatform platform;
    public static bool freeze;
    private int rotMin = 1;
    private int rotMax = 50;

    public new void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "palya" || collision.gameObject.tag == "scrollitem")
        {
            onGround = true;
            startTimeInAir = 0;
        }
    }

    public new void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "palya" || collision.gameObject.tag == "scrollitem")
        {
            onGround = true;
            startTimeInAir = 0;
        }
    }

    public new void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "palya" || collision.gameObject.tag == "scrollitem")
        {
            onGround = false;
            // Stamped in fixed time so FixedUpdate keeps pushing for TimeCheckInAir seconds after
            // leaving the ground: with the default 0.1, leaving at 5.00 still gets force at 5.08
            // but not at 5.10.
            startTimeInAir = Time.fixedTime;
        }
    }

    public new void Start()
    {
        rotX = 0;
        rotY = 0;
        rotZ = 0;
        // Clearing the static values here stops a new scene from starting with the previous
        // scene's push still applied.
        rotLimit2 = rotLimit;
    }

    public new void FixedUpdate()
    {
        if (freeze)
        {
            rigidbody.Sleep();
        }
        else if (onGround || (!onGround && !(Time.fixedTime - startTimeInAir >= TimeCheckInAir)))
        {
            // The condition reduces to "grounded, or airborne for less than TimeCheckInAir". rotY
            // is only ever set to 0, so the force stays in the x-z plane, and a collider that is
            // currently a trigger gets no force.
            point = new Vector3(rotX, rotY, rotZ);
            if (!gameObject.collider.isTrigger)
            {
                gameObject.rigidbody.AddForce(point);
            }
        }
        prevPos2.x = transform.position.x;
        prevPos2.y = transform.position.y;
        prevPos2.z = transform.position.z;
    }

    public new void LateUpdate()
    {
    }

    public new void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (pressedSpace)
            {
                rotX = 0;
                rotZ = 0;
                pressedSpace = false;
            }
            // Desktop steering accumulates: each frame a held arrow adds rotForce. Holding Up for
            // 60 frames with the default 1 gives rotZ = 60, and the value keeps growing until
            // space resets it.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                rotZ += rotForce;
                pressedSpace = false;
                if (Ball.sleep) Ball.forceToWake = true;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                rotX += rotForce;
                pressedSpace = false;
                if (Ball.sleep) Ball.forceToWake = true;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                rotX -= rotForce;
                pressedSpace = false;
                if (Ball.sleep) Ball.forceToWake = true;
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                rotZ -= rotForce;
                pressedSpace = false;
                if (Ball.sleep) Ball.forceToWake = true;
            }
            if (Input.GetKeyUp("space"))
            {
                pressedSpace = true;
                if (Ball.sleep) Ball.forceToWake = true;
            }
            if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.LeftShift))
            {
                rotX += Input.GetAxis("Mouse X") * GameSettings.sensitivityX * 2;
                rotZ += Input.GetAxis("Mouse Y") * GameSettings.sensitivityY * 2;
                if (Ball.sleep) Ball.forceToWake = true;
            }
        }
        else
        {
            // Tilt relative to the calibrated GameSettings.defCenter is scaled by 100 and rounded.
            // controlID picks the sign of rotX and the source of rotZ: 0 uses -x, 1 uses z, 2 uses
            // x with rotX inverted, and 3 uses -z.
            if (GameSettings.controlID == 2) rotX = Mathf.Round(-(Input.acceleration.y - GameSettings.defCenter.y) * 100);
            else rotX = Mathf.Round((Input.acceleration.y - GameSettings.defCenter.y) * 100);
            if (GameSettings.controlID == 0) rotZ = Mathf.Round(-(Input.acceleration.x - GameSettings.defCenter.x) * 100);
            if (GameSettings.controlID == 1) rotZ = Mathf.Round((Input.acceleration.z - GameSettings.defCenter.z) * 100);
            if (GameSettings.controlID == 2) rotZ = Mathf.Round((Input.acceleration.x - GameSettings.defCenter.x) * 100);
            if (GameSettings.controlID == 3) rotZ = Mathf.Round(-(Input.acceleration.z - GameSettings.defCenter.z) * 100);
            // Because the tilt is rounded, only 0 falls in the dead zone. Other values are divided
            // by rotMax * sensitivity / 100, multiplied by rotLimit and clamped. Example: a tilt
            // of 0.2 gives 20; with sensitivity 100 that becomes 20 / 50 = 0.4, and times rotLimit
            // 100 it is 40.
            if (rotX < rotMin && rotX > -rotMin) rotX = 0;
            else rotX /= rotMax * GameSettings.sensitivity / 100;
            if (rotZ < rotMin && rotZ > -rotMin) rotZ = 0;
            else rotZ /= rotMax * GameSettings.sensitivity / 100;
            rotX *= rotLimit;
            rotZ *= rotLimit;
            rotX = Mathf.Clamp(rotX, -rotLimit, rotLimit);
            rotZ = Mathf.Clamp(rotZ, -rotLimit, rotLimit);
            // Swaps the two results: the final rotX is the negated rotZ, and rotZ takes the old
            // rotX.
            float tmp = rotX;
            rotX = -rotZ;
            rotZ = tmp;
        }
        prevVelocity = new Vector3(transform.position.x - prevPos.x, transform.position.y - prevPos.y, transform.position.z - prevPos.z);
    }
}
