/*
 * Weapon whose attacks, once the cooldown has passed and the owner can attack, animate, play a
 * random clip, fire one projectile from firePoint set up with this weapon's damage, knockback and
 * effects, and use up one charge.
 */
using UnityEngine;

public class CannonScript : Weapon
{
    [SerializeField] protected RangedProjectileSO data;
    [SerializeField] Transform firePoint;

    public override void Attack1()
    {
        if (Time.time < LastAttack + baseData.AttackSpeed && LastAttack != 0 || !ownerState.CanAttack.Value)
        {
            return;
        }
        LastAttack = Time.time;
        isAttacking.ChangeBool(true, 0.1f, Time.time);

        //Animator
        animator.SetTrigger("Attack");
        animator.SetInteger("AttackNr", 1);
        ownerAnimator.SetTrigger("Punch");
        ownerAnimator.SetInteger("Random", Random.Range(1, 4));

        audioSource.PlayOneShot(baseData.AudioClips[Random.Range(0, baseData.AudioClips.Length)]);

        FireProjectile();


        CurrentCharges--;
    }

    void FireProjectile()
    {
        GameObject projectile = Instantiate(data.ProjectilePrefab, firePoint.position, Quaternion.identity);
        projectile.GetComponent<Projectile>().Setup(Owner, baseData.Damage, baseData.KnockbackData, baseData.StatusEffects);
        // The horizontal speed takes its sign from the root's facing scale, so a character flipped
        // to x = -1 fires left, and AccuracyLoss is used directly as the vertical speed.
        projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(data.PushForce * transform.root.localScale.x, data.AccuracyLoss);
        //Head of projectile(child go) has to be in front at the point of the gun

    }

    public override void Attack2()
    {
        Attack1();
    }
}
