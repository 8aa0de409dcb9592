/*
 * Abstract WeaponSO subclass that adds a projectile prefab, range and accuracy loss to the shared
 * weapon data.
 */
using UnityEngine;

public abstract class RangedWeaponSO : WeaponSO
{
    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    private float range;

    [SerializeField]
    private float accuracyLoss;

    public GameObject ProjectilePrefab { get { return projectilePrefab; } }
    public float Range { get { return range; } }
    public float AccuracyLoss { get { return accuracyLoss; } }
}
