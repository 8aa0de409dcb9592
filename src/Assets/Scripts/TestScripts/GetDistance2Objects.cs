/*
 * Logs the 2D distance between two assigned transforms every frame, skipping frames where either
 * one is missing.
 */
using UnityEngine;

public class GetDistance2Objects : MonoBehaviour
{
    [SerializeField] Transform gameObject1;
    [SerializeField] Transform gameObject2;
    void Start()
    {
        
    }

    
    void Update()
    {
        if (gameObject1 != null && gameObject2 != null)
        {
            Debug.Log("distance :" + Vector2.Distance(gameObject1.position, gameObject2.position));
        }
    }
}
