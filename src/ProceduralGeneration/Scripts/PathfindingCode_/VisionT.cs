using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger-based vision that tracks root transforms of objects whose layer is in layerMask.
/// </summary>
public class VisionT : MonoBehaviour
{
    CircleCollider2D vision;
    GameObject visionContainer;
    [SerializeField] private float visionRadius = 10;
    [SerializeField] LayerMask layerMask;
    /// <summary>
    /// The refresh interval is fixed at one second.
    /// </summary>
    private float refreshRate = 1;

    public List<Object> WatchList { get; private set; }

    private float lastRefresh;

    private void Awake()
    {
        WatchList = new List<Object>();
    }

    private void Update()
    {
        // Refreshvision must be called in order to filter out listeners that are no longer in the vision area.
        RefreshVision();
        Debug.Log("object list: " + WatchList.Count);
    }

    /*
    * 
    *  Add and remove listeners on the Vision gameobject. Essentially the CircleColldier that represent the visionRadius
    *  Initialized when the Vision component is enabled and destroyed when disabled.
    *  
    *  When the collider detects a collider within the visionRadius that is in the layerMask then that 
    *  object is added to the watchlist.
    *  On exit the object is removed from the list.
    * 
    */
    private void OnEnable()
    {
        visionContainer = new GameObject("Vision");
        // Parenting to the root makes the trigger move with the character.
        visionContainer.transform.parent = transform.root;
        visionContainer.transform.position = transform.root.position;
        // Requires a layer named "AI Vision" to exist.
        visionContainer.layer = LayerMask.NameToLayer("AI Vision");
        vision = visionContainer.AddComponent<CircleCollider2D>();
        vision.radius = visionRadius;
        vision.isTrigger = true;
    }

    private void OnDisable()
    {
        Destroy(visionContainer);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Or-ing the root's layer bit leaves the mask unchanged only when that bit is already set.
        // Example: layer 9 means bit 1 << 9. The Contains check keeps each root listed once.
        if (layerMask == (layerMask | (1 << other.transform.root.gameObject.layer)) && !WatchList.Contains(other.transform.root))
        {
            WatchList.Add(other.transform.root);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Removal is by root. If a root has several colliders, the exit of any one removes it.
        if (WatchList.Contains(other.transform.root))
        {
            WatchList.Remove(other.transform.root);
        }

    }

    // Using a disable and enable to refresh collider and retrigger objects that are in the overlap, happends every refresh cycle.
    public void RefreshVision()
    {
        if (Time.time > lastRefresh + refreshRate)
        {
            lastRefresh = Time.time;

            vision.enabled = false;
            vision.enabled = true;
        }
    }
}
