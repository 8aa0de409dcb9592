using UnityEngine;
using TMPro;

/// <summary>
/// Hitbox on a limb: on contact with another character's "HitBox" collider, it deals this
/// character's Combat damage and applies knockback.
/// </summary>
public class LimbScript : MonoBehaviour
{
    [SerializeField] KnockbackSO knockbackData;
    [SerializeField] AirStunSO airStunData;
    Combat combat;
    private void Start()
    {
        combat = transform.root.GetComponent<Combat>();

    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        //Check if layer is "Characters" and target has Tag "HitBox" and not using the same parent
        if (target.gameObject.layer != LayerMask.NameToLayer("Characters") || (!target.CompareTag("HitBox")) || ((target.transform.root.gameObject).GetInstanceID() == (transform.root.gameObject).GetInstanceID()))
        {
            return;
        }

        //GET HEALTH
        //When Player invul, end block below
        Health targetHealth = target.transform.root.GetComponent<Health>();
        // An invulnerable target gets no damage, knockback or stun.
        if (targetHealth.IsInvulDuck.Value || targetHealth.IsInvulPowerUp.Value)
        {
            return;
        }

        //GET COMBAT OF TARGET
        Combat targetCombat = target.transform.root.GetComponent<Combat>();

        //TAKE DAMAGE 
        targetHealth.AddToHP(-combat.Damage);
        knockbackData.ApplyKnockback(transform, target.transform);
        // Only when the attacker's root is lower than the target's root does the target lose its
        // weapon and get air-stunned.
        if (transform.root.position.y < target.transform.root.position.y)
        {
            if (targetCombat.HasWeapon()) //GETS THROWN OFF
            {
                targetCombat.DropWeapon();
            }
            airStunData.ApplyEffect(target.transform);
        }

    }
}
