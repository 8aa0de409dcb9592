/*
 * Runs one laid trap charge. Its trigger stays off from Awake until Setup has given it weapon data
 * and the arm time has passed. After that, the first character HitBox to touch it takes the
 * weapon's damage, knockback and status effects, and the charge destroys itself.
 */
using UnityEngine;

public class TrapCharge : MonoBehaviour
{
    private WeaponSO data;
    private float armTime;
    private bool armed;
    private Collider2D trigger;

    private void Awake()
    {
        trigger = GetComponent<Collider2D>();
        trigger.enabled = false;
    }

    public void Setup(WeaponSO data, float awakeTime)
    {
        this.data = data;
        // Setup at t = 3 with awakeTime 1 arms the charge at the first Update at or after t = 4.
        armTime = Time.time + awakeTime;
    }

    private void Update()
    {
        //Arming turns the trigger on, so a character already standing on the charge springs it too
        if (!armed && data != null && Time.time >= armTime)
        {
            armed = true;
            trigger.enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.layer != LayerMask.NameToLayer("Characters") || !target.CompareTag("HitBox"))
        {
            return;
        }

        target.transform.root.GetComponent<Health>().AddToHP(-data.Damage);
        data.KnockbackData.ApplyKnockback(transform, target.transform);
        foreach (StatusEffectSO statusEffect in data.StatusEffects)
        {
            statusEffect.ApplyEffect(target.transform);
        }

        trigger.enabled = false;
        Destroy(gameObject);
    }
}
