/*
 * Returns this object to Ball.lastCheckpoint and resets Move's steering. This happens when it
 * falls below respawnPosY or when forceRespawn is set, but not while a destruction sequence runs.
 * On collision, "korlat" hits spawn szikraPrefab, and "respawnPoint" and "Dinamics" play sounds.
 * "lava", "Sav", "Kalapacs", "Laser" and "Fire" start a sequence in which BallDestroy sinks and
 * shrinks the frozen object every 0.05 s, then requests the respawn.
 */
using System;
using UnityEngine;

[Serializable]
public class Respawn : MonoBehaviour
{
    public int respawnPosY = -1550;
    public static bool respawn;
    /// <summary>
    /// Static request flag, set by BallDestroy, by staying on a respawnPoint past restartTime, and
    /// by KapuEvent; Update consumes it.
    /// </summary>
    public static bool forceRespawn;
    /// <summary>
    /// True while BallDestroy repeats; Update leaves forceRespawn pending until it clears, so the
    /// sequence is not cut short.
    /// </summary>
    public static bool ballDestroying;
    private float hitTime;
    private float restartTime = 2f;
    private Vector3 myDestroyPos;
    public AudioClip respawn_Sound;
    /// <summary>
    /// Chooses the shrink in BallDestroy: 0 and 5 lose 0.01 scale per step, 4 collapses to 0.001 at
    /// once, and other values keep the scale. Kalapacs sets 4 and Laser and Fire set 5; lava and
    /// Sav keep the current value.
    /// </summary>
    public int deathType;
    public GameObject szikraPrefab;
    public AudioClip szikra_Sound;
    public GameObject tuzPrefab;
    public AudioClip tuz_sound;
    public GameObject savPrefab;
    public AudioClip sav_sound;
    public GameObject kalapacsPrefab;
    public AudioClip kalapacs_sound;
    public GameObject laserPrefab;
    public AudioClip laser_sound;
    public AudioClip dinamics_Collision_sound;

