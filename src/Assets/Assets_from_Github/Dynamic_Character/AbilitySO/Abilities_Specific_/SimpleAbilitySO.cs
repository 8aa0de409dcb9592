/*
 * Plays an animation-only ability: Cast fires the configured Animator trigger and sets the
 * Animator's "Random" integer to choose one of nrOfClips clip variants.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Combat/SimpleAbility")]
public class SimpleAbilitySO : AbilitySO
{
    [SerializeField] private string animTrigger;
    [SerializeField] [Range(1,10)] int nrOfClips;

    public string AnimTrigger => animTrigger;
    public int NrOfClips => nrOfClips;

    public void Cast(Animator animator)
    {
        animator.SetTrigger(animTrigger);
        // The integer overload excludes its upper bound, hence the +1: nrOfClips 3 yields 1, 2 or
        // 3.
        animator.SetInteger("Random", Random.Range(1, nrOfClips + 1));
    }
}
