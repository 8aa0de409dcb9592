/*
 * Abstract weapon base that gives subclasses a fire point transform.
 */
using UnityEngine;

public abstract class RangedWeapon : Weapon
{
    [SerializeField] protected Transform firePoint;
}
