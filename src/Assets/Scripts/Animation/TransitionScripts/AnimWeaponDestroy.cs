using UnityEngine;

public class AnimWeaponDestroy : StateMachineBehaviour
{
    //This is a transitional script to allow proper visual destruction of the weapon at the same time as playing the animation.

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Destruction is delayed by the state's length in seconds, so the weapon disappears when
        // the animation ends.
        if (animator.GetBool("DestroyObject"))
        {
            // Invoke resolves the method by name, so Weapon must keep a method called
            // DestroyWeapon.
            animator.gameObject.GetComponent<Weapon>().Invoke("DestroyWeapon", stateInfo.length);
        }
    }
}
