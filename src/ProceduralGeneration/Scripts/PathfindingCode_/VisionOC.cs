using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overlap-circle vision that rescans every refreshRate seconds. The static getters read the first
/// registered instance.
/// </summary>
public class VisionOC : MonoBehaviour
{
    static VisionOC instance;
    [SerializeField] private float visionRadius;
    [SerializeField] private float refreshRate;
    private float lastRefresh;
    [SerializeField] LayerMask layerMask;
    [SerializeField] private bool showVisionRadius;

    List<Collider2D> playerList;
    List<Collider2D> weaponList;
    List<Collider2D> powerupList;


    /*
    * Awake method => runs after the instantiation of gameobject and before start method is called.
    * used to init GO and methods.
    */
    private void Awake()
    {
        // The lists are created before the singleton check, so every instance has them.
        playerList = new List<Collider2D>();
        weaponList = new List<Collider2D>();
        powerupList = new List<Collider2D>();
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        // A refreshRate of 0 rescans every frame.
        if (Time.time >= lastRefresh + refreshRate)
        {
            lastRefresh = Time.time;
            UseVision();
        }
    }

    // handels the behaviour of a circular vision, can be used to find anything with a collider and specific layer.
    private void UseVision()
    {
        // Clearing first keeps only this scan's hits. Callers holding a list reference see its
        // contents change.
        RefreshVision();
        // The scan is centred on the root object.
        Collider2D[] overlapHits = Physics2D.OverlapCircleAll(transform.root.position, visionRadius, layerMask);
        foreach (Collider2D hit in overlapHits)
        {
            // Tags are checked in order, so each collider lands in at most one list.
            if (hit.CompareTag("Weapon"))
            {
                weaponList.Add(hit);
            }
            else if (hit.CompareTag("PowerUp"))
            {
                powerupList.Add(hit);
            }
            else if (hit.CompareTag("HitBox"))
            {
                playerList.Add(hit);
            }
        }
    }

    private void RefreshVision()
    {
        playerList.Clear();
        weaponList.Clear();
        powerupList.Clear();
    }

    // these methods are used to retrieve the different lists from outside the instance.
    public static List<Collider2D> GetPlayerList()
    {
        return instance.playerList;
    }

    public static List<Collider2D> GetWeaponList()
    {
        return instance.weaponList;
    }

    public static List<Collider2D> GetPowerupList()
    {
        return instance.powerupList;
    }

    // used to visualize the visionRange for debugging.
    private void OnDrawGizmos()
    {
        if (showVisionRadius)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, visionRadius);
        }  
    }
}
