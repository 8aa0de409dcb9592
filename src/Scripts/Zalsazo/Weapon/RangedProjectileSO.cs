/*
 * Data asset for a projectile weapon that exposes a prefab, range, accuracy loss and push force
 * through read-only properties. It does not derive from WeaponSO.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/Weapons/RangedProjectile")]
public class RangedProjectileSO : ScriptableObject
{
    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    private float range;

    [SerializeField]
    private float accuracyLoss;

    /// <summary>
    /// New assets start at 25 until changed in the inspector.
    /// </summary>
    [SerializeField]
    private float pushForce = 25f;

    public GameObject ProjectilePrefab { get { return projectilePrefab; } }
    public float Range { get { return range; } }
    public float AccuracyLoss { get { return accuracyLoss; } }
    public float PushForce { get { return pushForce; } }
}
