/*
 * Base for projectiles that carry an explosion prefab and leave Explode to subclasses.
 */
using UnityEngine;

public abstract class ExplosiveProjectile : Projectile
{
    [SerializeField] protected GameObject explosionPrefab;

    protected abstract void Explode();
}
