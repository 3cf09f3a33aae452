/*
 * Unity runs this OnTriggerEnter as a coroutine. A Player-tagged collider is hidden, loses gravity
 * and is flagged for respawn while halfBall spawns in its place. Three seconds later the spawned
 * Sphere01 and Sphere02 colliders become triggers, and one second after that the player reappears
 * and the copy is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KapuEvent : MonoBehaviour
{
    public GameObject halfBall;

    public new IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            print("talalat");
            GameObject ball = Instantiate(halfBall, other.transform.position, Quaternion.identity) as GameObject;
            other.renderer.enabled = false;
            other.rigidbody.useGravity = false;
            Respawn.forceRespawn = true;
            yield return new WaitForSeconds(3f);
            Transform ball1 = ball.transform.Find("Sphere01");
            ball1.collider.isTrigger = true;
            Transform ball2 = ball.transform.Find("Sphere02");
            ball2.collider.isTrigger = true;
            yield return new WaitForSeconds(1f);
            other.renderer.enabled = true;
            other.rigidbody.useGravity = true;
            Destroy(ball);
        }
    }

    public new void ResetBalls()
    {
    }
}
