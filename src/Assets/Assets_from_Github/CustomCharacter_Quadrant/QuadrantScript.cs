using UnityEngine;

public class QuadrantScript : MonoBehaviour
{
    [SerializeField] Collider2D axis;                     //The main axis against which the characters are moved
    [SerializeField] Collider2D objectToMove;

    // Start is called before the first frame update
    void Start()
    {
        SetToFirstQuadrant();
    }



    /// <summary>
    /// Places objectToMove so its collider touches both axes in the first quadrant, using this
    /// object's z.
    /// </summary>
    void SetToFirstQuadrant() {

        objectToMove.transform.position =  new Vector3(0, 0, transform.position.z);

        float collExtentX = objectToMove.bounds.extents.x;
        float collExtentY = objectToMove.bounds.extents.y;

        // Adding the half-sizes puts the lower-left corner at the origin. For example, extents
        // (0.5, 1) give position (0.5, 1).
        objectToMove.transform.position = objectToMove.transform.position + new Vector3(collExtentX,collExtentY);
    }
}
