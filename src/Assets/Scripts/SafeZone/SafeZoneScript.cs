/*
 * Reacts to colliders leaving the zone's trigger: a character with lives left loses 9999 HP, and
 * anything else, including a character with no lives left, has its whole root destroyed.
 */
using UnityEngine;

public class SafeZoneScript : MonoBehaviour
{
    Collider2D colliderZone;

    float xMin;
    float yMin;
    float xMax;
    float yMax;

    private void Awake()
    {
        colliderZone = GetComponent<Collider2D>();

        xMin = colliderZone.bounds.center.x - colliderZone.bounds.extents.x;
        yMin = colliderZone.bounds.center.y - colliderZone.bounds.extents.y;

        xMax = colliderZone.bounds.center.x + colliderZone.bounds.extents.x; 
        yMax = colliderZone.bounds.center.y + colliderZone.bounds.extents.y;


    }
    private void OnTriggerExit2D(Collider2D other)
    {
        //Check if object overlaps with spawnArea
        if (colliderZone.OverlapPoint(other.gameObject.transform.position))
        {
            // The exit fires per collider, so one leaving while its object's position is still
            // inside the zone is ignored.
            return;
        }
       


        //Destroy all gameObjects that leave the SafeZone
        if (other.transform.root.gameObject.layer == LayerMask.NameToLayer(("Characters")))
        {
            Health otherHealth = other.transform.root.GetComponent<Health>();
            if(otherHealth.CurrentLives > 0)
            {
                // Characters with lives left are not destroyed here; the HP loss goes through
                // Health instead.
                otherHealth.AddToHP(-9999f);
                return;
            }
            
        }
            Destroy(other.transform.root.gameObject);
    }
}
