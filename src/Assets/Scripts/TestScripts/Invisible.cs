/*
 * Hides this object's sprite as soon as it wakes.
 */
using UnityEngine;

public class Invisible : MonoBehaviour
{
    void Awake()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    
    void Update()
    {
        
    }
}
