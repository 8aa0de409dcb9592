/*
 * Data asset for a raycast weapon that exposes a prefab, range, accuracy loss and a LayerMask
 * through read-only properties. It does not derive from WeaponSO.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/Weapons/RangedRaycast")]
public class RangedRaycastSO : ScriptableObject
{
    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    private float range;

    [SerializeField]
    private float accuracyLoss;

    [SerializeField]
    private LayerMask layerMask;

    public GameObject ProjectilePrefab { get { return projectilePrefab; } }
    public float Range { get { return range; } }
    public float AccuracyLoss { get { return accuracyLoss; } }
    public LayerMask LayerMask { get { return layerMask; } }

}
