/*
 * Abstract weapon base holding projectile data, a fire point and a push force for subclasses.
 */
using UnityEngine;

public abstract class ProjectileWeapon : Weapon
{
    [SerializeField] protected RangedProjectileSO data;
    [SerializeField] Transform firePoint;
    [SerializeField] float pushForce = 25f;
}
