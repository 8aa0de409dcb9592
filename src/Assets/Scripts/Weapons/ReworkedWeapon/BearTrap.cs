/*
 * Weapon whose attacks play a random punch animation, drop a trap charge at spawnLoc configured
 * with this weapon's data and awakeTime, and use up one charge.
 */
using UnityEngine;

public class BearTrap : Weapon
{
    [SerializeField] float awakeTime;
    [SerializeField] GameObject chargePrefab;
    [SerializeField] Transform spawnLoc;

    public override void Attack1()
    {
        // A LastAttack of 0 skips the cooldown for the first use, and because && binds before ||,
        // CanAttack being false always blocks.
        if (Time.time < LastAttack + baseData.AttackSpeed && LastAttack != 0 || !ownerState.CanAttack.Value)
        {
            return;
        }

        LastAttack = Time.time;

        // The upper bound is excluded, so punch is 1 or 2.
        int punch = UnityEngine.Random.Range(1, 3);

        //Animator
        ownerAnimator.SetTrigger("Punch");
        ownerAnimator.SetInteger("Random", punch);
        animator.SetTrigger("Attack");
        animator.SetInteger("AttackNr", punch);

        //Charge
        GameObject charge = Instantiate(chargePrefab, spawnLoc.position, Quaternion.identity);
        charge.GetComponent<TrapCharge>().Setup(baseData, awakeTime);


        CurrentCharges--;
    }

    public override void Attack2()
    {
        Attack1();
    }
}
