/*
 * Pushes the target's root Rigidbody2D away from the runner's root with one impulse. Grounded and
 * airborne targets use separate force vectors. Nothing happens while either invulnerability value
 * on the target's Health is true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CC/Knockback")]
public class KnockbackSO : ScriptableObject
{
    [SerializeField] private Vector2 knockForceAir;
    [SerializeField] private Vector2 knockForceGround;

    public void ApplyKnockback(Transform runner, Transform target)
    {
        if (target.root.GetComponent<Health>().IsInvulDuck.Value ||
            target.root.GetComponent<Health>().IsInvulPowerUp.Value)
        {
            return;
        }
        
        Rigidbody2D rb = target.root.GetComponent<Rigidbody2D>();
        
        Vector2 dir = (target.root.position - runner.root.position);
        // Each axis is reduced to its sign, so (3, -0.5) becomes (1, -1), which normalizes to
        // about (0.71, -0.71). Mathf.Sign returns 1 for zero, so a target level with the runner
        // still gets a positive push on that axis.
        dir = new Vector2(Mathf.Sign(dir.x),Mathf.Sign(dir.y)).normalized; //simple direction

        // Near-zero vertical speed counts as grounded. Vector2 times Vector2 multiplies per
        // component, so each force vector scales x and y separately.
        if ( Mathf.Approximately(rb.velocity.y, 0) )
        {
            rb.AddForce(dir * knockForceGround, ForceMode2D.Impulse);
            return;
        }
        
        rb.AddForce(dir * knockForceAir, ForceMode2D.Impulse);
        
        
        
    }
}