    public new void BallDestroy()
    {
        // Each step pins x and z to where the sequence began and lowers y by 0.015. Reaching
        // myDestroyPos, 1.2 below the start, takes about 80 steps, or about 4 seconds at the 0.05
        // s repeat rate.
        Vector3 position = transform.position;
        position.x = myDestroyPos.x;
        transform.position = position;
        position = transform.position;
        position.y = transform.position.y - 0.015f;
        transform.position = position;
        position = transform.position;
        position.z = myDestroyPos.z;
        transform.position = position;
        if (deathType == 0)
        {
            transform.localScale = transform.localScale - new Vector3(0.01f, 0.01f, 0.01f);
        }
        else if (deathType == 4)
        {
            transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
        else if (deathType == 5)
        {
            transform.localScale = transform.localScale - new Vector3(0.01f, 0.01f, 0.01f);
        }
        // At the end, physics and unit scale are restored, the repeating call is cancelled, and
        // forceRespawn hands the object to Update, which now acts because ballDestroying is false.
        if (transform.position.y <= myDestroyPos.y)
        {
            print("finish");
            rigidbody.useGravity = true;
            collider.isTrigger = false;
            transform.localScale = new Vector3(1, 1, 1);
            CancelInvoke("BallDestroy");
            ballDestroying = false;
            forceRespawn = true;
        }
    }

    public new void OnCollisionEnter(Collision hit)
    {
        if (hit.gameObject.tag == "respawnPoint")
        {
            hitTime = Time.time;
            if (respawn_Sound)
            {
                audio.PlayOneShot(respawn_Sound);
            }
        }
        if (hit.gameObject.tag == "korlat")
        {
            ContactPoint contact = hit.contacts[0];
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 position = contact.point;
            // Only impacts faster than 2 spawn szikraPrefab. Its maxEnergy grows with impact speed
            // (16 gives 2), and its particles move opposite the relative velocity at a quarter of
            // its size.
            if (hit.relativeVelocity.magnitude > 2)
            {
                float force = hit.relativeVelocity.magnitude / 8;
                GameObject spark = Instantiate(szikraPrefab, position, rotation) as GameObject;
                spark.particleEmitter.worldVelocity = -(hit.relativeVelocity / 4);
                spark.particleEmitter.maxEnergy = force;
            }
        }
        if (hit.gameObject.tag == "lava")
        {
            // Every death tag follows the same steps: stop gravity and motion, make the collider a
            // trigger so the object can sink through the surface, aim 1.2 below, and run
            // BallDestroy at once and then every 0.05 s.
            Instantiate(tuzPrefab, transform.position, Quaternion.identity);
            rigidbody.useGravity = false;
            collider.isTrigger = true;
            rigidbody.velocity = new Vector3(0, 0, 0);
            myDestroyPos = new Vector3(transform.position.x, transform.position.y - 1.2f, transform.position.z);
            ballDestroying = true;
            InvokeRepeating("BallDestroy", 0, 0.05f);
        }
        if (hit.gameObject.tag == "Sav")
        {
            Instantiate(savPrefab, transform.position, Quaternion.identity);
            rigidbody.useGravity = false;
            collider.isTrigger = true;
            rigidbody.velocity = new Vector3(0, 0, 0);
            myDestroyPos = new Vector3(transform.position.x, transform.position.y - 1.2f, transform.position.z);
            ballDestroying = true;
            InvokeRepeating("BallDestroy", 0, 0.05f);
        }
        if (hit.gameObject.tag == "Kalapacs")
        {
            Instantiate(kalapacsPrefab, transform.position, Quaternion.identity);
            if (kalapacs_sound) audio.PlayOneShot(kalapacs_sound);
            rigidbody.useGravity = false;
            collider.isTrigger = true;
            rigidbody.velocity = new Vector3(0, 0, 0);
            myDestroyPos = new Vector3(transform.position.x, transform.position.y - 1.2f, transform.position.z);
            deathType = 4;
            ballDestroying = true;
            InvokeRepeating("BallDestroy", 0, 0.05f);
        }
        if (hit.gameObject.tag == "Laser")
        {
            Instantiate(laserPrefab, transform.position, Quaternion.identity);
            rigidbody.useGravity = false;
            collider.isTrigger = true;
            rigidbody.velocity = new Vector3(0, 0, 0);
            myDestroyPos = new Vector3(transform.position.x, transform.position.y - 1.2f, transform.position.z);
            deathType = 5;
            ballDestroying = true;
            InvokeRepeating("BallDestroy", 0, 0.05f);
        }
        if (hit.gameObject.tag == "Fire")
        {
            Instantiate(tuzPrefab, transform.position, Quaternion.identity);
            if (tuz_sound) audio.PlayOneShot(tuz_sound);
            rigidbody.useGravity = false;
            collider.isTrigger = true;
            rigidbody.velocity = new Vector3(0, 0, 0);
            myDestroyPos = new Vector3(transform.position.x, transform.position.y - 1.2f, transform.position.z);
            deathType = 5;
            ballDestroying = true;
            InvokeRepeating("BallDestroy", 0, 0.05f);
        }
        if (hit.gameObject.tag == "Dinamics")
        {
            if (dinamics_Collision_sound)
            {
                audio.volume = GameSettings.soundVolume / 100;
                audio.PlayOneShot(dinamics_Collision_sound);
            }
        }
    }

    public new void OnCollisionStay(Collision hit)
    {
        // hitTime comes from the first touch. Staying on the respawnPoint more than restartTime
        // after it requests a respawn: a touch at 10.0 means a stay call at 12.1 triggers one.
        if (hit.gameObject.tag == "respawnPoint" && !(Time.time <= hitTime + restartTime))
        {
            forceRespawn = true;
        }
    }

    public new void Update()
    {
        // A fall below respawnPosY (default -1550) or a pending forceRespawn triggers the respawn
        // unless a sequence is still running; in that case forceRespawn stays true and is handled
        // afterwards.
        if (transform.position.y < respawnPosY || forceRespawn)
        {
            if (!ballDestroying)
            {
                // Clears Move's static steering, and clears MySmoothFollow.prevPos so the follow
                // camera skips its lerp on the next call instead of easing from the old spot.
                Move.pressedSpace = true;
                Move.rotX = 0;
                Move.rotY = 0;
                Move.rotZ = 0;
                rigidbody.velocity = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(1, 1, 1);
                MySmoothFollow.prevPos = false;
                Move.pressedSpace = false;
                transform.position = Ball.lastCheckpoint;
                respawn = true;
                forceRespawn = false;
                if (respawn_Sound)
                {
                    audio.volume = GameSettings.soundVolume / 100;
                    audio.PlayOneShot(respawn_Sound);
                }
            }
        }
    }
}
