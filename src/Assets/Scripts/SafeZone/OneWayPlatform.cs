/*
 * Stops collisions between the root's collider and the root collider of any HitBox trigger inside
 * this trigger, and restores them when that HitBox leaves, so it can pass through the platform.
 */
using UnityEngine;

public class OneWayPlatform : MonoBehaviour
{
    Collider2D worldCollider;


    void Awake()
    {
        worldCollider = transform.root.GetComponent<Collider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("HitBox"))
        {
            Physics2D.IgnoreCollision(worldCollider, other.transform.root.GetComponent<Collider2D>());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("HitBox"))
        {
            Physics2D.IgnoreCollision(worldCollider, other.transform.root.GetComponent<Collider2D>(), false);
        }
    }
}
