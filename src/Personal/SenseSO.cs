/*
 * Sets the brain's "danger" memory to true when any collider on the given layers within radius
 * belongs to a different root object than the brain, and to false otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AISense/Sense")]
public class SenseSO : ScriptableObject
{
    [SerializeField] private float radius;
    [SerializeField] private LayerMask layerMask;
    public void UseSense(CharacterBrain brain)
    {
        foreach (Collider2D coldr in Physics2D.OverlapCircleAll(brain.transform.position, radius, layerMask))
        {
            // Comparing roots skips the character's own colliders, including those on child
            // objects.
            if (coldr.transform.root != brain.transform.root)
            {
                brain.Memorize<bool>("danger", true);
                return;
            }
        }

        brain.Memorize<bool>("danger", false);
        return;
    }
    
}
