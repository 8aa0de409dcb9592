/*
 * Base for projectiles: a weapon calls Setup with the shooter, damage, knockback and status
 * effects, and when the projectile enters a HitBox trigger on the Characters layer whose root is
 * not the shooter, it deals that damage, applies knockback and applies each status effect.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Projectile : MonoBehaviour
{
    [SerializeField] protected bool destroyOnHit;

    protected GameObject Owner
    {
        get; private set;
    }
    protected float Damage
    {
        get; private set;
    }
    protected KnockbackSO KnockbackData
    {
        get; private set;
    }
    protected StatusEffectSO[] StatusEffects
    {
        get; private set;
    }
    protected bool hit;

    protected virtual void OnTriggerEnter2D(Collider2D target)
    {
        //CHECKLAYER && CHECKTAG && CheckIfShooter
        if (target.gameObject.layer == LayerMask.NameToLayer("Characters") && target.CompareTag("HitBox") && (target.transform.root.gameObject).GetInstanceID() != Owner.GetInstanceID())
        {
            // Owner must already be set by Setup, since the shooter's own hitboxes are excluded by
            // comparing root instance IDs.
            target.transform.root.GetComponent<Health>().AddToHP(-Damage);
            KnockbackData.ApplyKnockback(transform, target.transform);
            
            ApplyEffects(target.transform);
            hit = true;
        }


        // hit stays true once set, so without destroyOnHit the projectile keeps flying and can hit
        // more targets.
        if (hit && destroyOnHit)
        {
            DestroyProjectile();
        }
    }

    public void Setup(GameObject owner, float damage, KnockbackSO knockbackData, StatusEffectSO[] statusEffects)
    {
        Owner = owner;
        Damage = damage;
        KnockbackData = knockbackData;
        StatusEffects = statusEffects;
    }

    protected virtual void ApplyEffects(Transform target)
    {
        if (StatusEffects == null || StatusEffects.Length == 0)
        {
            return;
        }

        foreach (StatusEffectSO statusEffect in StatusEffects)
        {
            statusEffect.ApplyEffect(target);
        }

    }

    protected virtual void DestroyProjectile()
    {
        Destroy(gameObject);
    }


}
