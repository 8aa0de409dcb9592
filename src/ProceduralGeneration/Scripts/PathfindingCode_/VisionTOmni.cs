using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger-based vision sorted by tag. The static getters read the first registered instance.
/// </summary>
public class VisionTOmni : MonoBehaviour
{
    // singleton
    static VisionTOmni instance;
    [SerializeField] private Collider2D vision;
    [SerializeField] private LayerMask layerMask;
    /// <summary>
    /// Interval in seconds, limited to 0 to 1 in the inspector.
    /// </summary>
    [Range(0, 1)][SerializeField] float refreshRate;
    private float lastRefresh;

    List<Collider2D> playerList = new List<Collider2D>();
    List<Collider2D> weaponList = new List<Collider2D>();
    List<Collider2D> powerupList = new List<Collider2D>();


    // awake is called after isntantiation of gameobject, but before start, used to refrence other gameobjects etc.
    private void Awake()
    {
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
        RefreshVision();
        Debug.Log("playercount: " + playerList.Count);
        Debug.Log("weaponscount: " + weaponList.Count);
        Debug.Log("powerupCount: " + powerupList.Count);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Tags are checked in order, so each collider lands in at most one list.
        if (other.CompareTag("HitBox"))
        {
            playerList.Add(other);
        }
        else if (other.CompareTag("Weapon"))
        {
            weaponList.Add(other);
        }
        else if (other.CompareTag("PowerUp"))
        {
            powerupList.Add(other);
        }

    }

    private void RefreshVision()
    {
        if (Time.time >= lastRefresh + refreshRate)
        {
            // The lists are cleared while the collider is disabled, so the enter events fired
            // after re-enabling fill empty lists. Until the next physics step delivers them, the
            // lists stay empty.
            vision.enabled = false;
            playerList.Clear();
            weaponList.Clear();
            powerupList.Clear();
            vision.enabled = true;
      
            lastRefresh = Time.time;
        }
        
    }

    /*
    * Collider based vision. The vision refreshes on a cycle, the visioncollider is disabled and enabled, so all collidre in radius will retrigger.
    * the objects are sorted on tag: playes, weapons and powerups.  
    * 
    */


    // these methods return the lists, so that outside classes can retrieve the vision data.
    public static List<Collider2D> GetPlayerList()
    {
        // Returns the live list, not a copy. This requires an instance to have run Awake.
        return instance.playerList;
    }

    public static List<Collider2D> GetWeaponList()
    {
        return instance.weaponList;
    }

    public static List<Collider2D> GetPowerUpList()
    {
        return instance.powerupList;
    }
}
